using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Eases all four channels from one colour to the other on the first of Image, SpriteRenderer or
/// Text found; one of the three must exist.
/// </summary>
public class TransitionColor : BaseTween
{	
	public Color from = Color.white;
	public Color to = Color.white;
	public float delay;
	public float duration = 1;
	public bool runOnStart = true;
	public bool oneTime = true;
	public TweenType type;
	public EaseType easing;
	public UnityEvent completeAction;
	
	public TransitionParams[] transitionParams;
	
	private bool isRunning_ = false;
	private Image image_;
	private SpriteRenderer spRend_;
	private Text text_;
	private int dir_ = 1;
	private float t_;
	private Color target { 
		get
		{
			if (image_) return image_.color;
			if (spRend_) return spRend_.color;
			return text_.color;
		}
		set
		{
			if (image_)
				image_.color = value;
			else if (spRend_)
				spRend_.color = value;
			else
				text_.color = value;
		}
	}
	private Color temp_;
	private TransitionParams currentParam_;
	
	void Awake ()
	{
		// get reference to the components we are going to use to create the transition
		image_ = GetComponent<Image> ();
		spRend_ = GetComponent<SpriteRenderer> ();
		text_ = GetComponent<Text> ();
	}
	
	// play on start
	void Start ()
	{
		// With runOnStart off, currentParam_ is null until start is called.
		if (runOnStart)
		{
			currentParam_ = new TransitionParams();
			currentParam_.duration = duration;
			currentParam_.delay = delay;
			currentParam_.easing = easing;
			
			startTransition();
		}
	}
	
	void Update ()
	{
		if (!isRunning_) return;
		
		t_ += Time.deltaTime * dir_;
		
		// temp_ is written in full every frame, so the target's current colour is overwritten
		// instead of blended.
		temp_.r = Easing.changeValue (from.r, to.r, t_, currentParam_.duration, currentParam_.easing);
		temp_.g = Easing.changeValue (from.g, to.g, t_, currentParam_.duration, currentParam_.easing);
		temp_.b = Easing.changeValue (from.b, to.b, t_, currentParam_.duration, currentParam_.easing);
		temp_.a = Easing.changeValue (from.a, to.a, t_, currentParam_.duration, currentParam_.easing);
		target = temp_;
		
		// check if we reached the end of the transition
		if ((dir_ == 1 && t_ >= currentParam_.duration) || (dir_ == -1 && t_ <= 0))
		{
			// Snaps to the exact end colour, since t_ usually overshoots the duration.
			target = (dir_ == 1) ? to : from;
			
			switch (type)
			{
				// action is run only one time
				case TweenType.Once:
				isRunning_ = false;
				
				completeAction.Invoke();
				completeAction.RemoveAllListeners();
				
				break;
				
				// action is played in a loop (from first to last)
				case TweenType.Loop:
				t_ = (dir_ == 1) ? 0 : currentParam_.duration;
				// Loop jumps back to the start colour at once, then runs the same direction again
				// with no delay.
				target = (dir_ == 1) ? from : to;
				
				completeAction.Invoke();
				
				break;
				
				// action is played in a ping pong fashion (best seen in tweening position)
				case TweenType.PingPong:
				t_ = (dir_ == 1) ? currentParam_.duration : 0;
				dir_ *= -1;
				
				completeAction.Invoke();

				break;
			}
			
			// component destroys itself if it has only one transition to run (destroys the component not the gameobject)
			if (oneTime)
			{
				Destroy (this);
			}
		}
	}
	
	private void delayStart ()
	{
		isRunning_ = true;
	}
	
	private void startTransition ()
	{
		if (currentParam_.delay <= 0)
		{
			currentParam_.delay = 0;
			isRunning_ = true;
		}
		else
		{
			Invoke ("delayStart", currentParam_.delay);
		}
	}
	
	/// <summary>
	/// -1 or an index past the end uses the component's own values; transitionParams must not be
	/// null unless trIndex is -1.
	/// </summary>
	public void start (bool forward = true, int trIndex = -1)
	{
		if (trIndex == -1 || trIndex >= transitionParams.Length)
		{
			currentParam_ = new TransitionParams();
			currentParam_.duration = duration;
			currentParam_.delay = delay;
			currentParam_.easing = easing;
		}
		else
		{
			currentParam_ = transitionParams[trIndex];
		}
		t_ = (forward) ? 0 : currentParam_.duration;
		dir_ = (forward) ? 1 : -1;
		
		startTransition();
	}


	public void resetColorToBegining()
	{
		target = from;
	}
	
	public void resetColorToEnd()
	{
		target = to;
	}
}

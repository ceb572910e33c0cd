/*
 * Fades alpha on whichever of Image, SpriteRenderer, Text or CanvasGroup is present, checked in
 * that order through the target property. start chooses the parameters, time and direction, and
 * startTransition arms the fade at once or after a delay through Invoke. Update then advances t_,
 * eases alpha between from and to, and on reaching an end applies the TweenType: stop, replay or
 * reverse.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TransitionAlpha : BaseTween
{	
	public float from = 1;
	public float to;
	public float duration = 1;
	public float delay;
	public bool useDelayInLoop;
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
	private CanvasGroup canvasGroup_;
	private int dir_ = 1;
	private float t_;
	/// <summary>
	/// At least one of the four components must be present; for a CanvasGroup only the alpha of
	/// this Color is read or written.
	/// </summary>
	private Color target { 
		get
		{
			if (image_) return image_.color;
			if (spRend_) return spRend_.color;
			if (text_) return text_.color;
			return new Color (0, 0, 0, canvasGroup_.alpha);
		}
		set
		{
			if (image_) image_.color = value;
			else if (spRend_) spRend_.color = value;
			else if (text_) text_.color = value;
			else canvasGroup_.alpha = value.a;
		}
	}
	private Color temp_;
	private TransitionParams currentParam_;
	
	void Awake ()
	{
		// get reference to the components we are going to use to create the transition
		image_ = GetComponent<Image> ();
		text_ = GetComponent<Text> ();
		spRend_ = GetComponent<SpriteRenderer> ();
		canvasGroup_ = GetComponent<CanvasGroup> ();
	}
	
	// play on start
	void Start ()
	{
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
		
		// When running backward, t_ counts down from duration to 0, so the same mapping plays from
		// to back to from.
		t_ += Time.deltaTime * dir_;
		temp_ = target;
		temp_.a = Easing.changeValue (from, to, t_, currentParam_.duration, currentParam_.easing);
		target = temp_;
		
		// check if we reached the end of the transition
		if ((dir_ == 1 && t_ >= currentParam_.duration) || (dir_ == -1 && t_ <= 0))
		{
			temp_ = target;
			// Snaps to the exact end value because the last step can pass the duration; for
			// example duration 1 and t_ 1.02 with linear easing would overshoot to.
			temp_.a = (dir_ == 1) ? to : from;
			target = temp_;
			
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
				// Jumps back to the start, so every cycle plays in the same direction.
				t_ = (dir_ == 1) ? 0 : currentParam_.duration;
				
				temp_ = target;
				temp_.a = (dir_ == 1) ? from : to;
				target = temp_;
				
				completeAction.Invoke();
				
				// Stops running and lets startTransition wait currentParam_.delay again before the
				// next cycle.
				if (useDelayInLoop)
				{
					isRunning_ = false;
					startTransition();
				}
				
				break;
				
				// action is played in a ping pong fashion (best seen in tweening position)
				case TweenType.PingPong:
				// Clamps t_ to the end it reached and flips the direction, so the next cycle plays
				// back.
				t_ = (dir_ == 1) ? currentParam_.duration : 0;
				dir_ *= -1;
				
				completeAction.Invoke();
				
				if (useDelayInLoop)
				{
					isRunning_ = false;
					startTransition();
				}

				break;
			}
			
			// Destroys only this component, so with oneTime set even Loop and PingPong stop after
			// their first end.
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
			// A negative delay is clamped to 0 and the fade begins on the next Update.
			currentParam_.delay = 0;
			isRunning_ = true;
		}
		else
		{
			Invoke ("delayStart", currentParam_.delay);
		}
	}
	
	public void playForward ()
	{
		start (true);
	}
	
	public void playReverse ()
	{
		start (false);
	}
	
	public void start (bool forward = true, int trIndex = -1)
	{
		// An index of -1 or one past the array's end falls back to the inspector fields.
		if (trIndex == -1 || trIndex >= transitionParams.Length)
		{
			currentParam_ = new TransitionParams();
			currentParam_.duration = duration;
			currentParam_.delay = delay;
			currentParam_.easing = easing;
		}
		else
		{
			// The array element itself becomes the current parameters.
			currentParam_ = transitionParams[trIndex];
		}
		t_ = (forward) ? 0 : currentParam_.duration;
		dir_ = (forward) ? 1 : -1;
		
		startTransition();
	}

	public void resetAlphaToBegin()
	{
		temp_ = target;
		temp_.a = from;
		target = temp_;
	}
	
	public void resetAlphaToEnd()
	{
		temp_ = target;
		temp_.a = to;
		target = temp_;
	}
}

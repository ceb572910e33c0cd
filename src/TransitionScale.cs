/*
 * Eases the RectTransform's localScale from from to to, each axis separately, through
 * Easing.changeVector3. It follows the shared tween flow: start picks the parameters and
 * direction, startTransition arms the tween at once or after an Invoke delay, and Update advances
 * t_ and resolves each end by TweenType. Loop and PingPong go straight into the next cycle with no
 * delay.
 */
using UnityEngine;
using UnityEngine.Events;

public class TransitionScale : BaseTween
{	
	public Vector3 from;
	public Vector3 to;
	public float delay;
	public float duration = 1;
	public bool runOnStart = true;
	public bool oneTime = true;
	public TweenType type;
	public EaseType easing;
	public UnityEvent completeAction;
	
	public TransitionParams[] transitionParams;
	
	private RectTransform transform_;
	private bool isRunning_ = false;
	private int dir_ = 1;
	private float t_;
	private TransitionParams currentParam_;
	
	void Awake ()
	{
		// The object must have a RectTransform, since the scale is written through it.
		transform_ = transform.GetComponent<RectTransform>();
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
		
		t_ += Time.deltaTime * dir_;
		// For example from (1,1,1) to (2,2,2) at half duration with linear easing gives
		// (1.5,1.5,1.5).
		transform_.localScale = Easing.changeVector3 (from, to, t_, currentParam_.duration, currentParam_.easing);
		
		// check if we reached the end of the transition
		if ((dir_ == 1 && t_ >= currentParam_.duration) || (dir_ == -1 && t_ <= 0))
		{
			// Snaps to the exact end scale because t_ can pass the boundary in one frame.
			transform_.localScale = (dir_ == 1) ? to : from;
			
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
				// Resetting t_ and the scale replays in the same direction, and completeAction
				// fires on each cycle.
				t_ = (dir_ == 1) ? 0 : currentParam_.duration;
				transform_.localScale = (dir_ == 1) ? from : to;
				
				completeAction.Invoke();
				
				break;
				
				// action is played in a ping pong fashion (best seen in tweening position)
				case TweenType.PingPong:
				// Clamps t_ and flips the direction so the next pass scales back.
				t_ = (dir_ == 1) ? currentParam_.duration : 0;
				dir_ *= -1;
				
				completeAction.Invoke();
				break;
			}
			
			// Removes only this component, so with oneTime set the looping types also stop after
			// one pass.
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
		// An index of -1 or past the array's end falls back to the inspector values.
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


	/// <summary>
	/// Sets the scale to from at once, without running the tween.
	/// </summary>
	public void resetPositionToBegin()
	{
		transform_.localScale = from;
	}
	
	public void resetPositionToEnd()
	{
		transform_.localScale = to;
	}
}

/*
 * Rotates the object around Z by easing an angle in degrees from from to to, writing eulerAngles
 * so that X and Y rotation are set to 0. The flow matches the other tweens: Start or start fill
 * currentParam_, startTransition runs at once or after an Invoke delay, and Update advances t_ and
 * handles each end by TweenType. With useDelayInLoop, Loop and PingPong wait out the delay again
 * between cycles.
 */
using UnityEngine;
using UnityEngine.Events;

public class TransitionRotate : BaseTween
{	
	public float from;
	public float to;
	public float delay;
	public float duration = 1;
	public bool useDelayInLoop = false;
	public bool runOnStart = true;
	public bool oneTime = true;
	public TweenType type;
	public EaseType easing;
	public UnityEvent completeAction;
	
	public TransitionParams[] transitionParams;
	
	private Transform transform_;
	private bool isRunning_ = false;
	private int dir_ = 1;
	private float t_;
	private TransitionParams currentParam_;

	
	void Awake ()
	{
		transform_ = transform;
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
		// The eased scalar times Vector3.forward gives (0, 0, angle); for example 0 to 90 at half
		// duration with linear easing gives 45 degrees.
		transform_.eulerAngles = Easing.changeValue (from, to, t_, currentParam_.duration, currentParam_.easing) * Vector3.forward;
		
		// check if we reached the end of the transition
		if ((dir_ == 1 && t_ >= currentParam_.duration) || (dir_ == -1 && t_ <= 0))
		{
			// Snaps to the exact end angle because t_ can pass the boundary within one frame.
			transform_.eulerAngles = (dir_ == 1) ? Vector3.forward * to : Vector3.forward * from;
			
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
				// Going back to the start angle makes each cycle turn in the same direction.
				transform_.eulerAngles = (dir_ == 1) ? Vector3.forward * from : Vector3.forward * to;
				
				completeAction.Invoke();

				// Stops and arms the tween again so each cycle first waits the delay.
				if (useDelayInLoop)
				{
					isRunning_ = false;
					startTransition ();
				}
				
				break;
				
				// action is played in a ping pong fashion (best seen in tweening position)
				case TweenType.PingPong:
				t_ = (dir_ == 1) ? currentParam_.duration : 0;
				// Flipping the direction makes the next cycle turn back toward the other angle.
				dir_ *= -1;
				
				completeAction.Invoke();
				
				if (useDelayInLoop)
				{
					isRunning_ = false;
					startTransition ();
				}
				break;
			}
			
			// Removes only this component; with oneTime set, Loop and PingPong end after a single
			// pass.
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
		// An index of -1 or past the array's end uses the inspector values instead.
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
	/// Sets the Z angle to from at once, without running the tween.
	/// </summary>
	public void resetAlphaToBegin()
	{
		transform_.eulerAngles = Vector3.forward * from;
	}
	
	public void resetAlphaToEnd()
	{
		transform_.eulerAngles = Vector3.forward * to;
	}
}

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Eases anchoredPosition between from and to, relative to the anchors; it behaves the same as
/// TransitionMove.
/// </summary>
[RequireComponent (typeof (RectTransform))]
public class TransitionMove2 : BaseTween
{	
	public Vector2 from;
	public Vector2 to;
	public float duration = 1;
	public float delay;
	public bool runOnStart = true;
	public bool oneTime = true;
	public TweenType type;
	public EaseType easing;
	public bool ignoreTimeScale;
	public UnityEvent completeAction;
	
	public TransitionParams[] transitionParams;
	
	private bool isRunning_ = false;
	private int dir_ = 1;
	private float t_;
	
	private float realTime ;
	private RectTransform rectTransform_;
	
	private float animationTime;
	
	private TransitionParams currentParam_;
	
	void Awake ()
	{
		rectTransform_ = GetComponent<RectTransform> ();
		// Real time is taken again when a transition starts to run, so the first unscaled step
		// counts neither the idle time nor the delay.
		realTime = Time.realtimeSinceStartup;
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
		
		// With ignoreTimeScale, wall-clock time since the last frame is used, so it still moves
		// while Time.timeScale is 0.
		animationTime = ignoreTimeScale ? Time.realtimeSinceStartup - realTime : Time.deltaTime;
		realTime = Time.realtimeSinceStartup;
		
		t_ += animationTime * dir_;
		rectTransform_.anchoredPosition = Easing.changeVector2 (from, to, t_, currentParam_.duration, currentParam_.easing);
		
		// check if we reached the end of the transition
		if ((dir_ == 1 && t_ >= currentParam_.duration) || (dir_ == -1 && t_ <= 0))
		{
			// Snaps to the exact end, since t_ usually overshoots the duration.
			rectTransform_.anchoredPosition = (dir_ == 1) ? to : from;
			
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
				rectTransform_.anchoredPosition = (dir_ == 1) ? from : to;
				
				completeAction.Invoke();
				
				break;
				
				// action is played in a ping pong fashion (best seen in tweening position)
				case TweenType.PingPong:
				t_ = (dir_ == 1) ? currentParam_.duration : 0;
				dir_ *= -1;
				
				completeAction.Invoke();
				
				break;
			}
			
			// Removes only this component after the first end; repeats need oneTime off.
			if (oneTime)
			{
				Destroy (this);
			}
		}
	}
	
	private void delayStart ()
	{
		isRunning_ = true;
		realTime = Time.realtimeSinceStartup;
	}
	
	private void startTransition ()
	{
		if (currentParam_.delay <= 0)
		{
			currentParam_.delay = 0;
			isRunning_ = true;
			realTime = Time.realtimeSinceStartup;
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


	public void resetPositionToBegin()
	{
		rectTransform_.anchoredPosition = from;
	}
	
	public void resetPositionToEnd()
	{
		rectTransform_.anchoredPosition = to;
	}
}

/*
 * Plays a flipbook on the required Image. After startDelay, each frame is shown once delay seconds
 * have passed; after the last frame the coroutine waits loopDelay and starts itself again, so
 * startDelay applies again, or, with looping off and destoryAtEnd set, destroys the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

[RequireComponent (typeof (Image))]
public class SpriteAnimation : MonoBehaviour 
{
	public float delay = 0.1f;

	public Sprite[] animationFrames;
	
	public bool isLoop = true;
	public bool destoryAtEnd = true;

	Image _image;

	private int frameIndex;
	
	public float loopDelay;
	
	public float startDelay;

	void Start () 
	{
		_image = GetComponent<Image> ();

		StartCoroutine(Animate());
	}

	void Update () 
	{
		
	}

	IEnumerator Animate()
	{
		yield return new WaitForSeconds(startDelay);

		while (true)
		{
			yield return new WaitForSeconds (delay);
			
			_image.sprite = animationFrames[frameIndex];
			
			frameIndex ++;
			
			if (frameIndex == animationFrames.Length)
			{
				// Resetting the index before leaving makes the next run begin at the first frame.
				frameIndex = 0;
				
				break;
			}
		}
		
		if (isLoop)
		{
			yield return new WaitForSeconds (loopDelay);
			
			StartCoroutine (Animate ());
		}
		else
		{
			if (destoryAtEnd)
			{
				Destroy(this.gameObject);
			}
		}
	}
}

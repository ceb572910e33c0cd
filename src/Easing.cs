/*
 * Provides the easing math shared by the tween components. changeValue, changeVector2 and
 * changeVector3 take a from/to pair, an elapsed time t and a duration d, compute the change as to
 * minus from, and pass each component to Linear, EaseInQuad or EaseOutQuad. TransitionParams
 * bundles a duration, delay and easing so a tween can switch between preset settings.
 */
using UnityEngine;

[System.Serializable]
public class TransitionParams
{
	public float duration;
	public float delay;
	public EaseType easing;
}

public class BaseTween : MonoBehaviour { }

public static class Easing
{
	/// <summary>
	/// Any EaseType other than the three handled here returns 0, not from.
	/// </summary>
	public static float changeValue (float from, float to, float t, float d, EaseType type)
	{
		float change = to - from;

		if (type == EaseType.Linear)
		{
			return Linear (t, from, change, d);
		}
		else if (type == EaseType.EaseInQuad)
		{
			return EaseInQuad (t, from, change, d);
		}
		else if (type == EaseType.EaseOutQuad)
		{
			return EaseOutQuad (t, from, change, d);
		}
		else
		{
			return 0;
		}
	}

	public static Vector2 changeVector2 (Vector2 from, Vector2 to, float t, float d, EaseType type)
	{
		float changeX = to.x - from.x;
		float changeY = to.y - from.y;

		float x, y;

		if (type == EaseType.Linear)
		{
			x = Linear (t, from.x, changeX, d);
			y = Linear (t, from.y, changeY, d);
		}
		else if (type == EaseType.EaseInQuad)
		{
			x = EaseInQuad (t, from.x, changeX, d);
			y = EaseInQuad (t, from.y, changeY, d);
		}
		else if (type == EaseType.EaseOutQuad)
		{
			x = EaseOutQuad (t, from.x, changeX, d);
			y = EaseOutQuad (t, from.y, changeY, d);
		}
		else
		{
			x = 0;
			y = 0;
		}

		return new Vector2(x, y);
	}

	public static Vector3 changeVector3 (Vector3 from, Vector3 to, float t, float d, EaseType type)
	{
		float changeX = to.x - from.x;
		float changeY = to.y - from.y;
		float changeZ = to.z - from.z;

		float x, y, z;

		if (type == EaseType.Linear)
		{
			x = Linear (t, from.x, changeX, d);
			y = Linear (t, from.y, changeY, d);
			z = Linear (t, from.z, changeZ, d);
		}
		else if (type == EaseType.EaseInQuad)
		{
			x = EaseInQuad (t, from.x, changeX, d);
			y = EaseInQuad (t, from.y, changeY, d);
			z = EaseInQuad (t, from.z, changeZ, d);
		}
		else if (type == EaseType.EaseOutQuad)
		{
			x = EaseOutQuad (t, from.x, changeX, d);
			y = EaseOutQuad (t, from.y, changeY, d);
			z = EaseOutQuad (t, from.z, changeZ, d);
		}
		else
		{
			x = 0;
			y = 0;
			z = 0;
		}

		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Arguments are t elapsed, b start, c change and d duration; for example t 0.5, b 2, c 4 and d
	/// 1 give 4, halfway from 2 to 6.
	/// </summary>
	public static float Linear (float t, float b, float c, float d)
	{
		return c * t / d + b;
	}
	public static float EaseInQuad (float t, float b, float c, float d)
	{
		// t is first normalized to t/d, so t 0.5, d 1, b 0 and c 4 give 4 * 0.25 = 1, which starts
		// slowly.
		return c * (t /= d) * t + b;
	}
	public static float EaseOutQuad (float t, float b, float c, float d)
	{
		// With u = t/d this computes -c*u*(u-2)+b; u 0.5, c 4 and b 0 give 3, which moves fast
		// early and reaches b+c at u 1.
		return -c * (t /= d) * (t - 2) + b;
	}
}

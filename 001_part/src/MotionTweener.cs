using UnityEngine;

/// <summary>
/// Easing curves for scripted motion. TweenMotion takes t already divided by the duration (0 at
/// the start, 1 at the end) and returns begin plus the eased share of change; t outside 0..1 holds
/// the start or end value. Type 0 is linear, 4 a cubic ease-in (starts slow, speeds up, as a fall),
/// 14 a sine ease-out (starts fast, slows down, as a rise) and EASE_OUT_STEEP an exponential
/// ease-out that covers most of the way early on.
/// </summary>
[System.Serializable]
public class MotionTweener
{
	const int LINEAR = 0;
	const int EASE_IN_CUBIC = 4;
	const int EASE_OUT_SINE = 14;
	public const int EASE_OUT_STEEP = 17;
	
	/// <summary>
	/// The curves are computed directly, so there is nothing to prepare.
	/// </summary>
	public static void Init()
	{
	}
	
	public static float TweenMotion(int type, float t, float begin, float change, float duration)
	{
		if (t <= 0) return begin;
		if (t >= 1) return begin + change;
		
		switch (type)
		{
		case EASE_IN_CUBIC:
			return begin + change * t * t * t;
		case EASE_OUT_SINE:
			return begin + change * Mathf.Sin(t * Mathf.PI * 0.5f);
		case EASE_OUT_STEEP:
			return begin + change * (1 - Mathf.Pow(2, -10 * t));
		case LINEAR:
		default:
			return begin + change * t;
		}
	}
}

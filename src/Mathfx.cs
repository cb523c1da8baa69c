using UnityEngine;

public class Mathfx
{
	/// <summary>
	/// Bounce height for normalised time x in 0..1, dying away to 0 at x = 1.
	/// </summary>
	public static float Bounce(float x)
	{
		return Mathf.Abs(Mathf.Sin(2f * Mathf.PI * (x + 1f) * (x + 1f)) * (1f - x));
	}

	public static float LerpWithStyle(float start, float end, float value, LerpStyle style)
	{
		value = Mathf.Clamp01(value);
		switch (style) {
			case LerpStyle.Hermite:
				value = value * value * (3f - 2f * value);
				break;
			case LerpStyle.Sinerp:
				value = Mathf.Sin(value * Mathf.PI * 0.5f);
				break;
			case LerpStyle.Coserp:
				value = 1f - Mathf.Cos(value * Mathf.PI * 0.5f);
				break;
		}
		return Mathf.Lerp(start, end, value);
	}
}

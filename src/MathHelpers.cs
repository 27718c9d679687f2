using UnityEngine;

/// <summary>
/// Small numeric helpers shared by the colour, mesh and input code.
/// </summary>
public static class MathHelpers
{
	/// <summary>
	/// Wraps a value into 0 to 1, so 1.1 gives 0.1 and -0.25 gives 0.75; a value within 0 to 1, 1
	/// included, stays as it is.
	/// </summary>
	public static float Wrap01(float value)
	{
		return value >= 0f && value <= 1f ? value : value - Mathf.Floor(value);
	}

	/// <summary>
	/// Count values spread evenly over min to max, each moved at random by up to irregularity of
	/// one step either way.
	/// </summary>
	public static float[] SemiRegularDistribution(float min, float max, int count, float irregularity)
	{
		float step = (max - min) / count;
		float[] values = new float[count];
		for (int i = 0; i < count; i++)
		{
			values[i] = min + step * (i + Random.Range(-irregularity, irregularity));
		}
		return values;
	}

	/// <summary>
	/// Brings an angle in degrees into -180 to 180.
	/// </summary>
	public static float AngleForceToPlusMinus180(float angle)
	{
		angle %= 360f;
		if (angle > 180f)
			angle -= 360f;
		else if (angle < -180f)
			angle += 360f;
		return angle;
	}
}

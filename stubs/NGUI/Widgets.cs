// Stand-in for NGUI's widgets (UIWidget, UISprite), here plain property holders with no drawing, and for
// the one NGUITools helper the project calls.
using UnityEngine;

/// <summary>A UI element's tint; alpha is the colour's alpha, kept within 0..1.</summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField]
	Color mColor = Color.white;

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public static class NGUITools
{
	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max)
			return min;
		return UnityEngine.Random.Range(min, max + 1);
	}
}

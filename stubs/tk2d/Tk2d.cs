// Stand-in for 2D Toolkit (tk2d): sprites as scale and colour holders with no drawing, a sprite animator
// whose clip plays for a host-set length, and the sprite collection type.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	Vector3 _scale = Vector3.one;
	[SerializeField]
	Color _color = Color.white;

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>Plays its default clip: Playing stays true for clipLength seconds of frame time after Play.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>Host-set: the default clip's length in seconds.</summary>
	public float clipLength = 1f;

	float remaining;

	public bool Playing
	{
		get { return remaining > 0f; }
	}

	/// <summary>Starts the default clip from its beginning.</summary>
	public void Play()
	{
		remaining = clipLength;
	}

	void Update()
	{
		if (remaining > 0f)
			remaining -= Time.deltaTime;
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

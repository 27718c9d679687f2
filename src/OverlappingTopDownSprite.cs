using UnityEngine;

// attach to dynamic, top-down sprites so they can correctly sort themselves
public class OverlappingTopDownSprite : MonoBehaviour
{
	public static float MaxZDepth = -0.5f; // level 0
	public static float MinZDepth = -1.0f; // level 1

	public static float MaxValidYValue = 1000; // theoretical Y position, for contents of level 0
	public static float MinValidYValue = -1000; // theoretical Y position, for contents of level 1


	// for this to work, the camera has to be fixed rotated forward (downwards)
	void LateUpdate()
	{
		// Maps y from -1000..1000 onto z from -1 to -0.5. For example y=0 gives z=-0.75. Lower
		// sprites get smaller z.
		float valueScale = (this.transform.position.y - MinValidYValue) / (MaxValidYValue - MinValidYValue);
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y,
			valueScale * (MaxZDepth - MinZDepth) + MinZDepth);
	}
}

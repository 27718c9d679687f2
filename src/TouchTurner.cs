/*
 * Turns this object around z when the mouse or first touch is dragged around the screen centre;
 * drags near the centre count less, and the shown angle eases toward the target each frame.
 */
using UnityEngine;

public class TouchTurner : MonoBehaviour {

	public float gripMin = 0.1f;
	public float gripMax = 0.2f;
	private Vector3 midView = new Vector3(0.5f, 0.5f, 0.0f);
	
	private float targetRot = 90f;
	private float actualRot = 90f;
	
	private Transform myTransform;
	
	private Vector3 lastViewPosition;
	
	private bool activeLastFrame = false;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		
		lastViewPosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		lastViewPosition.z = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 newViewPosition = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		newViewPosition.z = 0.0f;
		
		Vector3 deltaDir = newViewPosition - lastViewPosition;
		
		bool tapping = Input.GetMouseButton(0);
		
		if (Input.touchCount > 0) {
			newViewPosition = Camera.main.ScreenToViewportPoint(Input.touches[0].position);
			tapping = true;
		}
		
		// Needs a press on the previous frame too, so a drag's first frame does not turn from a
		// stale position.
		if (tapping && activeLastFrame) {			
			// Grip is 0 within gripMin of the centre and 1 beyond gripMax, in viewport units; e.g.
			// a distance of 0.15 gives 0.5.
			float grip = Mathf.InverseLerp(gripMin, gripMax, (newViewPosition - midView).magnitude);
			Quaternion rotAmount = Quaternion.FromToRotation((newViewPosition - midView), (lastViewPosition - midView));
			// The z angle is folded into -180..180 so that a small turn never reads as nearly 360
			// degrees.
			targetRot += grip * MathHelpers.AngleForceToPlusMinus180(rotAmount.eulerAngles.z);
		}
		
		if (float.IsNaN(targetRot)) {
			targetRot = 0f; // Quick reset.
		}
		
		
		// While time is paused, the target snaps to the current angle so no turn builds up to play
		// out on resume.
		if (Time.deltaTime <= 0.0f) {
			targetRot = actualRot;
		}
		// Covers 2*deltaTime of the remaining gap each frame; at 60 fps that is about 3.3% per
		// frame.
		actualRot = Mathf.Lerp(actualRot, targetRot, 2.0f*Time.deltaTime);
		
		if (float.IsNaN(actualRot)) {
			actualRot = 0f; // Quick reset.
		}
		
		myTransform.rotation = Quaternion.Euler(0.0f, 0.0f, actualRot);

		lastViewPosition = newViewPosition;
		
		activeLastFrame = tapping;
	}
}

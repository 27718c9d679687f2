using UnityEngine;

/// <summary>
/// Add this component to any object. The Y rotation is then controlled by dragging the
/// vertical displacement of the mouse as in the classic adventure game control sceme.
/// </summary>
public class MouseDragY : MonoBehaviour {
	/// <summary>
	/// The camera which defines the coordinates of the mouse. This will be used for
	/// finding the correct spot on the screen and should be main camera object.
	/// </summary>
	public Camera myCamera;
	
	/// <summary>
	/// The rate of rotation. This should be about 2f when using a first person view. Adjust
	/// as you please, depending on your game.
	/// </summary>
	public float rotationRate = 2f;

	/// <summary>
	/// <para>These are the limits of rotation for Y. For example, it is often preferable to only
	/// allow characters to look up and down within +-80 degrees. Adjust them here to your
	/// liking.</para>
	/// </summary>
	public float maxRot = 80f;
	/// <summary>
	/// <para>These are the limits of rotation for Y. For example, it is often preferable to only
	/// allow characters to look up and down within +-80 degrees. Adjust them here to your
	/// liking.</para>
	/// </summary>
	public float minRot = -80f;
	
	/// <summary>
	/// Holds the point on the screen at which placing the cursor will reach the maximum rotation.
	/// </summary>
	public float maxRotScreen;
	/// <summary>
	/// Holds the point on the screen at which placing the cursor will reach the minimum rotation.
	/// </summary>
	public float minRotScreen;
	
	private float mousePosY;
	/// <summary>
	/// The total distance the mouse has been moved since the interaction is started.
	/// </summary>
	public float mouseDeltaTotal;
	
	private Transform myTransform;
	
	private float targetRot;
	private float currentRot;
	private float rotSpeed;
	
	void Start() {
		myTransform = transform;
		// This is the inverse of the mapping in Update, turning a degree limit into accumulated
		// drag pixels. Example: 80 degrees, width 1200, aspect 16/9, fieldOfView 60 and rate 2
		// give about 1422 pixels. It is computed once, from the screen and camera as they are at
		// Start.
		minRotScreen = minRot * Screen.width * myCamera.aspect / myCamera.fieldOfView / rotationRate;
		maxRotScreen = maxRot * Screen.width * myCamera.aspect  / myCamera.fieldOfView/ rotationRate;
	}
	
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			mousePosY = Input.mousePosition.y;
		}
		else if (Input.GetMouseButton(0)) {
			mouseDeltaTotal += Input.mousePosition.y - mousePosY;
			mouseDeltaTotal = Mathf.Clamp(mouseDeltaTotal, minRotScreen, maxRotScreen);
			mousePosY = Input.mousePosition.y;
			// Same as MouseDragX but also divided by aspect. With the values above, 1422 pixels
			// maps back to 80 degrees.
			targetRot = mouseDeltaTotal * (myCamera.fieldOfView / Screen.width / myCamera.aspect) * rotationRate;
		}
		currentRot = Mathf.SmoothDamp(currentRot, targetRot, ref rotSpeed, .2f);

		// Vertical drag turns about the X axis, so this pitches the object.
		myTransform.localRotation = Quaternion.Euler(currentRot, 0, 0);
	}
}

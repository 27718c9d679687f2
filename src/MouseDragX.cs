using UnityEngine;

/// <summary>
/// Add this component to any object. The X rotation is then controlled by dragging the
/// horizontal displacement of the mouse as in the classic adventure game control sceme.
/// </summary>
public class MouseDragX : MonoBehaviour {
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
	
	private float mousePosX;
	private float mouseDeltaTotal;
	
	private float targetRot;
	private float currentRot;
	private float rotSpeed;
	
	private Transform myTransform;
	
	void Start() {
		myTransform = transform;
	}
	
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			// Re-anchoring on press keeps cursor travel made while the button was up from counting
			// as drag.
			mousePosX = Input.mousePosition.x;
		}
		else if (Input.GetMouseButton(0)) {
			// The total is never reset, so each drag continues from the previous angle.
			mouseDeltaTotal += Input.mousePosition.x - mousePosX;
			mousePosX = Input.mousePosition.x;
			// Pixels become degrees. With fieldOfView 60, width 1200 and rate 2, a 300 pixel drag
			// gives 300 * 0.05 * 2 = 30 degrees.
			targetRot = mouseDeltaTotal * (myCamera.fieldOfView / Screen.width) * rotationRate;
		}
		// This runs every frame, so the angle keeps easing toward the target after release.
		currentRot = Mathf.SmoothDamp(currentRot, targetRot, ref rotSpeed, .2f);
		myTransform.localRotation = Quaternion.Euler(0, currentRot, 0);
	}
}

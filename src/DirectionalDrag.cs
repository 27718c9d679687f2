/*
 * Each frame, sets the rigidbody's drag from the angle between its velocity and minDragDirection,
 * which is taken in local space. Drag is minDrag when aligned and rises with the square of the
 * angle fraction, up to maxDrag at maxDragAtDegrees.
 */
using UnityEngine;

public class DirectionalDrag : MonoBehaviour {
	public Vector3 minDragDirection = Vector3.forward;
	public float minDrag;
	public float maxDrag = 1;
	public float maxDragAtDegrees = 90;
	public Rigidbody theRigidBody;
	private Transform theTransform;
	// Use this for initialization
	void Start () {
		if (theRigidBody == null) {
			theRigidBody = gameObject.rigidbody;
		}

		theTransform = theRigidBody.transform;
	}
	
	// Update is called once per frame
	void Update () {
		float angleFromDragVector = Vector3.Angle (theRigidBody.velocity, theTransform.TransformDirection(minDragDirection));
		// At 45° with maxDragAtDegrees 90 the fraction is 0.5, squared to 0.25, giving drag =
		// minDrag + 0.25×(maxDrag−minDrag).
		float clampFraction = Mathf.Clamp01(angleFromDragVector / maxDragAtDegrees);
		clampFraction *= clampFraction;
		theRigidBody.drag = Mathf.Lerp (minDrag, maxDrag, clampFraction);
	}
}

/*
 * Each physics step pushes the body along its local liftDirection. The push is coefficient ×
 * airDensity × speed × 0.5 × wingArea, so it grows linearly with speed. With useForwardDirection,
 * speed is scaled by |cos| of the angle to the local forward direction, so sideways motion gives
 * no lift.
 */
using UnityEngine;

public class Lift : MonoBehaviour {
	public bool useForwardDirection = false;
	private Transform myTransform;
	private Rigidbody myRigidBody;
	public Vector3 forwardDirection = Vector3.forward;
	public Vector3 liftDirection = Vector3.up;
	private float wingArea = 1;
	private float airDensity = 1;
	public float coefficient = 3f;
	public float liftCentreOffset = 0.1f;
	
	// Use this for initialization
	void Start () {
		myRigidBody = gameObject.rigidbody;
		myTransform = gameObject.transform;
	}
	
	void FixedUpdate () {
		Vector3 relativeWind = myRigidBody.velocity;
		if (useForwardDirection) {
			float dot = Vector3.Dot (myTransform.TransformDirection(forwardDirection).normalized, relativeWind.normalized);
			relativeWind *= Mathf.Abs (dot);
		}
		// With coefficient 3, speed 10 and both constants at 1, the lift is 15.
		float liftForce = coefficient * (airDensity * relativeWind.magnitude) * 0.5f * wingArea;
		Vector3 liftVec = liftDirection * liftForce;
		myRigidBody.AddRelativeForce (liftVec);
	}
}

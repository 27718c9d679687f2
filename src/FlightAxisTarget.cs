/*
 * Each physics step turns the body about its local roll (z) or pitch (x) axis toward desiredAngle.
 * It reads the current local Euler angle and local angular velocity on that axis. SmoothDampAngle
 * computes a new angular velocity, and the difference is applied at once as a torque velocity
 * change. Any other flightAxis value leaves the body alone.
 */
using UnityEngine;

public class FlightAxisTarget : MonoBehaviour {
	public FlightAxis flightAxis;
	public float desiredAngle = 0;
	private Transform myTransform;
	private Rigidbody myRigidBody;
	public float smoothTime = 2f;

	// Use this for initialization
	void Start () {
		myRigidBody = gameObject.rigidbody;
		myTransform = gameObject.transform;
	}

	void FixedUpdate () {
		float currentAngle;
		Vector3 axis;
		float relativeAngularVelocityInDegrees;
		// The rigidbody reports angular velocity in world space and radians; converting it to
		// local space lets one component match the local Euler angle.
		Vector3 localAngularVelocity = myTransform.InverseTransformDirection(myRigidBody.angularVelocity);
		if (flightAxis == FlightAxis.Roll) {
			currentAngle = myTransform.localEulerAngles.z;
			axis = Vector3.forward;
			relativeAngularVelocityInDegrees = localAngularVelocity.z * Mathf.Rad2Deg;
		} else if (flightAxis == FlightAxis.Pitch) {
			currentAngle = myTransform.localEulerAngles.x;
			axis = Vector3.right;
			relativeAngularVelocityInDegrees = localAngularVelocity.x * Mathf.Rad2Deg;
		} else {
			return;
		}
		float newAngularVelocityInDegrees = relativeAngularVelocityInDegrees;
		// The returned angle is discarded. SmoothDampAngle handles wraparound, so going from 350°
		// to 0° turns 10°, not 350°.
		Mathf.SmoothDampAngle (currentAngle, desiredAngle, ref newAngularVelocityInDegrees, smoothTime);
		// The velocity change is applied at once about the local axis, in radians per second.
		myRigidBody.AddRelativeTorque(axis * (newAngularVelocityInDegrees - relativeAngularVelocityInDegrees) * Mathf.Deg2Rad, 
		                          ForceMode.VelocityChange);
	}
}

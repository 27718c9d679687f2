/*
 * Each physics step adds force to a rigidbody, using forceMode. forceType selects one of five
 * uses: a world or local linear force, a force at a world point, or a world or local torque. Start
 * falls back to the rigidbody on the same object. TargettableRigidBomb rewrites force at runtime
 * to change its gravity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Agni - Physics/Constantly-Applied Force")]
public class ConstantlyAppliedForce : MonoBehaviour {
	public Rigidbody theRigidbody;
	public ForceType forceType;
	public ForceMode forceMode;

	public Vector3 force = new Vector3(0, -9.8f, 0);
	/// <summary>
	/// Read only by LinearForceAtPositionWorld, as a point in world space.
	/// </summary>
	public Vector3 atPosition = new Vector3(0, 0, 0);

	void Start() {
		if (theRigidbody == null) {
			theRigidbody = GetComponent<Rigidbody>();
		}
	}

	void FixedUpdate() {
		// Adds nothing while no rigidbody is assigned.
		if (theRigidbody == null) {
			return;
		}

		// A forceType outside these five cases adds nothing.
		switch (forceType) {
		case ForceType.LinearForceWorld :
			theRigidbody.AddForce(force, forceMode);
			break;
		case ForceType.LinearForceAtPositionWorld :
			theRigidbody.AddForceAtPosition(force, atPosition, forceMode);
			break;
		case ForceType.LinearForceLocal :
			theRigidbody.AddRelativeForce(force, forceMode);
			break;
		case ForceType.TorqueWorld :
			theRigidbody.AddTorque(force, forceMode);
			break;
		case ForceType.TorqueLocal :
			theRigidbody.AddRelativeTorque(force, forceMode);
			break;
		}
	}
}

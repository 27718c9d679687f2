/*
 * While the key is held, each physics step adds force in the body's local frame, using the default
 * ForceMode.Force.
 */
using UnityEngine;

public class KeyForce : MonoBehaviour {
	public KeyCode forceActivateKey = KeyCode.Space;
	public Vector3 force = Vector3.forward;
	private Rigidbody myRigidBody;

	// Use this for initialization
	void Start () {
		myRigidBody = gameObject.rigidbody;
	}

	void FixedUpdate () {
		if (Input.GetKey(forceActivateKey)) {
			myRigidBody.AddRelativeForce(force);
		}
	}
}

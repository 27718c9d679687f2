/*
 * Each physics step adds torque about localAxisNorm, scaled by rotationAmount and torqueValue.
 * KeySimpleTorquer sets rotationAmount to −1, 0 or 1.
 */
using UnityEngine;

public class SimpleTorquer : MonoBehaviour {
	public Vector3 localAxisNorm = Vector3.up;
	public float rotationAmount;
	public float torqueValue = 1;
	private Rigidbody myRigidBody;
	// Use this for initialization
	void Start () {
		myRigidBody = gameObject.rigidbody;
	}
	
	void FixedUpdate () {
		myRigidBody.AddRelativeTorque(localAxisNorm * rotationAmount * torqueValue);
	}
}

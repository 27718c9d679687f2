using UnityEngine;

// Simple script: Bind keys to send signal to a FlightAxisTarget object.
public class KeyFlightAxisTarget : MonoBehaviour {
	public FlightAxisTarget rollTarget;
	public KeyCode negRollKey = KeyCode.RightArrow;
	public KeyCode posRollKey = KeyCode.LeftArrow;
	public float settleValue = 0; // The desired angle 
	public float maxRot = 30;

	// Use this for initialization
	void Start () {
		if (rollTarget == null) {
			rollTarget = GetComponent<FlightAxisTarget>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Both keys held cancel, leaving settleValue.
		float newRoll = settleValue;
		if (Input.GetKey (negRollKey)) {
			newRoll -= maxRot;
		}
		if (Input.GetKey (posRollKey)) {
			newRoll += maxRot;
		}
		// rollTarget must be assigned or present on this object, or this throws.
		rollTarget.desiredAngle = newRoll;
	}
}

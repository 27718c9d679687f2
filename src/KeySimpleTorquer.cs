using UnityEngine;

public class KeySimpleTorquer : MonoBehaviour {
	public SimpleTorquer simpleAxisTurner;
	public KeyCode negTorqueKey = KeyCode.RightArrow;
	public KeyCode posTorqueKey = KeyCode.LeftArrow;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		float newRotValue = 0;
		if (Input.GetKey (negTorqueKey)) {
			// Both keys held give zero; the value is always -1, 0 or 1.
			newRotValue --;
		}
		if (Input.GetKey (posTorqueKey)) {
			newRotValue ++;
		}
		// simpleAxisTurner must be assigned, as Start does not look it up.
		simpleAxisTurner.rotationAmount = newRotValue;
	}
}

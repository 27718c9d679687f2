using UnityEngine;

public class Sun : MonoBehaviour {
	
	public static Transform SunTransform;

	// Use this for initialization
	void Start () {
		// Static handle set in Start, so it stays null for anything reading it before the Sun
		// starts.
		SunTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

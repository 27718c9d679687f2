using UnityEngine;

public class PerformanceOptions : MonoBehaviour {
	public int targetFPS = 60;
	public bool preventDimming = true;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = targetFPS;
		Screen.sleepTimeout = preventDimming ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

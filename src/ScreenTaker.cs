using UnityEngine;

[ExecuteInEditMode]
public class ScreenTaker : MonoBehaviour {
	public int superSize = 8;
	public KeyCode screenKey = KeyCode.F12;
	public string buttonName = string.Empty;

	// Update is called once per frame
	void Update () {
		// The button is only polled when a name is set, since Input.GetButtonDown throws for unknown
		// axis names.
		if (Input.GetKeyDown(screenKey) || (buttonName.Length > 0 && Input.GetButtonDown(buttonName))) {
			// The file is rendered at superSize times the screen resolution; the timestamp keeps
			// names unique to the second.
			Application.CaptureScreenshot(System.DateTime.Now.ToString("yy-MM-dd HH.mm.ss") + " — Unity Screen.png", superSize);
		}
	}
}

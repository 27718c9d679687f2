/*
 * Quits the application when the object receives an OnClick message.
 */
using UnityEngine;

public class ButtonExitApplication : MonoBehaviour {
	
	void OnClick()
	{
		Application.Quit();
	}
}

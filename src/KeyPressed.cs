using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Returns true the first time given the key is pressed and released. Then
/// will not return true again until after the key is released and pressed
/// again.
/// </summary>
[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Key Pressed")]
public class KeyPressed : Condition {
	public KeyStateType keyStateType;
	
	public KeyCode keyCode = KeyCode.Escape;
	
	protected override bool InternalEvaluate(Dictionary<string,Entity> actors ) {
		// Only the branch matching keyStateType can pass. JustPressed and JustReleased are true
		// only in that frame, so evaluation has to happen then.
		if ((keyStateType == KeyStateType.JustPressed) && (Input.GetKeyDown(keyCode)))
			return true;
		if ((keyStateType == KeyStateType.JustReleased) && (Input.GetKeyUp(keyCode)))
			return true;
		if ((keyStateType == KeyStateType.IsDown) && (Input.GetKey(keyCode)))
			return true;
		return false;
	}
}

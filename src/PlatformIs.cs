/*
 * Passes only when Application.platform matches the selected platform; the default passes only in
 * that editor.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Platform Check")]
public class PlatformIs : Condition {
	public RuntimePlatform platform = RuntimePlatform.OSXEditor;
	
	protected override bool InternalEvaluate(Dictionary<string, Entity> actors) {
		return Application.platform == platform;
	}
}

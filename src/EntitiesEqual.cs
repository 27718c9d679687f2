/*
 * Passes when both roles map to the same Entity object.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Key Pressed")]
public class EntitiesEqual : Condition {
	public string roleOne = string.Empty;
	public string roleTwo = string.Empty;
	
	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{
		// A role missing from actors throws KeyNotFoundException.
		return actors[roleOne] == actors[roleTwo];
	}
}

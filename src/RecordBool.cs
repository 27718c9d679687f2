/*
 * Returns the global bool record named RecordName from RecordsLibrary, ignoring the actors.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Bool Record Check")]
public class RecordBool : Condition {
	public string RecordName;
	
	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{
		return RecordsLibrary.GlobalValueOfBool(RecordName);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Should return FALSE if the object is alive and TRUE if it is destroyed. It uses the
/// null reference check by object value to perform the comparison and thereby prevent
/// NRE_E -- See Unity documentation for more on NRE_E.
/// </summary>
[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Is Object Destroyed")]
public class IsObjectDestroyed : Condition {
	public GameObject ObjectToMonitor;
	
	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{
		// Unity's == reports destroyed objects as null, so an unassigned field also reads as
		// destroyed.
		return ObjectToMonitor == null;
	}
}

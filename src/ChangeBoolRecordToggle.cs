/*
 * Flips a global bool record; a missing record reads as 0, so it becomes true.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Bool Record Toggle")]
public class ChangeBoolRecordToggle : Performance
{
	public string Record;
	
	override public float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(Record, !RecordsLibrary.GlobalValueOfBool(Record));
		return timePassed;
	}
}

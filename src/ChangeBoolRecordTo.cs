/*
 * Performance that writes a bool into a global record, stored as 1 or 0, then ends.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Bool Record To")]
public class ChangeBoolRecordTo : Performance
{
	public string RecordName;
	public bool NewValue;
	
	override public float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(RecordName, NewValue);
		return timePassed;
	}
}

/*
 * Adds NewValue to a global int record, with a missing record starting at 0, then ends at once.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Int Record By")]
public class ChangeIntRecordBy : Performance
{
	public string Record;
	public int NewValue;
	
	override public float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(Record, RecordsLibrary.GlobalValueOfInt(Record) + NewValue);
		return timePassed;
	}
}

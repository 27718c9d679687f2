/*
 * Performance that overwrites a global int record with a fixed value, then ends immediately.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Records/Change Int Record To")]
public class ChangeIntRecordTo : Performance
{
	public string Record;
	public int NewValue;
	
	override public float LumpUpdate(float timePassed)
	{
		RecordsLibrary.GlobalSet(Record, NewValue);
		return timePassed;
	}
}

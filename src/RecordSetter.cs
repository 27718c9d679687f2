/*
 * Sets a global int record to a fixed value on Start.
 */
using UnityEngine;

public class RecordSetter : MonoBehaviour
{
	public string RecordName;
	public int ValueToSet;

	void Start()
	{
		RecordsLibrary.GlobalSet(RecordName, ValueToSet);
	}

	void Update()
	{
	}
}

/*
 * Performance that heaps its set beat, if one is set, then ends in the same update.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Internal/Add Beat to Heap")]
public class AddBeatToHeap : Performance
{
	public BeatRoot beatToAdd;

	override public float LumpUpdate(float timePassed)
	{
		if (beatToAdd != null)
		{
			Lump.AddBeatToHeap(beatToAdd);
		}

		return timePassed;
	}
}

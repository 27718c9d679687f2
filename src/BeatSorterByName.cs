/*
 * Orders beats by their game objects' names, using string CompareTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeatSorterByName : IComparer<BeatRoot>
{
	int IComparer<BeatRoot>.Compare(BeatRoot x, BeatRoot y)
	{
		return x.gameObject.name.CompareTo(y.gameObject.name);
	}
}

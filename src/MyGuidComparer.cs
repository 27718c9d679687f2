/*
 * Equality comparer for Guid that uses the == operator and Guid's own hash.
 */
using System;
using System.Collections.Generic;

public class MyGuidComparer : IEqualityComparer<Guid>
{
	public bool Equals(Guid x, Guid y)
	{
		return x == y;
	}

	public int GetHashCode(Guid obj)
	{
		return obj.GetHashCode();
	}
}

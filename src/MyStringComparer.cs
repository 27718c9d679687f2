/*
 * Ordinal string equality comparer that uses == and the string's own hash code.
 */
using System.Collections.Generic;

public class MyStringComparer : IEqualityComparer<string>
{
	public bool Equals(string x, string y)
	{
		return x == y;
	}

	public int GetHashCode(string obj)
	{
		return obj.GetHashCode();
	}
}

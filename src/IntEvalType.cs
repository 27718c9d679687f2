/// <summary>
/// Chooses which of five comparisons applies when evaluating an integer.
/// </summary>
public enum IntEvalType
{
	Equal = 0,
	GreaterThan = 1,
	LessThan = 2,
	GreaterThanOrEqual = 3,
	LessThanOrEqual = 4,
}

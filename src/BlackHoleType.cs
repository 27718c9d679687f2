/// <summary>
/// Enumerates four black hole modes, numbered zero through three.
/// </summary>
public enum BlackHoleType
{
	Constant = 0,
	Proportional = 1,
	ReverseProportional = 2,
	Lerp = 3,
}

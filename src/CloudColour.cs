/// <summary>
/// Lists three cloud colours as consecutive integers starting at zero.
/// </summary>
public enum CloudColour
{
	Red = 0,
	Yellow = 1,
	Blue = 2,
}

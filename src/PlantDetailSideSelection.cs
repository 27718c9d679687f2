/// <summary>
/// Picks a plant detail's side either at random or by the best fit for orientation.
/// </summary>
public enum PlantDetailSideSelection
{
	RandomSide = 0,
	BestForOrientation = 1,
}

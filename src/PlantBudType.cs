/// <summary>
/// Six bud kinds of a plant, from root through stem and leaf to flower.
/// </summary>
public enum PlantBudType
{
	Root = 0,
	StemContinued = 1,
	StemOffshoot = 2,
	Leaf = 3,
	PotentialFlower = 4,
	Flower = 5,
}

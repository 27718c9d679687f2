/*
 * Holds the data describing one plant species, serialized to and from XML through its public
 * fields; the field initializers are the values kept by any field a file omits. It maps a bud type
 * to the recycling-centre name used to spawn it. It saves itself either as a default plant named
 * by plantName or as a custom plant named by guid. NewPlant assigns a fresh guid, which the
 * constructor does not.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;


public class PlantProperties
{
    public Guid guid;
    public string plantName = "Planticus Paradoxica";
    public string plantGenus = "Planticus";
    public string plantSpecies = "Paradoxica";
    public float startAngle;
    public float wiggliness = 0f;
    /// <summary>
    /// This many leaves are spawned, spread round-robin over the stems.
    /// </summary>
    public int leafiness = 5;
    public float hardiness = 1f;
    public float startScale = 0.5f;
    public CloudColour cloudColour;
    public float cloudContributionRate = 0.5f;
    public float plantNitro = 10f;
	public float blossomNitro = 1f;

    public OffshootAngleType offshootAngleType = OffshootAngleType.RandomChoice;
	public float preferredOrientation = 180f;
	/// <summary>
	/// 0 disables the pull toward preferredOrientation; 1 makes every node face it.
	/// </summary>
	public float preferredOrientationScale = 0f;

    public Color colourLeaf = Color.white;
    public Color colourStemThin = Color.black;
    public Color colourStemThick = Color.black;
    public Color colourFlowerA = Color.white;
    public Color colourFlowerB = Color.white;
    public Color colourFlowerBlossomGlow = Color.grey;
    public float colourFlowerHueRange = 0.3f;
    public float colourLeafHueRange = 0.3f;
    public float angleDeviationStemMin = 2f;
    public float angleDeviationStemMax = 2f;
    public float angleDeviationOffshootMin = 10f;
    public float angleDeviationOffshootMax = 10f;
    public float angleShootTwist = 180f;
    /// <summary>
    /// Offshoots only grow from nodes whose order is below MaxBudOrder, so 2 allows the main stem
    /// plus two levels of offshoots. Nodes stop extending at MaxBudDepth.
    /// </summary>
    public int MaxBudOrder = 2;
    public int MaxBudDepth = 70;
	public int MaxBudDepthMinusOrder = 70;
	/// <summary>
	/// Only the first entry is read, as the per-node offshoot chance in build routine 1.
	/// </summary>
	public float[] ChanceOfShoot = new float[] {0.05f};
    /// <summary>
    /// Thickness and stride are multiplied by this at every node. With 0.98, about 0.24 of the base
    /// remains after 70 nodes.
    /// </summary>
    public float Efficiency = 0.98f;
	public float LifeBeforeOffshootMax = 1f;
	public float LifeBeforeOffshootMin = 0f;
	/// <summary>
	/// These are the bounds of the random step added to the offshoot accumulator per node in the
	/// queue-based build.
	/// </summary>
	public float OffshootAccumMin = 0.05f;
	public float OffshootAccumMax = 0.2f;

    /// <summary>
    /// Scales the leaf sprites and the leaf collider.
    /// </summary>
    public float sizeLeaf = 1f;
    public float sizeFlower = 1f;
    public float sizeStemBase = 1f;
    public float twistAmount = 1f;
    /// <summary>
    /// PlantRootMeshed takes this many seconds for one sweep of its twist; 0 or less stops the
    /// sway.
    /// </summary>
    public int rhythmMultiplier = 4;
    // yes, RC values are exposed for the endusers, so they can make cool combinations of stuff.
    public string recyclingCentreRoots = "RC_PlantBudRootsMeshed";
    public string recyclingCentreStems = "Not Used";
    public string recyclingCentreLeaves = "RC_PlantLeaf_01_Maple";
    public string recyclingCentrePotentialFlowers = "Not Used";
    public string recyclingCentreFlowers = "RC_PlantBudFlower_01_Simple";

    /// <summary>
    /// The number of times each node on the stem subdivides right after germination.
    /// </summary>
    public int stemSubdivisions = 4;
    public float stemThickness = 1.5f;
    public int blossomsPerFlower = 7;

    /// <summary>
    /// This is capped further by the number of stems and by PlantBudFlower.MAX_FLOWERS_PER_PLANT.
    /// </summary>
    public int maxFlowers = 2;

    /// <summary>
    /// The amount of life points this plant typically needs to get to full size. A life point gets added when the plant receives nutrition. At Full size, the plant gets bigger. Tip: The size of a plant in 'life life' is capped at 1.
    /// </summary>
    public float minutesToFullSize = 2880f;
	public float minutesToBlossom = 1440f;

	public int nutritionCellRange = 1;
	public float nutritionToHealthEfficiency = 30f;
	public float nutritionSoakingRatePerHour = 0.042f;

	public float MaxSlope = 1f;
	public float MinSlope;
	public float HybridisationFactor = 0.1f;
	public bool IsLargePlant = false;
	public int AtmosContributionBase = 30;
	/// <summary>
	/// 1 selects the recursive stem build; any other value selects the queue-based one.
	/// </summary>
	public int BuildRoutineVersion = 1;

    /// <summary>
    /// Builds a simple new plant.
    /// </summary>
    public static PlantProperties NewPlant()
    {
        var plantProperties = new PlantProperties();
        plantProperties.guid = System.Guid.NewGuid();
        return plantProperties;
    }

    public string ResolveTypeToRCName(PlantBudType type) {
        switch (type) {
            case PlantBudType.Flower:
                return recyclingCentreFlowers;
            case PlantBudType.PotentialFlower:
                return recyclingCentrePotentialFlowers;
            case PlantBudType.Leaf:
                return recyclingCentreLeaves;
            case PlantBudType.Root:
                return recyclingCentreRoots;
            case PlantBudType.StemContinued:
                return recyclingCentreStems;
            case PlantBudType.StemOffshoot:
                return recyclingCentreStems;
            default:
                // Returns a message rather than a recycling-centre name.
                return "Bud type not implemented.";
        }
    }

    /// <summary>
    /// Saves this plant property to the game files
    /// </summary>
    public void SaveAsDefaultPlant()
    {
        var directory = PlantDatabase.DefaultPlantsDirectorySaving;
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        // The directory is created before the name is checked.
        if (plantName.Length == 0)
        {
            Debug.LogError("Cannot save a default plant without a name.");
            return;
        }
        // The name is the file name, so saving another plant under the same name overwrites the
        // file.
        var filename = directory + "/" + plantName + ".xml";
        SaveAs(filename);
    }

    public void SaveAsCustomPlant()
    {
        var directory = PlantDatabase.CustomPlantsDirectory;
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        // One file per guid: saving again overwrites the same file.
        var filename = directory + "/" + guid + ".xml";
        SaveAs(filename);
    }

    private void SaveAs(string filename)
    {
        var serializer = new XmlSerializer(this.GetType());

        try
        {
            using FileStream fs = File.Open(filename, FileMode.Create, FileAccess.Write);
            using StreamWriter sw = new StreamWriter(fs);
            serializer.Serialize(sw, this);
            sw.Close();
            fs.Close();
        }
        catch (IOException e)
        {
            Debug.LogError("Failed saving file " + filename + "\n" + e.ToString());
        }
    }
}

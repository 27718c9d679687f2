/*
 * Holds a full set of plant properties as component fields, converts them to and from a
 * PlantProperties, and builds a sample plant from them under its own transform. Start fills the
 * fields from PlantDatabase when plantName is known there. Update polls two flags that act as
 * one-shot buttons. rebuildSample shuts down the last sample and spawns a new root from the
 * recycling centre, and saveIt stores the fields as a default plant. The last root built is
 * animated each frame.
 */
using System;
using UnityEngine;

public class PlantDefaultMaker : MonoBehaviour
{
    public string plantName = "Plant Name";
    public string plantGenus = "Planticus";
    public string plantSpecies = "Paradoxica";

    //INTERN PROPERTIES
    public Guid guid;

    /// <summary>
    /// NonSerialized, so Unity stores no value for it. It starts at this default on each load and
    /// changes only through ApplyPropertyStruct, yet it still goes into every saved struct.
    /// </summary>
    [NonSerialized] private int stemSubdivisions = 4;



    /// <summary>
    /// Name passed to RecyclingCentre.CreateNew when building the sample; the other centre names
    /// are only carried through the property struct here.
    /// </summary>
    public string recyclingCentreRoots = "RC_PlantBudRootsMeshed";
    [NonSerialized] private string recyclingCentreStems = "RC_PlantBudStems";
    public string recyclingCentreLeaves = "RC_PlantLeaf_01_Maple";
    [NonSerialized] private string recyclingCentrePotentialFlowers = "RC_PlantBudPotentialFlowers";
    public string recyclingCentreFlowers = "RC_PlantBudFlower_01_Simple";

    /// <summary>
    /// Range only limits the inspector slider; values copied in by ApplyPropertyStruct are not
    /// clamped.
    /// </summary>
    [Range(0, 1)] public float stemThickness = 1f;

    //SALIENT PROPERTIES
    [Range(0.5f, 2.5f)]
    public float sizeStemBase = 1;

    [Range(0, 1)]
    public float Efficiency = 0.97f;

    /// <summary>
    /// Private without SerializeField, so Unity neither shows nor stores it and the Range has no
    /// effect. It keeps this default until ApplyPropertyStruct sets it, and the same holds for the
    /// other private fields below.
    /// </summary>
    [Range(0, 1)]
    private float MaxSlope = 0.5f;

    [Range(0, 1)]
    private float MinSlope = 0.0f;

    public int MaxBudOrder = 1;      //farthest point from the crater
    public int MaxBudDepth = 70;     //number of branching steps - not related to how far the screen pans

    public float wiggliness;
    public float hardiness;

    [Range(1, 12)]
    public int leafiness = 8;
    public float startScale = 0.2f;

    public CloudColour cloudColour;

    [Header("Growth Behaviours")]
    [Range(-180f, 180f)]
    public float startAngle = 0;
    [Range(-180f, 180f)]
    public float preferredOrientation = 180;
    [Range(0, 1f)]
    public float preferredOrientationScale;
    [Range(0, 90f)]
    public float angleDeviationStemMin = 1;
    [Range(0, 90f)]
    private float angleDeviationStemMax = 30;
    [Range(0, 60f)]
    public float angleDeviationOffshootMin = 30;
    [Range(0, 90f)]
    private float angleDeviationOffshootMax = 30;
    public OffshootAngleType offshootAngleType = OffshootAngleType.RandomChoice;
    [Range(0, 360f)]
    private float angleShootTwist = 222.492229f;
    /// <summary>
    /// Arrays are reference types, so GetPropertyStruct and ApplyPropertyStruct share this array
    /// rather than copy it; changing an element changes it on both sides.
    /// </summary>
    public float[] ChanceOfShoot = new float[] { 0.05f };

    [Range(0, 20)]
    private int MaxBudDepthMinusOrder = 10;
    [Range(0, 1)]
    private float LifeBeforeOffshootMin = 0.1f;
    [Range(0, 1)]
    private float LifeBeforeOffshootMax = 0.8f;
    [Range(0, 1)]
    public float OffshootAccumMin = 0.05f;
    [Range(0, 1)]
    public float OffshootAccumMax = 0.2f;


    //LEAF PROPERTIES
    [Range(0.5f, 2.5f)]
    public float sizeLeaf = 1f;

    //FLOWER PROPERTIES
    [Range(0.25f, 2.5f)]
    public float sizeFlower = 1f;

    public int blossomsPerFlower = 1;
    /// <summary>
    /// The upper bound is PlantBudFlower.MAX_FLOWERS_PER_PLANT, which is 7.
    /// </summary>
    [Range(1, PlantBudFlower.MAX_FLOWERS_PER_PLANT)]
    public int maxFlowers = 5;

    //MiniGame Stuff
    [Header("Temporary MiniGame Stuff")]
    public float minutesToFullSize = 24 * 60 * 0.5f;

    public float minutesToBlossom = 24 * 60 * 0.5f;


    //VISUAL PROPERTIES
    public Color colourLeaf = Colours.HSLToRGB(0.3f, 0.3f, 0.3f);

    public Color colourStemThin = Colours.HSLToRGB(0.3f, 0.3f, 0.3f);
    public Color colourStemThick = Colours.HSLToRGB(0.3f, 0.3f, 0.3f);

    public Color colourFlowerA = Colours.HSLToRGB(0.2f, 0.5f, 0.5f);
    public Color colourFlowerB = Colours.HSLToRGB(0.2f, 0.5f, 0.5f);
    public Color colourFlowerBlossomGlow = Colours.HSLToRGB(0.2f, 0.5f, 0.5f);


    [Range(0, 1)]
    public float colourFlowerHueRange = 0.1f;
    [Range(0, 1)]
    public float colourLeafHueRange = 0.1f;

    public float twistAmount = 1f;

    public int rhythmMultiplier = 4;

    public float HybridisationFactor = 0.1f;

    public int AtmosContributionBase = 3;              //a component of the rate at which this draws down CO2 into O2

    public int nutritionCellRange;
    public float nutritionSoakingRatePerHour;
    public float nutritionToHealthEfficiency;
    public float cloudContributionRate = 0.5f;        //the number of Clouds<C> absorbed per hour
    public float plantNitro = 10f;
    public float blossomNitro = 1f;

    /// <summary>
    /// One-shot flags polled by Update and cleared when acted on. rebuildSample starts true, so the
    /// first Update after Start builds a sample from the loaded values.
    /// </summary>
    public bool rebuildSample = true;
    public bool saveIt = false;

    [Header ("Misc")]
    [Range(1, 3)]
    public int BuildRoutineVersion = 1;
    /// <summary>
    /// Private and unserialized; it stays false unless ApplyPropertyStruct copies a value in.
    /// </summary>
    bool IsLargePlant = false;

    public enum PlantMakerMode
    {
        ManualLife,
        Oscillate
    }


    void Update()
    {
        if (rebuildSample)
        {
            rebuildSample = false;
            // The previous sample is shut down before MakeRoot replaces ri, so a rebuild does not
            // leave the old one running in the scene.
            if (ri != null)
            {
                ri.ShutDownRecycleable();
            }
            MakeRoot();
        }
        if (saveIt)
        {
            saveIt = false;
            Save();
        }
        if (plantRoot != null)
        {
            plantRoot.Animate();
        }
    }

    /// <summary>
    /// Start runs before the first Update, so the loaded values are in place when the initial
    /// rebuild happens.
    /// </summary>
    void Start()
    {
        Load();
    }

    private void Save()
    {
        // Snapshots the current fields, including the unserialized ones, into a new
        // PlantProperties and stores it as a default plant.
        PlantProperties pp = GetPropertyStruct();
        pp.SaveAsDefaultPlant();
        Debug.Log("Saved plant " + plantName + ".");
    }

    private void Load()
    {
        // plantName is the lookup key; a name that is not in PlantDatabase keeps the inspector
        // values.
        if (PlantDatabase.PlantExists(plantName))
        {
            ApplyPropertyStruct(PlantDatabase.PropertiesByName[plantName]);
        }
        else
        {
            // A new Guid is made each time Start finds no saved plant of this name, so an unsaved
            // plant gets a different id every run.
            guid = Guid.NewGuid();
        }
    } 

    RecycleableItem ri;
    PlantRoot plantRoot;

    private void MakeRoot()
    {
        // Seed for the new root; Unity's int Range excludes its maximum, so int.MaxValue itself
        // never appears.
        int randSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);


        ri = RecyclingCentre.CreateNew(recyclingCentreRoots, transform.position, transform.rotation, randSeed);
        // CreateNew may return null and the root component may be absent, so both are checked
        // before use.
        if (ri != null)
        {
            plantRoot = ri.GetComponent<PlantRoot>();
            if (plantRoot != null)
            {
                // The root is its own root and spans life 0 to 1. SetLifeInstant(1) shows it fully
                // grown at once, and targets of 1 give full scale and health.
                plantRoot.Init(GetPropertyStruct(), plantRoot, 0f, 1f);
                plantRoot.SetLifeInstant(1f);
                plantRoot.TargetPlantScale = 1f;
                plantRoot.TargetPlantHealth = 1f;
            }
            // Parented under this object, so the sample follows it and sits in its hierarchy.
            ri.MyTransform.parent = transform;
        }

    }

    /// <summary>
    /// Copies a stored property set into the fields. Keep it in step with GetPropertyStruct,
    /// because a field missed in either one does not round-trip. plantName is not copied, since it
    /// is the key the set was found by.
    /// </summary>
    private void ApplyPropertyStruct(PlantProperties prop)
    {
        this.guid = prop.guid;
        this.leafiness = prop.leafiness;
        this.startAngle = prop.startAngle;
        this.wiggliness = prop.wiggliness;
        this.hardiness = prop.hardiness;
        this.startScale = prop.startScale;


        this.cloudColour = prop.cloudColour;
        this.cloudContributionRate = prop.cloudContributionRate;

        this.plantNitro = prop.plantNitro;
        this.blossomNitro = prop.blossomNitro;
        this.plantGenus = prop.plantGenus;
        this.plantSpecies = prop.plantSpecies;

        offshootAngleType = prop.offshootAngleType;
        preferredOrientation = prop.preferredOrientation;
        preferredOrientationScale = prop.preferredOrientationScale;

        angleDeviationOffshootMax = prop.angleDeviationOffshootMax;
        angleDeviationOffshootMin = prop.angleDeviationOffshootMin;
        angleDeviationStemMax = prop.angleDeviationStemMax;
        angleDeviationStemMin = prop.angleDeviationStemMin;
        angleShootTwist = prop.angleShootTwist;
        MaxBudOrder = prop.MaxBudOrder;
        MaxBudDepth = prop.MaxBudDepth;
        MaxBudDepthMinusOrder = prop.MaxBudDepthMinusOrder;
        ChanceOfShoot = prop.ChanceOfShoot;
        Efficiency = prop.Efficiency;      //proportion of useful energy passed to children node (1-this) is lost as heat, furnish subsidiary branches (e.g.flowers), or furnish leaves where applicable

        LifeBeforeOffshootMin = prop.LifeBeforeOffshootMin;
        LifeBeforeOffshootMax = prop.LifeBeforeOffshootMax;

        sizeLeaf = prop.sizeLeaf;
        sizeFlower = prop.sizeFlower;
        sizeStemBase = prop.sizeStemBase;

        twistAmount = prop.twistAmount;
        rhythmMultiplier = prop.rhythmMultiplier;
        stemSubdivisions = prop.stemSubdivisions;

        stemThickness = prop.stemThickness;


        blossomsPerFlower = prop.blossomsPerFlower;
        maxFlowers = prop.maxFlowers;
        minutesToFullSize = prop.minutesToFullSize;
        minutesToBlossom = prop.minutesToBlossom;

        colourLeaf = prop.colourLeaf;

        colourStemThin = prop.colourStemThin;
        colourStemThick = prop.colourStemThick;

        colourFlowerA = prop.colourFlowerA;
        colourFlowerB = prop.colourFlowerB;
        colourFlowerBlossomGlow = prop.colourFlowerBlossomGlow;
        colourFlowerHueRange = prop.colourFlowerHueRange;
        colourLeafHueRange = prop.colourLeafHueRange;

        recyclingCentreRoots = prop.recyclingCentreRoots;
        recyclingCentreStems = prop.recyclingCentreStems;
        recyclingCentreLeaves = prop.recyclingCentreLeaves;
        recyclingCentrePotentialFlowers = prop.recyclingCentrePotentialFlowers;
        recyclingCentreFlowers = prop.recyclingCentreFlowers;

        MaxSlope = prop.MaxSlope;
        MinSlope = prop.MinSlope;
        HybridisationFactor = prop.HybridisationFactor;
        IsLargePlant = prop.IsLargePlant;
        AtmosContributionBase = prop.AtmosContributionBase;

        nutritionCellRange = prop.nutritionCellRange;
        nutritionSoakingRatePerHour = prop.nutritionSoakingRatePerHour;
        nutritionToHealthEfficiency = prop.nutritionToHealthEfficiency;
        BuildRoutineVersion = prop.BuildRoutineVersion;

        OffshootAccumMin = prop.OffshootAccumMin;
        OffshootAccumMax = prop.OffshootAccumMax;
    }

    /// <summary>
    /// Builds a new PlantProperties from every field, including plantName, which
    /// ApplyPropertyStruct does not read back.
    /// </summary>
    private PlantProperties GetPropertyStruct()
    {
        PlantProperties pp = new PlantProperties();
        pp.guid = guid;
        pp.leafiness = leafiness;
        pp.startAngle = startAngle;
        pp.wiggliness = wiggliness;
        pp.hardiness = hardiness;
        pp.plantName = plantName;
        pp.startScale = startScale;

        pp.cloudColour = cloudColour;
        pp.cloudContributionRate = cloudContributionRate;
        pp.plantNitro = plantNitro;
        pp.blossomNitro = blossomNitro;

        pp.plantGenus = plantGenus;
        pp.plantSpecies = plantSpecies;

        pp.offshootAngleType = offshootAngleType;
        pp.preferredOrientation = preferredOrientation;
        pp.preferredOrientationScale = preferredOrientationScale;

        pp.angleDeviationOffshootMax = angleDeviationOffshootMax;
        pp.angleDeviationOffshootMin = angleDeviationOffshootMin;
        pp.angleDeviationStemMax = angleDeviationStemMax;
        pp.angleDeviationStemMin = angleDeviationStemMin;
        pp.angleShootTwist = angleShootTwist;
        pp.MaxBudOrder = MaxBudOrder;
        pp.MaxBudDepth = MaxBudDepth;
        pp.MaxBudDepthMinusOrder = MaxBudDepthMinusOrder;
        pp.ChanceOfShoot = ChanceOfShoot;
        pp.Efficiency = Efficiency;

        pp.LifeBeforeOffshootMin = LifeBeforeOffshootMin;
        pp.LifeBeforeOffshootMax = LifeBeforeOffshootMax;

        pp.sizeLeaf = sizeLeaf;
        pp.sizeFlower = sizeFlower;
        pp.sizeStemBase = sizeStemBase;

        pp.twistAmount = twistAmount;
        pp.rhythmMultiplier = rhythmMultiplier;
        pp.stemSubdivisions = stemSubdivisions;
        pp.stemThickness = stemThickness;
        pp.blossomsPerFlower = blossomsPerFlower;
        pp.maxFlowers = maxFlowers;
        pp.minutesToFullSize = minutesToFullSize;
        pp.minutesToBlossom = minutesToBlossom;

        pp.colourLeaf = colourLeaf;

        pp.colourStemThin = colourStemThin;
        pp.colourStemThick = colourStemThick;

        pp.colourFlowerA = colourFlowerA;
        pp.colourFlowerB = colourFlowerB;
        pp.colourFlowerBlossomGlow = colourFlowerBlossomGlow;
        pp.colourFlowerHueRange = colourFlowerHueRange;
        pp.colourLeafHueRange = colourLeafHueRange;


        pp.recyclingCentreRoots = recyclingCentreRoots;
        pp.recyclingCentreStems = recyclingCentreStems;
        pp.recyclingCentreLeaves = recyclingCentreLeaves;
        pp.recyclingCentrePotentialFlowers = recyclingCentrePotentialFlowers;
        pp.recyclingCentreFlowers = recyclingCentreFlowers;

        pp.MaxSlope = MaxSlope;
        pp.MinSlope = MinSlope;

        pp.HybridisationFactor = HybridisationFactor;

        pp.IsLargePlant = IsLargePlant;

        pp.AtmosContributionBase = AtmosContributionBase;

        pp.nutritionCellRange = nutritionCellRange;

        pp.nutritionSoakingRatePerHour = nutritionSoakingRatePerHour;
        pp.nutritionToHealthEfficiency = nutritionToHealthEfficiency;

        pp.BuildRoutineVersion = BuildRoutineVersion;

        pp.OffshootAccumMin = OffshootAccumMin;
        pp.OffshootAccumMax = OffshootAccumMax;
        return pp;
    }
}

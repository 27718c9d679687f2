/*
 * The root bud of a plant. On Init it builds the stem tree, flattens it into a sorted list, and
 * spawns flowers at the tips of the first stems and leaves at random nodes, all through
 * CreateDetail. Each frame Animate eases health and scale toward their targets and passes the
 * scale as life to itself and to each detail added through AddDetail. While being eaten or
 * upchucked, Animate returns at once and AnimateEating or AnimateUpchuck drive scale, position and
 * rotation instead. StartEat must run before AnimateEating so the home pose is recorded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlantRoot : PlantBudBase
{
    public float Dryness;
    public float SpecialTwist;
    public float CurrentTwist;

    private float currentPlantScaleAnimated;
    private float currentPlantScaleSpeed;
    private float currentPlantHealthSpeed;
    /// <summary>
    /// SetLifeInstant and OnShutDown iterate this list; it is filled only through AddDetail.
    /// </summary>
    protected List<PlantBudDetail> plantBudDetails = new List<PlantBudDetail>();

    public float TargetPlantScale = 1f;
    public float TargetPlantHealth = 1f;
    protected float CurrentPlantHealth = 1f;

    public bool IsBeingEaten;
    public bool IsBeingUpchucked;

    public List<PlantBudFlower> ActiveFlowers { get; private set; }

    public PlantStem MyStem { get; private set; }
    public List<PlantStem> AllStemsFlattened { get; private set; }

    const float EatSpeed = 1.5f;
    const float PukeSpeed = 1.5f;
    public float EatScale;

    public Vector3 EatLocation;
    public Vector3 HomeLocation;
    public float HomeRotation;
    public float EatRotation = 60;

    public void AddDetail(PlantBudDetail detail)
    {
        plantBudDetails.Add(detail);
    }

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd)
    {
        if (myRoot == null)
        {
            Debug.LogError("Root: bad root.");
        }

        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);

        // The stem must exist before it is flattened, and flowers and leaves are placed on the
        // flattened list, so this order is required.
        MyStem = PlantBudStem.InitStem(this);

        FlattenStems();
        ActivateFlowers();
        AddLeaves();

        IsBeingEaten = false;
        IsBeingUpchucked = false;
        // Both current and target scale start at 0, so the plant has zero size until
        // TargetPlantScale is raised.
        currentPlantScaleAnimated = 0f;
        TargetPlantScale = 0f;
    }

    void FlattenStems()
    {
        AllStemsFlattened = FlattenStems(MyStem);
        // ActivateFlowers takes the first entries in this sorted order.
        AllStemsFlattened.Sort(new PlantStemCompareByOrder());
    }

    /// <summary>
    /// Depth-first: each stem is followed by the sub-stems of its nodes, in node order.
    /// </summary>
    List<PlantStem> FlattenStems(PlantStem stem)
    {
        List<PlantStem> list = new List<PlantStem>();
        list.Add(stem);
        for (int i = 0; i < stem.Nodes.Count; i++)
        {
            for (int j = 0; j < stem.Nodes[i].SubStems.Count; j++)
            {
                list.AddRange(FlattenStems(stem.Nodes[i].SubStems[j]));
            }
        }
        return list;
    }

    void ActivateFlowers()
    {
        // For example, maxFlowers 2 with 5 stems and a larger per-plant cap gives 2 flowers, on
        // the first two stems of the sorted list.
        int noOfFlowersToActivate = Mathf.Min(ThePlantProperties.maxFlowers, Mathf.Min(AllStemsFlattened.Count, PlantBudFlower.MAX_FLOWERS_PER_PLANT));
        ActiveFlowers = new List<PlantBudFlower>();

        for (int i = 0; i < noOfFlowersToActivate; i++)
        {
            // The last node is the stem's tip; both stem builders leave every stem with at least
            // one node.
            PlantStemNode node = AllStemsFlattened[i].Nodes[AllStemsFlattened[i].Nodes.Count - 1];
            ActiveFlowers.Add(CreateDetail(ThePlantProperties.recyclingCentreFlowers, node.Position, node.Rotation, UnityEngine.Random.Range(0f, 0.7f), 1f, 0, 0) as PlantBudFlower);
            ActiveFlowers[i].FlowerIndex = i;
        }
    }
    
    void AddLeaves()
    {
        for (int i = 0; i < ThePlantProperties.leafiness; i++)
        {
            // For example, 5 leaves over 3 stems go to stems 0, 1, 2, 0, 1.
            int budIndex = i % AllStemsFlattened.Count;
            // The integer Random.Range excludes its upper bound and the result is clamped to the
            // last index, which favours the tip. For a 9-node stem, picks run 3..17 and 10 of
            // those 15 values clamp to index 8.
            int nodeIndex = Mathf.Min( AllStemsFlattened[budIndex].Nodes.Count - 1, UnityEngine.Random.Range(AllStemsFlattened[budIndex].Nodes.Count / 3, AllStemsFlattened[budIndex].Nodes.Count * 2));
            PlantStemNode node = AllStemsFlattened[budIndex].Nodes[nodeIndex];
            CreateDetail(ThePlantProperties.recyclingCentreLeaves, node.Position, node.Rotation, UnityEngine.Random.Range(0f, 0.7f), 1f, 0, 0);
        }
    }

    public PlantBudBase CreateDetail(string rcName, Vector3 position, Quaternion rotation, float startLife, float endLife, int order, int depth)
    {
        var spawnedItem = RecyclingCentre.CreateNew(rcName, position, rotation, UnityEngine.Random.Range(0, 20000));
        if (spawnedItem != null)
        {
            var spawned = spawnedItem.GetComponent<PlantBudBase>();
            if (spawned != null)
            {
                spawned.Order = order;
                spawned.NodeDepth = depth;
                // The item is parented to the root before its local pose is set, so node positions
                // become offsets from the root.
                spawned.MyTransform.parent = MyTransform;
                spawned.MyTransform.localPosition = position;
                spawned.MyTransform.localRotation = rotation;
                // Init runs last, after order, depth and transform are in place.
                spawned.Init(ThePlantProperties, this, startLife, endLife);

                return spawned;
            }
            else
            {
                Debug.LogError("Spawned a child of a plant bud, but the child is not itself a plant bud.");
            }
        }
        else
        {
            Debug.LogError("Failed to spawn from RC: " + rcName);
        }
        return null;
    }

    public override void SetLifeInstant(float life)
    {
        // Life is clamped to 0..1 before it reaches the base class and the details.
        life = Mathf.Clamp01(life);
        base.SetLifeInstant(life);
        for (int i = 0; i < plantBudDetails.Count; i++)
        {
            plantBudDetails[i].SetLifeInstant(life);
        }
    }

    public override void OnShutDown()
    {
        base.OnShutDown();
        for (int i = 0; i < plantBudDetails.Count; i++)
        {
            // Each detail's recycleable is shut down, then the lists are cleared, so a reused root
            // starts without details.
            plantBudDetails[i].MyRecycleableItem.ShutDownRecycleable();
        }
        plantBudDetails.Clear();
        ActiveFlowers.Clear();
    }

    public override void EndLife(){
	}

    public void StartEat()
    {
        IsBeingEaten = true;
        EatScale = 1f;
        HomeLocation = MyTransform.position;
        HomeRotation = MyTransform.rotation.eulerAngles.z;


        EatRotation = HomeRotation + 60;
    }

    public virtual bool AnimateEating()
    {
        // EatScale falls from 1 to 0 at 1.5 per second, in about 0.67 s, and the Max clamp makes
        // exactly 0 reachable for the return check. Position slerps from home at 1 to EatLocation
        // at 0, and scale eases toward TargetPlantScale times EatScale.
        EatScale = Mathf.Max(EatScale - Time.deltaTime * EatSpeed, 0f);
        currentPlantScaleAnimated = Mathf.SmoothDamp(currentPlantScaleAnimated, TargetPlantScale * EatScale, ref currentPlantScaleSpeed, 0.1f);
        if(float.IsNaN(currentPlantScaleAnimated)){
            Debug.LogWarning("NaN detected. Alert the guards!");
        }
		SetLifeInstant(currentPlantScaleAnimated);
        MyTransform.position = Vector3.Slerp(EatLocation, HomeLocation, EatScale);
        MyTransform.rotation = Quaternion.Euler(0f, 0f, Mathf.LerpAngle(EatRotation, HomeRotation, Mathf.SmoothStep(0f, 1f, EatScale)));
        return EatScale == 0f;
    }

    public virtual bool AnimateUpchuck()
    {
        // The mirror of AnimateEating: EatScale rises back to exactly 1, returning the plant to
        // its home pose and target scale.
        EatScale = Mathf.Min(EatScale + Time.deltaTime * PukeSpeed, 1f);
        currentPlantScaleAnimated = Mathf.SmoothDamp(currentPlantScaleAnimated, TargetPlantScale * EatScale, ref currentPlantScaleSpeed, 0.1f);
		if(float.IsNaN(currentPlantScaleAnimated)){
			Debug.LogWarning("NaN detected. Alert the guards!");
		}
        SetLifeInstant(currentPlantScaleAnimated);
        MyTransform.position = Vector3.Slerp(EatLocation, HomeLocation, EatScale);
        MyTransform.rotation = Quaternion.Euler(0f, 0f, Mathf.LerpAngle(EatRotation, HomeRotation, Mathf.SmoothStep(0f, 1f, EatScale)));
        return EatScale == 1f;
    }

    public virtual void Animate()
    {
        if (IsBeingEaten || IsBeingUpchucked)
        {
            return;
        }

        // With time stopped, SmoothDamp would make no progress, so scale jumps to the target while
        // health stays where it is.
        if (Time.timeScale > 0f)
        {
            CurrentPlantHealth = Mathf.SmoothDamp(CurrentPlantHealth, TargetPlantHealth, ref currentPlantHealthSpeed, 1f);
			if(float.IsNaN(TargetPlantScale)){
                Debug.LogWarning("NaN detected. Alert the guards! (1)");
            }
			if(float.IsNaN(CurrentPlantHealth)){
                Debug.LogWarning("NaN detected. Alert the guards! (2)");
            }
			if(float.IsNaN(currentPlantScaleAnimated)){
                Debug.LogWarning("NaN detected. Alert the guards! (3)");
            }
			if(float.IsNaN(currentPlantScaleSpeed)){
                Debug.LogWarning("NaN detected. Alert the guards! (4)");
            }
            // Scale eases with a 1 s smoothing time and is clamped to 0..1.
            currentPlantScaleAnimated = Mathf.Clamp01(Mathf.SmoothDamp(currentPlantScaleAnimated, TargetPlantScale, ref currentPlantScaleSpeed, 1f));
			if(float.IsNaN(TargetPlantScale)){
				Debug.LogWarning("NaN detected. Alert the guards! (1)");
			}
			if(float.IsNaN(CurrentPlantHealth)){
				Debug.LogWarning("NaN detected. Alert the guards! (2)");
			}
			if(float.IsNaN(currentPlantScaleAnimated)){
				Debug.LogWarning("NaN detected. Alert the guards! (3)");
			}
			if(float.IsNaN(currentPlantScaleSpeed)){
				Debug.LogWarning("NaN detected. Alert the guards! (4)");
			}
        }
        else
        {
            currentPlantScaleAnimated = TargetPlantScale;
        }
		SetLifeInstant(currentPlantScaleAnimated);
	}

    public virtual void RefreshNonAnimated()
    {
        // Health and scale snap to their targets with no easing.
        CurrentPlantHealth = TargetPlantHealth;
        currentPlantScaleAnimated = TargetPlantScale;
		SetLifeInstant(currentPlantScaleAnimated);
    }
}

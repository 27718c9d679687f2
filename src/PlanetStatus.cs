/*
 * Keeps a static list of plant roots and, every frame, measures how fast this body spins about z.
 * From that spin and each root's uprightness it updates the root's dryness, health, target scale
 * and twist. Mean scale and mean uprightness are published in static fields. PlayMaker events
 * report bad or good speed, and completion once mean scale reaches 0.8. An optional atmosphere
 * sprite grows with mean scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetStatus : MonoBehaviour
{
    public static float OverallScale = 0;
    public static float OverallBalance = 0;
    float lastTurn = 0;
    float turnRate = 0;
    Transform myTransform;

    public tk2dSprite atmosSprite;
    public float atmosSmall = 0.5f;
    public float atmosBig = 2;


    /// <summary>
    /// Static, so every instance shares it; AddPlant appends with no duplicate check, and only
    /// ResetMe empties it.
    /// </summary>
    static List<PlantRoot> plantRoots = new List<PlantRoot>();
    public static List<PlantRoot> PlantRoots
    {
        get
        {
            return plantRoots;
        }
    }
    public static void AddPlant(PlantRoot pr) {
        plantRoots.Add(pr);
        pr.Animate();
    }
    void Start()
    {
        myTransform = transform;
    }

    void ResetMe()
    {
        for (int i = 0; i < PlantRoots.Count; i++)
        {
            PlantRoots[i].MyRecycleableItem.ShutDownRecycleable();
        }
        PlantRoots.Clear();

        if (atmosSprite != null)
        {
            atmosSprite.scale = Vector3.one * atmosSmall;
        }
        Debug.Log("Resetting Planet Status");
    }



    void Update()
    {
        if(Time.deltaTime <= 0)
        {
            return;
        }
        float curTurn = myTransform.rotation.eulerAngles.z;
        // Smoothed spin in degrees per second, keeping 80% of the old value. DeltaAngle handles
        // wrap-around, so a move from 350 to 10 counts as +20. At 60 fps, 2 degrees a frame
        // samples 120, which lifts a resting rate to 24.
        turnRate = turnRate * 0.8f + 0.2f * Mathf.DeltaAngle(lastTurn, curTurn) / Time.deltaTime;
        lastTurn = curTurn;

        OverallScale = 0;
        OverallBalance = 0;

        for (int i = 0; i < PlantRoots.Count; i++)
        {
            float dotProd = Vector3.Dot(PlantRoots[i].MyTransform.up, Vector3.up);
            // Upright roots (dot above 0.6) dry by up to 0.04 per second, while tilted ones
            // moisten by up to 0.5; for example, dot -0.2 gives 0.25 per second.
            PlantRoots[i].Dryness = Mathf.Clamp01(PlantRoots[i].Dryness + Mathf.InverseLerp(0.6f, 1f, dotProd) * Time.deltaTime*0.04f - Mathf.InverseLerp(0.6f, -1f, dotProd) * Time.deltaTime*0.5f);
            if (Mathf.Abs(turnRate) > 75)
            {
                PlantRoots[i].Dryness = 1;
            }
            // Health stays 1 up to dryness 0.5, then falls linearly to 0 at dryness 1; dryness
            // 0.75 gives 0.5.
            PlantRoots[i].TargetPlantHealth = Mathf.Clamp(1 - PlantRoots[i].Dryness, 0, 0.5f)*2;
            PlantRoots[i].TargetPlantScale = Mathf.Clamp01(PlantRoots[i].TargetPlantScale + Time.deltaTime * 0.02f* Mathf.Clamp01(dotProd) * Mathf.InverseLerp(0.5f, 1f, PlantRoots[i].TargetPlantHealth)
                                                          - Time.deltaTime * 0.05f * Mathf.InverseLerp(0.5f, 0, PlantRoots[i].TargetPlantHealth));

            PlantRoots[i].SpecialTwist = Mathf.Lerp(1, -1f, Mathf.InverseLerp(-60f, 60f, turnRate));

            PlantRoots[i].Animate();
            OverallScale += PlantRoots[i].TargetPlantScale;
            OverallBalance += dotProd;
        }

        if (Mathf.Abs(turnRate) > 75)
        {
            PlayMakerFSM.BroadcastEvent("Speed Is Bad");
        }
        else
        {
            PlayMakerFSM.BroadcastEvent("Speed Is Good");
        }

        if (PlantRoots.Count != 0)
        {
            OverallScale /= PlantRoots.Count;
            OverallBalance /= PlantRoots.Count;

            if (OverallScale >= 0.8f)
            {
                PlayMakerFSM.BroadcastEvent("Complete MS");
            }
        }

        if(atmosSprite != null)
        {
            atmosSprite.scale = Vector3.one * Mathf.Lerp(atmosSmall, atmosBig, OverallScale);
        }
    }
}

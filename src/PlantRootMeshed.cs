/*
 * A plant root whose stem is drawn by a PlantBranchInstantiator. Life goes to the instantiator and
 * to each detail's SetLifeMineInstant, bypassing PlantRoot's clamped SetLifeInstant. On top of the
 * base animation it sways a twist value between -0.5 and 0.5 and passes twist and health to the
 * instantiator and every detail.
 */
using UnityEngine;

public class PlantRootMeshed : PlantRoot
{
    public PlantBranchInstantiator plantBranchInstantiator;
    bool twistUp;
    float twistT = 0f;
    float twistLimOne = -0.5f;
    float twistLimTwo = 0.5f;

    public override void Init(PlantProperties thePlantProperties, PlantRoot myRoot, float lifeStart, float lifeEnd)
    {
        if (myRoot == null)
        {
            Debug.LogError("Mesh Root: bad root.");
        }

        base.Init(thePlantProperties, myRoot, lifeStart, lifeEnd);

        plantBranchInstantiator.Init(this);
		// A random starting phase, so plants with the same properties sway out of step.
		twistT = UnityEngine.Random.Range (0f, 1f);
        CurrentTwist = twistT;
    }

    public override void SetLifeInstant(float life)
    {
        plantBranchInstantiator.SetLife(life);

        for (int i = 0; i < plantBudDetails.Count; i++)
        {
            plantBudDetails[i].SetLifeMineInstant(life);
        }
    }

    public override void Animate()
    {
        base.Animate();
		// base.Animate returns early while eaten, but the sway still runs. A rhythmMultiplier of 0
		// or less freezes the sway instead of dividing by it.
		if(MyRoot.ThePlantProperties.rhythmMultiplier > 0f){
	        if (twistUp)
	        {
	            twistT += Time.deltaTime / MyRoot.ThePlantProperties.rhythmMultiplier;
	            if (twistT >= 1f)
	            {
	                twistT = 1f;
	                twistUp = false;
	            }
	        }
	        else
	        {
	            twistT -= Time.deltaTime / MyRoot.ThePlantProperties.rhythmMultiplier;
	            if (twistT <= 0f)
	            {
	                twistT = 0f;
	                twistUp = true;
	            }
	        }
        }
        // SpecialTwist blends in by its own absolute value: 0 leaves the sway unchanged and plus
        // or minus 1 replaces it. For example, 0.3 gives 0.7 of the sway plus 0.09.
        CurrentTwist = Mathf.Lerp(Mathf.SmoothStep(twistLimOne, twistLimTwo, twistT), SpecialTwist, Mathf.Abs(SpecialTwist));
        plantBranchInstantiator.Animate(CurrentTwist, CurrentPlantHealth);

        for (int i = 0; i < plantBudDetails.Count; i++)
        {
            plantBudDetails[i].Animate(CurrentTwist, CurrentPlantHealth);
        }
    }

    public override void RefreshNonAnimated()
    {
        base.RefreshNonAnimated();
        // SpecialTwist is ignored here; only the sway position is used.
        CurrentTwist = Mathf.SmoothStep(twistLimOne, twistLimTwo, twistT);
        plantBranchInstantiator.Animate(CurrentTwist, CurrentPlantHealth);

        for (int i = 0; i < plantBudDetails.Count; i++)
        {
            plantBudDetails[i].Animate(CurrentTwist, CurrentPlantHealth);
        }
    }
}

/*
 * Rocks a transform's local z rotation between minTwist and maxTwist. Each Animate call moves a 0
 * to 1 phase by half a unit per second, reversing at either end, and eases it with SmoothStep, so
 * one sweep takes about two seconds.
 */
using UnityEngine;

public class PlantBitTwister : MonoBehaviour
{
    public Transform theTransform;

    float currentTwist;
    public float curTwistT = 1; 
    public float minTwist = -3;
    public float maxTwist = 3;
    float twistRate = 0.5f;
    bool increase = true;

    public void Animate()
    {
        if (increase)
        {
            curTwistT += twistRate * Time.deltaTime;
            if (curTwistT >= 1)
            {
                increase = false;
            }
        }
        else
        {
            curTwistT -= twistRate * Time.deltaTime;
            if (curTwistT <= 0)
            {
                increase = true;
            }
        }
        currentTwist = Mathf.SmoothStep(minTwist, maxTwist, curTwistT);
        theTransform.localRotation = Quaternion.Euler(0, 0, currentTwist);
    }
}

/*
 * On start-up, takes one item from the named centre and places it as a child at a random point
 * between pointA and pointB in this object's local space.
 */
using UnityEngine;

public class SpawnOnLineSegment : StartUpShutDownBehaviour {
    public string recyclingCentreName = "Recycling Centre";

    public Vector3 pointA;
    public Vector3 pointB;

    public override void OnStartUp(RecycleableItem ri, int seed) {
        base.OnStartUp(ri, seed);

        RecycleableItem newItem = RecyclingCentre.CreateNew(recyclingCentreName, Vector3.zero);

        if (newItem != null) {
            newItem.MyTransform.parent = MyTransform;
            newItem.MyTransform.localRotation = Quaternion.identity;
            // A random value of 0.25 between (0,0,0) and (4,0,0) gives (1,0,0).
            newItem.MyTransform.localPosition = Vector3.Lerp(pointA, pointB, Random.value);
        } else {
            Debug.LogWarning("Could not spawn from " + recyclingCentreName);
        }
    }

}

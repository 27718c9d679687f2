/*
 * A Performance that takes one item from the named centre at location on each update and ignores a
 * null result.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SpawnFromRecycleCentre : Performance {
    public string recycleCentreName = "Recycling Centre Name";
    public Vector3 location = new Vector3();

    public override float LumpUpdate(float timePassed) {
        RecyclingCentre.CreateNew(recycleCentreName, location);
        return timePassed;
    }

}

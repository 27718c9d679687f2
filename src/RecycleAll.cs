/*
 * A Performance that shuts down every active item in each named centre, skips names that
 * FindRecyclingCentre cannot resolve, and returns timePassed unchanged.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class RecycleAll : Performance {
    public List<string> recycleCentreNames = new List<string>();

    public override float LumpUpdate(float timePassed) {
        foreach (string name in recycleCentreNames) {
            RecyclingCentre recycleCentre = RecyclingCentre.FindRecyclingCentre(name);
            if (recycleCentre != null) {
                recycleCentre.ForceRecycleAll();
            }
        }

        return timePassed;
    }

}

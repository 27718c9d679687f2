/*
 * A pool that builds several prefabs in weighted proportions. Start inserts each prefab as many
 * times as its weight at random places in a list, and AllocateUnits picks evenly spaced entries
 * from that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiObjRecyclingCentre : RecyclingCentre {
    public List<RecycleableItem> prefabsToBuild = new List<RecycleableItem>();
    public List<int> prefabWeights = new List<int>();

    private List<RecycleableItem> prefabWeightedList;

    public override void Start() {
        prefabWeightedList = new List<RecycleableItem>();

        if (prefabsToBuild.Count == 0) {
            Debug.LogWarning("Multi object recycling centre should have prefabs assigned via list.");
        }

        for (int i = 0; i < prefabsToBuild.Count; i++) {

            if (prefabWeights.Count <= i) {
                Debug.LogWarning("No weight provided for object " + prefabsToBuild[i]);
            } else {
                int amount = prefabWeights[i];

                for (int j = 0; j < amount; j++) {
                    prefabWeightedList.Insert(Random.Range(0, prefabWeightedList.Count + 1), prefabsToBuild[i]);
                }
            }
        }

        // This runs last because the base start-up allocates units, and allocating reads the
        // weighted list.
        base.Start();
    }

    protected override void AllocateUnits(int number) {
        for (int i = 0; i < number; i++) {
            // This spreads the picks across the list, so 4 units from 10 entries take indices 0,
            // 2, 5 and 7.
            int index = (int)((float)i / number * prefabWeightedList.Count);
            AllocateSingleUnit(prefabWeightedList[index]);
        }
    }

}

/*
 * In AscentUpdate, moves this object onto whichever considered transform lies closest to
 * comparisonPoint. With none considered it stays where it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionNearestTo : DependentMonoBehaviour {

    public Transform comparisonPoint;
    public List<Transform> consideredTransforms;

    private Transform myTransform;

    private void Start() {
        base.Start();
        myTransform = transform;
    }

    public override void AscentUpdate() {
        float distance = 0f;
        int indexBeingCompared = -1;
        for (int i = 0; i < consideredTransforms.Count; i++) {
            float magnitude = (consideredTransforms[i].position - comparisonPoint.position).magnitude;

            // The -1 index lets the first entry win without a comparison. The strict comparison
            // keeps the earliest of equally near entries, so distances 3, 2, 2 pick index 1.
            if (indexBeingCompared == -1 || magnitude < distance) {
                distance = magnitude;
                indexBeingCompared = i;
            }
        }

        if (indexBeingCompared != -1) {
            myTransform.position = consideredTransforms[indexBeingCompared].position;
        }
    }

    public override void DescentUpdate() {
    }
}

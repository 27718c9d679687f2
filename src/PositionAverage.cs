/*
 * In AscentUpdate, moves this object to the mean world position of pointCollection. With no points
 * it stays where it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionAverage : DependentMonoBehaviour {
    public List<Transform> pointCollection;

    private Transform myTransform;

    private void Start() {
        base.Start();
        myTransform = transform;
    }

    public override void AscentUpdate() {
        if (pointCollection.Count == 0) {
            return;
        }

        Vector3 newPos = Vector3.zero;

        foreach (Transform point in pointCollection) {
            newPos += point.position;
        }

        // Points at (0,0,0) and (2,4,0) give (1,2,0).
        newPos /= pointCollection.Count;

        myTransform.position = newPos;
    }

    public override void DescentUpdate() {
    }
}

/*
 * In AscentUpdate, turns this object so its forward points from eyePoint toward lookAtPoint, with
 * up as the roll reference.
 */
using UnityEngine;

public class FaceVectorUsing2Positions : DependentMonoBehaviour {

    public Transform eyePoint;
    public Transform lookAtPoint;

    private Transform myTransform;

    public Vector3 up = Vector3.up;

    private void Start() {
        base.Start();
        myTransform = transform;
    }

    public override void AscentUpdate() {
        myTransform.rotation = Quaternion.LookRotation(lookAtPoint.position - eyePoint.position, up);
    }

    public override void DescentUpdate() {
    }
}

/*
 * Turns this object each LateUpdate to face along the camera's line of sight, either spinning only
 * about a parent-space axis or turning freely with world up. It stays idle until OnStartUp has
 * cached MyTransform.
 */
using UnityEngine;

public class Billboard : StartUpShutDownBehaviour {
    public Vector3 localAxis = Vector3.up;
    public bool useAxis = true;

    public override void OnStartUp(RecycleableItem ri, int seed) {
        base.OnStartUp(ri, seed);
        enabled = true;
    }

    private void LateUpdate() {
        if (MyTransform == null) {
            return;
        }

        Camera camera = Camera.main;

        Vector3 relativeGlobalCamPos = MyTransform.position - camera.transform.position;

        if (useAxis) {
            // localAxis is read in the parent's space, so this branch needs a parent, and the spin
            // axis follows the parent's turns.
            Vector3 parentAxis = MyTransform.parent.TransformDirection(localAxis);

            relativeGlobalCamPos -= Vector3.Project(relativeGlobalCamPos, parentAxis);

            float angle = Vector3.Angle(MyTransform.forward, relativeGlobalCamPos);

            Vector3 cross = Vector3.Cross(parentAxis, MyTransform.forward);

            angle *= Mathf.Sign(Vector3.Dot(relativeGlobalCamPos, cross));

            MyTransform.rotation = Quaternion.AngleAxis(angle, parentAxis) * MyTransform.rotation;
        } else {
            MyTransform.LookAt(MyTransform.position + relativeGlobalCamPos, Vector3.up);
        }
    }
}

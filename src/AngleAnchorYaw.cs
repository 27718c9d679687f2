/*
 * Holds this object's yaw toward a world point: SetNewAnchor records the signed angle to the
 * point, then each LateUpdate measures the angle again and adds the change to the local Y
 * rotation, writing local X and Z as zero.
 */
using UnityEngine;

public class AngleAnchorYaw : MonoBehaviour {

    private Transform myTransform;
    private float rotOffsetToTarget;
    private Vector3 targetPos;

    private void Start() {
        if (myTransform == null) {
            myTransform = transform;
        }
    }

    public void SetNewAnchor(Vector3 worldPos) {
        if (myTransform == null) {
            myTransform = transform;
        }
        rotOffsetToTarget = angleTo(worldPos);
        targetPos = worldPos;
    }

    private void LateUpdate() {
        float angle = angleTo(targetPos);
        myTransform.localRotation = Quaternion.Euler(0, angle - rotOffsetToTarget + myTransform.localEulerAngles.y, 0);
    }

    private float angleTo(Vector3 worldPos) {
        // The vector runs from the target to this object, and removing its part along the up axis
        // leaves only the right-forward plane, where yaw is measured.
        Vector3 relativeWorldPos = myTransform.position - worldPos;
        Vector3 relativeWorldPosProjectedOnUp = Vector3.Project(relativeWorldPos, myTransform.up);
        relativeWorldPos -= relativeWorldPosProjectedOnUp;

        float result = Vector3.Angle(relativeWorldPos, myTransform.forward);

        // Positive when the point lies to the left: a point straight left gives 90, and one
        // straight right gives -90.
        return Vector3.Dot(relativeWorldPos, myTransform.right) > 0 ? result : -result;
    }
}

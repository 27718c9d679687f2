/*
 * Holds this object's pitch toward a world point: SetNewAnchor records the signed angle to the
 * point, then each LateUpdate measures the angle again and adds the change to the local X
 * rotation, writing local Y and Z as zero.
 */
using UnityEngine;

public class AngleAnchorPitch : MonoBehaviour {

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
        myTransform.localRotation = Quaternion.Euler(angle - rotOffsetToTarget + myTransform.localEulerAngles.x, 0, 0);
    }

    private float angleTo(Vector3 worldPos) {
        // The vector runs from the target to this object, and removing its part along the right
        // axis leaves only the up-forward plane, where pitch is measured.
        Vector3 relativeWorldPos = myTransform.position - worldPos;
        Vector3 relativeWorldPosProjectedOnRight = Vector3.Project(relativeWorldPos, myTransform.right);
        relativeWorldPos -= relativeWorldPosProjectedOnRight;

        float result = Vector3.Angle(relativeWorldPos, myTransform.forward);

        // Positive when the point lies above: a point straight overhead gives 90, and one straight
        // below gives -90.
        return Vector3.Dot(relativeWorldPos, -myTransform.up) > 0 ? result : -result;
    }
}

/*
 * After every Update, snaps this object's world rotation to that of transformToStickWith, with no
 * easing.
 */
using UnityEngine;

public class TweenMatchOrientation : MonoBehaviour {
    public Transform transformToStickWith;

    public float rotationUpdateTime = 1f;

    private void LateUpdate() {
        transform.rotation = transformToStickWith.rotation;
    }
}

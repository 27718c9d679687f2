/*
 * Each LateUpdate, has iTween ease this object toward transformToStickWith's position over
 * moveUpdateTime seconds.
 */
using UnityEngine;

public class TweenMatchPosition : MonoBehaviour {
    public Transform transformToStickWith;

    public float moveUpdateTime = 1f;

    private void LateUpdate() {
        iTween.MoveUpdate(gameObject, iTween.Hash("position", transformToStickWith.transform.position, "time", moveUpdateTime));
    }
}

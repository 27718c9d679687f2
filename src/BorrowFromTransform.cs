/*
 * In AscentUpdate, copies the chosen axes of position, rotation and scale from sourceTransform
 * onto this object and leaves the other axes at their current values. useLocalToLocal chooses
 * between copying local values and copying world position and rotation. DescentUpdate does
 * nothing.
 */
using UnityEngine;

public class BorrowFromTransform : DependentMonoBehaviour {

    public Transform sourceTransform;

    public bool borrowXPosition;
    public bool borrowYPosition;
    public bool borrowZPosition;
    public bool borrowXRotation;
    public bool borrowYRotation;
    public bool borrowZRotation;
    public bool borrowXScale;
    public bool borrowYScale;
    public bool borrowZScale;

    public bool useLocalToLocal;

    private Transform myTransform;

    private void Start() {
        base.Start();
        myTransform = transform;
    }

    public override void AscentUpdate() {

        if (useLocalToLocal) {
            myTransform.localPosition = new Vector3(borrowXPosition ? sourceTransform.localPosition.x : myTransform.localPosition.x, borrowYPosition ? sourceTransform.localPosition.y : myTransform.localPosition.y, borrowZPosition ? sourceTransform.localPosition.z : myTransform.localPosition.z);

            // Rotation is copied as Euler components, so a partial borrow mixes two Euler
            // decompositions. Unity reports these in 0 to 360 and may re-express a rotation, and
            // the unborrowed angles are read back and rewritten on every call.
            myTransform.localEulerAngles = new Vector3(borrowXRotation ? sourceTransform.localEulerAngles.x : myTransform.localEulerAngles.x, borrowYRotation ? sourceTransform.localEulerAngles.y : myTransform.localEulerAngles.y, borrowZRotation ? sourceTransform.localEulerAngles.z : myTransform.localEulerAngles.z);

            myTransform.localScale = new Vector3(borrowXScale ? sourceTransform.localScale.x : myTransform.localScale.x, borrowYScale ? sourceTransform.localScale.y : myTransform.localScale.y, borrowZScale ? sourceTransform.localScale.z : myTransform.localScale.z);
        } else {

            myTransform.position = new Vector3(borrowXPosition ? sourceTransform.position.x : myTransform.position.x, borrowYPosition ? sourceTransform.position.y : myTransform.position.y, borrowZPosition ? sourceTransform.position.z : myTransform.position.z);

            myTransform.eulerAngles = new Vector3(borrowXRotation ? sourceTransform.eulerAngles.x : myTransform.eulerAngles.x, borrowYRotation ? sourceTransform.eulerAngles.y : myTransform.eulerAngles.y, borrowZRotation ? sourceTransform.eulerAngles.z : myTransform.eulerAngles.z);

            // Unity cannot set world scale directly, so this branch also copies localScale. The
            // result matches the source's world scale only when both objects' parents carry the
            // same scale.
            myTransform.localScale = new Vector3(borrowXScale ? sourceTransform.localScale.x : myTransform.localScale.x, borrowYScale ? sourceTransform.localScale.y : myTransform.localScale.y, borrowZScale ? sourceTransform.localScale.z : myTransform.localScale.z);
        }

    }

    public override void DescentUpdate() {

    }
}

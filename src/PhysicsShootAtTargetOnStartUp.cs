/*
 * On each start-up, if there is a Rigidbody, sets its velocity to point from the spawn position
 * toward targetLocation at the given speed.
 */
using UnityEngine;

public class PhysicsShootAtTargetOnStartUp : StartUpShutDownBehaviour {
    public Vector3 targetLocation = new Vector3(80f, 25, 0f);
    public float speed = 100f;

    public override void OnStartUp(RecycleableItem ri, int seed) {
        base.OnStartUp(ri, seed);

        Vector3 trajectory = targetLocation - MyTransform.position;
        trajectory.Normalize();
        trajectory *= speed;

        if (rigidbody) {
            rigidbody.velocity = trajectory;
        }
    }
}

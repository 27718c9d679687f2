/*
 * A recycleable item with a Rigidbody, cached when the centre first prepares it and put to sleep
 * after each shut-down. RigidBody lets spawners such as TimedShot set its velocity.
 */
using UnityEngine;

public class PhysxRecycleableObject : RecycleableItem {

    private Rigidbody _rigidBody;

    public Rigidbody RigidBody {
        get { return _rigidBody; }
    }

    public override void InitialPrepRecycleable(RecyclingCentre homeCentre) {
        base.InitialPrepRecycleable(homeCentre);
        _rigidBody = GetComponent<Rigidbody>();
    }

    public override void StartUpRecycleable(Vector3 position, Quaternion rotation, int seed) {
        // Clears velocity carried over from the item's previous use, before the start-up hooks set theirs.
        _rigidBody.velocity = Vector3.zero;
        _rigidBody.angularVelocity = Vector3.zero;
        base.StartUpRecycleable(position, rotation, seed);
    }

    public override void ShutDownRecycleable() {
        base.ShutDownRecycleable();
        // This runs after the base shut-down, which has already deactivated the object.
        _rigidBody.Sleep();
    }
}

/*
 * After a random delay, spawns one item from the named centre at each starting transform and gives
 * physics items a rotated velocity with random spread, once or repeatedly.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimedShot : StartUpShutDownBehaviour {

    public string recyclingCentreName = "Recycling Centre";
    public List<Transform> StartingTransform = new List<Transform>();
    public float Delay = 1f;
    public Vector2 SpeedVariation = new Vector2(0f, 0f);
    public Vector2 InitialVelocity = new Vector2();
    public float DelayVariation = 0;
    public bool Repeat = false;
    private float _delayCounter;
    public int seed = 0;
    public bool makeChild = false;

    public void Init() {
        // A Delay of 1 with a DelayVariation of 0.4 gives a delay between 0.8 and 1.2 seconds.
        _delayCounter = Delay + Random.value * DelayVariation - DelayVariation / 2f;
    }

    public override void OnStartUp(RecycleableItem ri, int seed) {
        base.OnStartUp(ri, seed);
        Init();
        // Calling with zero lets a delay of zero or less fire during start-up itself.
        UpdateByTime(0);
    }

    private void UpdateByTime(float timePassed) {
        _delayCounter -= timePassed;

        if (_delayCounter <= 0) {
            for (int i = 0; i < StartingTransform.Count; i++) {
                // This uses the public seed field, not the start-up seed, which is in scope only
                // inside OnStartUp.
                RecycleableItem newItem = RecyclingCentre.CreateNew(recyclingCentreName, StartingTransform[i].position, Quaternion.identity, seed);

                if (makeChild && newItem != null) {
                    newItem.transform.parent = StartingTransform[i];
                }

                if (newItem is PhysxRecycleableObject) {
                    Vector3 velocity = StartingTransform[i].rotation * (Vector3)InitialVelocity;

                    // Adds up to half of SpeedVariation either way on world X and Y after the
                    // rotation. Z is never varied.
                    velocity += new Vector3(SpeedVariation.x * Random.value - SpeedVariation.x / 2f, SpeedVariation.y * Random.value - SpeedVariation.y / 2f, 0f);
                    Rigidbody rigidbody = ((PhysxRecycleableObject)newItem).RigidBody;
                    rigidbody.velocity = velocity;
                }

            }

            if (Repeat) {
                Init();
            } else {
                // A negative value marks a finished one-shot, which Update then skips.
                _delayCounter = -1.0f;
            }
        }
    }

    private void Update() {
        if (_delayCounter < 0)
            return;

        UpdateByTime(Time.deltaTime);
    }
}

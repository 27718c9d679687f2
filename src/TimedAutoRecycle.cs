/*
 * Shuts down the owning item lifeTime seconds after each start-up. The shut-down deactivates the
 * object, which stops Update until the next start-up.
 */
using UnityEngine;

public class TimedAutoRecycle : StartUpShutDownBehaviour {
    public float lifeTime = 10f;
    private float _timeLeft;

    public override void OnStartUp(RecycleableItem ri, int seed) {
        base.OnStartUp(ri, seed);

        _timeLeft = lifeTime;
    }

    private void Update() {
        _timeLeft -= Time.deltaTime;

        if (_timeLeft <= 0.0f) {
            _timeLeft = lifeTime;
            MyRecycleableItem.ShutDownRecycleable();
        }
    }

}

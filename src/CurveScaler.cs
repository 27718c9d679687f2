/*
 * Scales a transform uniformly along a curve over totalTime seconds and restarts at the curve's
 * start on each start-up.
 */
using UnityEngine;

public class CurveScaler : StartUpShutDownBehaviour {

    public Transform whichTransform;
    public float totalTime = 10f;
    public AnimationCurve curve;

    private float timer;

    public override void OnStartUp(RecycleableItem ri, int seed) {
        base.OnStartUp(ri, seed);
        timer = 0.0f;

        if (whichTransform == null) {
            whichTransform = MyTransform;
        }
    }

    private void Update() {
        timer += Time.deltaTime;

        // With totalTime 10, the curve is read at 0.5 after 5 s and stays at its value for 1 after
        // 10 s.
        float unitTime = Mathf.Clamp01(timer / totalTime);
        float scale = curve.Evaluate(unitTime);

        whichTransform.localScale = Vector3.one * scale;
    }

}

/*
 * Shuts down the owning item once it leaves a region of Camera.main's viewport that reaches past
 * the visible 0 to 1 square, by default by 0.2 on the left, right and bottom and up to 2 at the
 * top.
 */
using UnityEngine;

public class OffScreenAutoRecycle : StartUpShutDownBehaviour {
    public float BelowLimit = -0.2f;
    public float RightLimit = 1.2f;
    public float LeftLimit = -0.2f;
    public float AboveLimit = 2f;

    public float _belowLimitWorld;
    public float _rightLimitWorld;
    public float _leftLimitWorld;
    public float _aboveLimitWorld;

    public override void OnStartUp(RecycleableItem ri, int seed) {
        base.OnStartUp(ri, seed);

        // A depth of minus the camera's z puts these corners on the z = 0 plane for a camera
        // facing along +z. Update itself tests viewport coordinates.
        var leftBelow = Camera.main.ViewportToWorldPoint(new Vector3(LeftLimit, BelowLimit, -Camera.main.transform.position.z));
        var aboveRight = Camera.main.ViewportToWorldPoint(new Vector3(RightLimit, AboveLimit, -Camera.main.transform.position.z));

        _belowLimitWorld = leftBelow.y;
        _aboveLimitWorld = aboveRight.y;
        _rightLimitWorld = aboveRight.x;
        _leftLimitWorld = leftBelow.x;
    }

    private void Update() {
        Vector2 screenPos = Camera.main.WorldToViewportPoint(MyTransform.position);

        if (screenPos.x < LeftLimit || screenPos.x > RightLimit || screenPos.y > AboveLimit || screenPos.y < BelowLimit) {
            MyRecycleableItem.ShutDownRecycleable();
        }
    }
}

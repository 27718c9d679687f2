/*
 * Pooled effect that places a sprite animation at a random direction and distance from the parent,
 * plays it, hides it when it ends, then waits a random time before shooting again.
 */
using UnityEngine;

public class ShootingStar : StartUpShutDownBehaviour {
	
	public float minPos;
	public float maxPos;
	private bool isShooting = false;
	public tk2dSpriteAnimator sprite;
	private float waitTimer = 0.0f;
	public float waitTimeMin = 1.0f;
	public float waitTimeMax = 10.0f;
	
		
	public override void OnStartUp(RecycleableItem ri, int seed) {
		base.OnStartUp(ri, seed);
		BeginShoot();
	}
	
	private void BeginShoot() {
		Vector3 vectorFromSun = Random.insideUnitCircle.normalized;
		float rot = Vector3.Angle(Vector3.up, vectorFromSun);
		// Angle is unsigned (0 to 180), so the sign of x picks the side: a leftward direction
		// gives a positive z rotation, turning the sprite's up toward that direction.
		rot *= -Mathf.Sign(vectorFromSun.x);
		
		MyTransform.localPosition = vectorFromSun*Random.Range(minPos, maxPos);
		MyTransform.localRotation = Quaternion.Euler(0.0f,0.0f,rot);
		
		// Enable shooty star sprite
		sprite.renderer.enabled = true;
		sprite.Play();
		isShooting = true;
		// The countdown only starts once the animation has finished, so the gap between shots is
		// the animation length plus this wait.
		waitTimer = Random.Range(waitTimeMin, waitTimeMax);
	}
	
	void Update () {
		if (MyTransform == null) {
			return;
		}		
		
		if (isShooting) {
			if (!sprite.Playing) {
				// No longer shooting. :(
				sprite.renderer.enabled = false;
				isShooting = false;
			}
		} else {
			if (waitTimer > 0.0f) {
				waitTimer -= Time.deltaTime;
			} else {
				BeginShoot();
			}
		}
	}
}

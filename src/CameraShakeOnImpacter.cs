using UnityEngine;

/// <summary>
/// Shake the camera (or whatever) when the object collides with something
/// </summary>
public class CameraShakeOnImpacter : MonoBehaviour {
	/// <summary>
	/// The gameobject to shake. This never actually physically moves it, it's usually 
	/// intended to be a child of a camera.
	/// </summary>
	public GameObject cameraShakeObject;
	
	/// <summary>
	/// The minimum relative velocity for this component to respond.
	/// </summary>
	public float forceThreshold = 10f;
	
	/// <summary>
	/// How much to diminish the meaning of the relative velocity when determining the shake amount.
	/// </summary>
	public float amountDivisor = 100f;
	
	/// <summary>
	/// How much to diminish the meaning of the relative velocity when determining the duration of the
	/// shake.	
	/// </summary>
	public float timeDivisor = 60f;
	
	/// <summary>
	/// If true, after the shake, the camera shake object will be brought back to zero in super quick order.
	/// </summary>
	public bool forceReturnToZero = true;
	
	void OnCollisionEnter(Collision c) {
		// The comparison is strict, so an impact at exactly forceThreshold does nothing.
		if (c.relativeVelocity.magnitude > forceThreshold) {
			// Stopping first keeps a new shake from stacking on a running shake or return move.
			iTween.Stop(cameraShakeObject);
			// Example: speed 30 with divisors 100 and 60 gives 0.3 on each axis for 0.5 seconds. A
			// zero divisor would make both infinite.
			Vector3 v3Amt = Vector3.one * c.relativeVelocity.magnitude / amountDivisor;
			float fTime = c.relativeVelocity.magnitude / timeDivisor;
			iTween.ShakePosition(cameraShakeObject, iTween.Hash("amount", v3Amt, "islocal", true, "time", fTime));
			if (forceReturnToZero) {
				// Delayed by fTime so the 0.1 second snap back starts when the shake ends.
				iTween.MoveTo(cameraShakeObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", .1f, "delay", fTime));
			}
		}
	}
}

/*
 * Each physics step pulls bodySuckedIntoHole toward targetPosition, but only within the plane
 * perpendicular to planeNormal. targetPosition is local to this object when localToUs is set,
 * otherwise world. Proportional sets the in-plane velocity to displacement/strength, capped at
 * maxVelocity. Constant adds a force of size strength while the speed toward the target stays
 * below maxVelocity. Lerp uses SmoothDamp with smooth time 1/strength.
 */
using UnityEngine;

public class PlanerBlackHole : MonoBehaviour {
	public Rigidbody bodySuckedIntoHole;
	public Vector3 targetPosition = new Vector3(0, 0, 0);
	private Vector3 _startingPosition;
	protected Transform myTransform;
	protected Transform rbTransform;
	public bool debugSpew = false;

	public bool localToUs = true;
	public Vector3 planeNormal = Vector3.up;

	// How powerful the black hole's pull is.
	public float strength = 1;
	public BlackHoleType blackHoleType = BlackHoleType.Proportional;
	public float maxVelocity = 10;

	void Start () {
		if (bodySuckedIntoHole == null) {
			// Defaults to the rigidbody on this object.
			bodySuckedIntoHole = GetComponent<Rigidbody>();
		}
		myTransform = transform;
		rbTransform = bodySuckedIntoHole.transform;
	}



	void FixedUpdate () {
		Vector3 displacement = Vector3.zero;
		if (localToUs) {
			displacement = myTransform.TransformPoint(targetPosition) - rbTransform.position;
		} else {
			displacement = targetPosition - rbTransform.position;
		}

		if (debugSpew) {
			Debug.Log (this.gameObject.name + ", current displacement: " + displacement);
		}
		
		// Exclude removes the normal component: (3,4,0) with normal up becomes (3,0,0).
		displacement = Vector3.Exclude(planeNormal, displacement);
		Vector3 currentVelocity = Vector3.Exclude(planeNormal, bodySuckedIntoHole.velocity);
		Vector3 applicationForce = displacement;
		if (blackHoleType == BlackHoleType.Proportional) {
			// Strength divides here, so a larger strength means a slower approach: displacement 4
			// with strength 2 gives 2 units/s; displacement 40 gives 20, capped to 10.
			Vector3 modifiedDisplacement = displacement / strength;
			if (modifiedDisplacement.magnitude > maxVelocity) {
				modifiedDisplacement = modifiedDisplacement.normalized * maxVelocity;
			}
			// The velocity change replaces the in-plane velocity outright and leaves motion along
			// the normal untouched.
			applicationForce = modifiedDisplacement - currentVelocity;
			bodySuckedIntoHole.AddForce(applicationForce, ForceMode.VelocityChange);
		} else if (blackHoleType == BlackHoleType.Constant) {
			applicationForce = applicationForce.normalized * strength;
			// The speed towards the target; force is added only below maxVelocity.
			float speedTowardsTargetPosition = 
				(bodySuckedIntoHole.velocity.magnitude == 0) ? 
					0 : 
					Vector3.Dot(bodySuckedIntoHole.velocity, applicationForce.normalized);
			// The dot product is negative when moving away, so force is still added then.
			if (speedTowardsTargetPosition < maxVelocity) {
				bodySuckedIntoHole.AddForce(applicationForce);
			}
		} else if (blackHoleType == BlackHoleType.Lerp) {

			// Passing fixedDeltaTime makes SmoothDamp advance by the physics step rather than the
			// frame time.
			Vector3.SmoothDamp(rbTransform.position, 
			                   (rbTransform.position + displacement),
			                   ref currentVelocity, 
								(1.0f / strength),
			                   maxVelocity,
			                   Time.fixedDeltaTime);
			applicationForce = currentVelocity - Vector3.Exclude(planeNormal, bodySuckedIntoHole.velocity);
			bodySuckedIntoHole.AddForce(applicationForce, ForceMode.VelocityChange);
		} else {
			throw new System.NotImplementedException("That black hole type hasn't been implemented yet. Silly Quinn.");
		}
	}
}

/*
 * Holds a rigidbody kinematic from Start until a collision's relative velocity exceeds
 * requiredForceMagnitude. With useOnlyOneAxisOfForce, only the part along axisOfForce counts.
 * Unfreeze restores physics and disables the component, which FrozenGroup watches for.
 */
using UnityEngine;

[AddComponentMenu("Agni - Physics/Frozen until Impact")]
public class FreezeUntilForceApplied : MonoBehaviour {
	public Rigidbody rigidBody;
	public bool useOnlyOneAxisOfForce = true;
	public Vector3 axisOfForce = Vector3.down;
	/// <summary>
	/// Compared with a relative speed, not a force.
	/// </summary>
	public float requiredForceMagnitude = 24.0f;

	public virtual void Start() {
		rigidBody.isKinematic = true;
	}

	void OnCollisionEnter(Collision c) {
		DealWithCollision(c);
	}

	void OnCollisionStay(Collision c) {
		DealWithCollision(c);
	}

	public virtual void DealWithCollision(Collision c) {
		Vector3 interestingVelocity = Vector3.zero;

		if (useOnlyOneAxisOfForce) {
			// The magnitude drops the sign: relative velocity (5,−30,0) with axis down gives 30,
			// which exceeds 24.
			interestingVelocity = Vector3.Project(c.relativeVelocity, axisOfForce);
		} else {
			interestingVelocity = c.relativeVelocity;	
		}
		if (interestingVelocity.magnitude > requiredForceMagnitude) {
			Unfreeze();
		}
	}

	public virtual void Unfreeze() {
		rigidBody.isKinematic = false;
		this.enabled = false;
	}
}

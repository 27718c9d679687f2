/*
 * Applies the inherited constant force until a collision begins or persists, then disables itself
 * so FixedUpdate stops adding force.
 */
using UnityEngine;

[AddComponentMenu("Agni - Physics/Constant Force until Impact")]
public class ConstantForceDisabledOnImpact : ConstantlyAppliedForce {
	void OnCollisionEnter(Collision c) {
		this.enabled = false;
	}

	void OnCollisionStay(Collision c) {
		this.enabled = false;
	}
}

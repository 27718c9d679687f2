/*
 * Ties several FreezeUntilForceApplied members together. Each frame, once any member is destroyed
 * or disabled, all remaining members are unfrozen and optionally pushed outward by an impulse. The
 * group then disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Agni - Physics/Frozen until Impact - Group")]
public class FrozenGroup : MonoBehaviour {
	private bool _unfrozen = false;
	public List<FreezeUntilForceApplied> frozenGroupMembers = new List<FreezeUntilForceApplied>();
	public bool addRadialImpulseOnUnfreeze = true;
	public Vector3 imuplseOrigin = new Vector3(0, 1, 0);
	public float impulseMagnitude = 5;

	void Update() {
		if (!_unfrozen) {
			// The !_unfrozen check ends the scan after UnfreezeAll has run.
			for (int i = 0; i < frozenGroupMembers.Count && !_unfrozen; i++) {
				if (frozenGroupMembers[i] == null || !frozenGroupMembers[i].enabled) {
					UnfreezeAll();
				}
			}
		}
	}

	public virtual void UnfreezeAll() {
		for (int i = 0; i < frozenGroupMembers.Count; i++) {
			if (frozenGroupMembers[i] != null) {
				frozenGroupMembers[i].Unfreeze();
				if (addRadialImpulseOnUnfreeze) {
					// The origin is imuplseOrigin added, unrotated, to this object's position. A
					// member at (2,1,0) with the group at zero gets direction (1,0,0), times
					// impulseMagnitude.
					Vector3 directionOut = (frozenGroupMembers[i].transform.position - (imuplseOrigin + this.transform.position));
					directionOut.Normalize();
					Vector3 impulse = directionOut * impulseMagnitude;
					// A member sitting exactly on the origin normalizes to zero and gets no
					// impulse.
					if (impulse.magnitude > 0) {
						frozenGroupMembers[i].rigidBody.AddForce(impulse, ForceMode.Impulse);
					}
				}
			}
		}

		_unfrozen = true;
		this.enabled = false;
	}
}

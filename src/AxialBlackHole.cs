/*
 * Each physics step takes the offset from this object's position to a focus point, keeps only its
 * part along axis, and pushes bodySuckedIntoHole with the result. The focus is either this
 * object's own starting position or targetPosition. Proportional mode applies the offset times
 * strength as a force. Lerp mode lets SmoothDamp pick a velocity and applies the difference as a
 * velocity change. With attemptToStopAtFocus, a predicted overshoot is replaced by a velocity
 * change that reaches the focus in one step.
 */
using UnityEngine;
using System;

[AddComponentMenu("Agni - Physics/Axial Black Hole")]
public class AxialBlackHole : MonoBehaviour {
	// This is the rigid body that will get sucked into the black hole.
	public Rigidbody bodySuckedIntoHole;

	public Transform targetPosition;

	/// <summary>
	/// Captured once in Start, so with useStartingPosition the focus stays where this object first
	/// stood even after it moves.
	/// </summary>
	private Vector3 _startingPosition;
	public bool useStartingPosition = true;
	public Vector3 axis = Vector3.up;

	// How powerful the black hole's pull is.
	public float strength = 1f;
	public BlackHoleType blackHoleType = BlackHoleType.Proportional;
	public bool attemptToStopAtFocus = true;

	void Start () {
		_startingPosition = transform.position;
	}

	void FixedUpdate () {
		Vector3 displacement = Vector3.zero;
		if (useStartingPosition) {
			displacement = _startingPosition - transform.position;
		} else {
			displacement = targetPosition.position - transform.position;
		}
		
		// Only the component along axis remains; for example, offset (3,4,0) with axis up becomes
		// (0,4,0).
		displacement = Vector3.Project(displacement, axis);

		Vector3 applicationForce = displacement;
		ForceMode forceMode = ForceMode.Force;
		if (blackHoleType == BlackHoleType.Proportional) {
			applicationForce *= strength;
		} else if (blackHoleType == BlackHoleType.Lerp) {
			// Lerp mode reads this object's own rigidbody, projected onto the axis, as the
			// starting velocity for SmoothDamp.
			Vector3 currentVelocity = Vector3.Project(this.rigidbody.velocity, axis);
			// The returned position is discarded and only the updated velocity is used. The smooth
			// time is 1/strength, so strength 2 gives 0.5 seconds.
			Vector3.SmoothDamp(this.rigidbody.position, 
			                   (this.rigidbody.position + displacement),
			                   ref currentVelocity, 
			                   (1.0f / strength));
			applicationForce = currentVelocity - Vector3.Project(this.rigidbody.velocity, axis);
			forceMode = ForceMode.VelocityChange;
		} else {
			throw new System.NotImplementedException("That black whole type hasn't been implemented yet. Silly Quinn.");
		}


		if (attemptToStopAtFocus) {
			// Predicts the velocity after one step by adding applicationForce/mass times the step
			// length to the current velocity.
			Vector3 deltaVelocity = applicationForce / rigidbody.mass * Time.fixedDeltaTime + rigidbody.velocity;
			Vector3 nextPosition = rigidbody.position + deltaVelocity * Time.fixedDeltaTime;
			Vector3 focus = rigidbody.position + displacement;

			// A positive dot product means the predicted motion carries the body past the focus.
			if (Vector3.Dot (deltaVelocity, nextPosition - focus) > 0) {
				// we're going to fly right on by without, so let's just slow down.
				Vector3 targetVelocity = displacement / Time.fixedDeltaTime;
				
				// A target velocity of displacement/fixedDeltaTime covers the gap in exactly one
				// step: 0.2 units with a 0.02 step gives 10 units/s. The full current velocity,
				// off-axis parts included, is subtracted.
				applicationForce = targetVelocity - rigidbody.velocity;
				forceMode = ForceMode.VelocityChange;
			}
		}

		bodySuckedIntoHole.AddForce(applicationForce, forceMode);
	}
}

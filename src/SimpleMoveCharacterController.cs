/*
 * Walks the CharacterController of the actor in role RoleToMove toward TargetMovePoint. Each
 * update asks SmoothDamp for the next position and moves by that offset through Move, so
 * collisions can shorten the move. Velocity is measured from what was actually achieved. It
 * returns 0 once both distance and measured speed are within tolerance, otherwise −1.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Performances/Simple Move Character Controller")]
public class SimpleMoveCharacterController : Performance {
	public Transform TargetMovePoint;
	private CharacterController _characterController = null;
	private Vector3 _currentVelocity = new Vector3();
	public float MoveTimeTarget = 1.0f;
	public float SpeedCap = 5.0f;
	public string RoleToMove = "me";
	public float ArrivalPositionTolerance = 0.001f;
	public float ArrivalVelocityTolerance = 0.001f;

	public override void Init(Dictionary<string, Entity> actors) {
		base.Init(actors);
		// The dictionary indexer throws if no actor has role RoleToMove; Init must run before
		// LumpUpdate.
		_characterController = Actors[RoleToMove].gameObject.GetComponent<CharacterController>();
		// Resetting the damping velocity makes each run start from rest.
		_currentVelocity = Vector3.zero;
	}

	public override float LumpUpdate(float timePassed) {
		Vector3 newPosition = Vector3.SmoothDamp(_characterController.transform.position, 
		                                   TargetMovePoint.position, 
		                                   ref _currentVelocity,
		                                   MoveTimeTarget,
		                                   SpeedCap);
		Vector3 oldPosition = _characterController.transform.position;
		_characterController.Move(newPosition - oldPosition);
		// Measured from the actual displacement, so a blocked move reads as slow.
		Vector3 newVelocity = (_characterController.transform.position - oldPosition) / timePassed;

		if ((_characterController.transform.position - TargetMovePoint.position).magnitude <= ArrivalPositionTolerance &&
		    newVelocity.magnitude <= ArrivalVelocityTolerance) {
			// Returns 0 rather than leftover time, so no time is passed on.
			return 0f;
		}

		return -1f;
	}
}

/*
 * State machine for a fired projectile. Fire applies an impulse and sets Fired. Update then moves
 * to FlightUp or FlightDown by vertical velocity. A collision with mostly upward contact normals
 * sets Landing, which becomes AtRest once speed drops below atRestThreshold. In flight with
 * targetOn, it weakens customGravity toward minGravity and enables planerBlackHole to steer
 * horizontally to targetLoc.
 */
using UnityEngine;

public class TargettableRigidBomb : MonoBehaviour {
	public TargettableRigidBombState state = TargettableRigidBombState.AtRest;
	protected Rigidbody myRigidbody;
	public ConstantlyAppliedForce customGravity;
	public PlanerBlackHole planerBlackHole;
	public Vector3 normalGravity = new Vector3(0, -3, 0);
	public Vector3 landedGravity = new Vector3(0, -10, 0);
	public Vector3 minGravity = new Vector3(0, -1.5f, 0);
	public float atRestThreshold = 0.5f;
	public float heightOffGround;
	public float targetHeightOffGround;
	public Terrain terrain;
	public Vector3 targetLoc;
	public float gravReductionSensitivity = 3.0f;
	
	public Transform myTransform;
	public bool targetOn;
	public float gravReductionFactor;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		myRigidbody = rigidbody;
		if (myRigidbody == null) {
			throw new System.Exception("A targettable rigid bomb must be attached to an object with a rigidbody component.");
		}
		// customGravity must be assigned, since Start writes its force.
		customGravity.force = normalGravity;
	}
	
	// Update is called once per frame
	void Update () {
		if (terrain) {
			heightOffGround = terrain.SampleHeight(myTransform.position);
			if (targetOn) {
				targetHeightOffGround = terrain.SampleHeight(targetLoc);
			}
		}
		if (state == TargettableRigidBombState.FlightUp || state == TargettableRigidBombState.FlightDown) {
			if (targetOn) {
				Vector3 offsetToTarget = targetLoc - myTransform.position;
				// Positive means the bomb is above the target.
				float distanceOffGround = -offsetToTarget.y;
				offsetToTarget.y = 0;

				if (distanceOffGround > 0) {
					// Sensitivity × horizontal distance / height, capped at 1. With sensitivity 3,
					// distance 10 and height 60 this gives 0.5, and gravity becomes (1.5)×0.5−3 =
					// −2.25 on y.
					gravReductionFactor =
						gravReductionSensitivity * offsetToTarget.magnitude / distanceOffGround;
					if (gravReductionFactor > 1) {
						gravReductionFactor = 1;
					}
				} else {
					// At or below target height, full normal gravity applies.
					gravReductionFactor = 0;
				}
				// A linear blend: factor 0 gives normalGravity, factor 1 gives minGravity.
				customGravity.force = (minGravity - normalGravity) * gravReductionFactor + normalGravity;
				planerBlackHole.targetPosition = targetLoc;
			} else {
				gravReductionFactor = 0;
				customGravity.force = normalGravity;
			}
			// Only in flight does planerBlackHole follow targetOn; landing turns it off in
			// OnCollisionEnter.
			planerBlackHole.enabled = targetOn;
		}

		switch (state) {
		case TargettableRigidBombState.Fired:
			// Fired lasts a single Update; zero vertical speed counts as falling.
			if (myRigidbody.velocity.y > 0) {
				state = TargettableRigidBombState.FlightUp;
			} else {
				state = TargettableRigidBombState.FlightDown;
			}
			break;
		case TargettableRigidBombState.FlightUp:
			if (myRigidbody.velocity.y <= 0) {
				state = TargettableRigidBombState.FlightDown;
			}
			break;
		case TargettableRigidBombState.Landing:
			if (myRigidbody.velocity.magnitude < atRestThreshold) {
				state = TargettableRigidBombState.AtRest;
			}
			break;
		default:
			break;
		}
	}

	public void Fire(Vector3 impulse) {
		myRigidbody.AddForce(impulse, ForceMode.Impulse);
		state = TargettableRigidBombState.Fired;
	}

	void OnCollisionEnter(Collision theCollision) {
		Vector3 avgNormal = Vector3.zero;
		foreach (ContactPoint contact in theCollision.contacts) {
			avgNormal += contact.normal;
		}
		avgNormal.Normalize();
		// An averaged normal with y above 0.5 means the surface is tilted less than 60° from up,
		// so walls and ceilings do not count. Contacts that cancel to zero never trigger a
		// landing.
		if (avgNormal.y > 0.5f) {
			state = TargettableRigidBombState.Landing;
			planerBlackHole.enabled = false;
			// Heavier landed gravity is applied while settling.
			customGravity.force = landedGravity;
			gravReductionFactor = 0;
		}
	}
}

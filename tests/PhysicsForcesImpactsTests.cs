/*
 * Drives the physics-force and impact components through whole scenes. Each test builds bodies
 * with the helpers at the top, advances time in fixed 0.02 s steps, and checks velocities,
 * positions, enabled flags and states against values worked out from that step length. Body makes
 * a gravity-free rigidbody with no angular drag, On adds a component to such a body, and Frozen
 * points a FreezeUntilForceApplied at its own rigidbody. Hit fakes a collision by sending
 * OnCollisionEnter with a made-up relative velocity and one contact per normal. Key state set
 * through Input holds across steps until it is set again.
 */
using UnityEngine;
using Xunit;

public class PhysicsForcesImpactsTests : SceneTest
{
	/// <summary>
	/// Step length in seconds; expected velocities below are acceleration times Step, for example
	/// 13 * Step = 0.26.
	/// </summary>
	const float Step = 0.02f;

	/// <summary>Frames of one fixed step each.</summary>
	static void Steps(int count)
	{
		Frames(count, Step);
	}

	static Rigidbody Body(string name, Vector3 position, float mass = 1f)
	{
		Rigidbody body = Add<Rigidbody>(name);
		// Gravity off and angular drag zero, so any change in velocity or spin over a step comes
		// from the component under test alone.
		body.useGravity = false;
		body.mass = mass;
		body.angularDrag = 0f;
		body.transform.position = position;
		return body;
	}

	/// <summary>
	/// Adds T to a new body made by Body; the position defaults to the origin and the mass to 1.
	/// </summary>
	static T On<T>(string name, Vector3 position = default(Vector3), float mass = 1f) where T : Component
	{
		return Body(name, position, mass).gameObject.AddComponent<T>();
	}

	static FreezeUntilForceApplied Frozen(string name, Vector3 position)
	{
		FreezeUntilForceApplied frozen = On<FreezeUntilForceApplied>(name, position);
		// The component keeps its body in its own rigidBody field, which the tests read and write,
		// so it is set before any step runs.
		frozen.rigidBody = frozen.rigidbody;
		return frozen;
	}

	static void Hit(Component target, Vector3 relativeVelocity, params Vector3[] normals)
	{
		// One contact per normal, the i-th placed at (i, 0.5, 0); with no normals the collision
		// carries no contacts.
		ContactPoint[] contacts = new ContactPoint[normals.Length];
		for (int i = 0; i < normals.Length; i++)
			contacts[i] = new ContactPoint(new Vector3(i, 0.5f, 0), normals[i]);
		// The collision goes straight to the component's OnCollisionEnter handlers, before the
		// next step, with no real contact between bodies.
		target.SendMessage("OnCollisionEnter", new Collision(relativeVelocity, contacts));
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
	{
		// Compares by distance rather than per axis: the difference vector must be shorter than
		// the tolerance, 0.001 by default.
		Assert.True((expected - actual).magnitude < tolerance, expected + " != " + actual);
	}

	// Job 12: physics forces

	[Fact]
	public void AFlierThrustsTurnsOnItsKeysAndFallsTowardItsPlanet()
	{
		// A point source 100 below the flier pulls it down; the flier's own gravity is off, so
		// only that source acts.
		Add<CustoGravPointSource>("Planet").transform.position = new Vector3(0, -100, 0);
		GameObject flier = new GameObject("Flier");
		flier.AddComponent<CustoGravObject>();
		flier.rigidbody.useGravity = false;
		flier.AddComponent<KeyForce>().force = new Vector3(0, 0, 10);
		flier.AddComponent<KeySimpleTorquer>().simpleAxisTurner = flier.AddComponent<SimpleTorquer>();
		Steps(1);
		Input.SetKey(KeyCode.Space, true);
		Input.SetKey(KeyCode.LeftArrow, true);
		// 25 steps, 0.5 s, with Space and LeftArrow held, so the force (0,0,10) and the turn act
		// together.
		Steps(25);
		Input.SetKey(KeyCode.Space, false);
		Steps(1);
		// Speed is sampled one step after Space is released; it must stay within 0.1 over the next
		// five steps, so thrust ends with the key and nothing else slows z.
		float speed = flier.rigidbody.velocity.z;
		Steps(5);

		Assert.True(speed > 4f && Mathf.Abs(speed - flier.rigidbody.velocity.z) < 0.1f);
		Assert.True(flier.rigidbody.angularVelocity.y > 0.3f);
		// Over 32 steps the planet must have pulled the flier at least 0.5 below its start at the
		// origin.
		Assert.True(flier.transform.position.y < -0.5f);
	}

	[Fact]
	public void ConstantlyAppliedForceActsInEachFrameAndStopsAtAContact()
	{
		Quaternion turned = Quaternion.Euler(0, 90, 0);
		Vector3 force = new Vector3(0, 0, 2);
		// Five bodies, one per ForceType value 0 to 4, each turned 90° about y so that local and
		// world directions differ.
		Rigidbody[] bodies = new Rigidbody[5];
		for (int i = 0; i < bodies.Length; i++)
		{
			ConstantlyAppliedForce applied = On<ConstantlyAppliedForce>("Force " + i);
			applied.transform.rotation = turned;
			applied.forceType = (ForceType)i;
			// VelocityChange ignores mass, so after one step each velocity or spin equals the
			// force vector itself.
			applied.forceMode = ForceMode.VelocityChange;
			applied.force = force;
			// The application point is one unit up; for ForceType 1 the expected spin (2,0,0) is
			// Vector3.up × (0,0,2).
			applied.atPosition = Vector3.up;
			bodies[i] = applied.rigidbody;
		}
		ConstantForceDisabledOnImpact untilImpact = On<ConstantForceDisabledOnImpact>("Until impact");
		// The force is aimed at a separate body of mass 2, not the component's own body.
		Rigidbody other = untilImpact.theRigidbody = Body("Other", Vector3.zero, 2f);
		untilImpact.force = force;
		// An impulse of 2 on mass 2 adds 2/2 = 1 to that body's z velocity in each step while the
		// component is enabled.
		untilImpact.forceMode = ForceMode.Impulse;
		Steps(1);

		// Expected by index: 0 a world force, 1 a world force at a point that also spins, 2 a
		// local force turned with the body, 3 a world torque, 4 a local torque.
		Near(force, bodies[0].velocity);
		Near(force, bodies[1].velocity);
		Near(new Vector3(2, 0, 0), bodies[1].angularVelocity);
		Near(turned * force, bodies[2].velocity);
		Near(force, bodies[3].angularVelocity);
		Near(turned * force, bodies[4].angularVelocity);

		Assert.Equal(Vector3.zero, untilImpact.rigidbody.velocity);
		// The first step already gave other (0,0,1); its staying there through three more steps
		// shows the hit stopped the force and disabled the component.
		Hit(untilImpact, Vector3.one, Vector3.up);
		Steps(3);
		Assert.False(untilImpact.enabled);
		Near(new Vector3(0, 0, 1), other.velocity);
	}

	[Fact]
	public void AxialBlackHolePullsAlongItsAxisAndStopsAtTheFocus()
	{
		AxialBlackHole[] holes = new AxialBlackHole[4];
		for (int i = 0; i < holes.Length; i++)
		{
			// Bodies start 10 apart in x at height 10, each pulling its own body with strength 25.
			holes[i] = On<AxialBlackHole>("Body " + i, new Vector3(10 * i, 10, 0));
			holes[i].bodySuckedIntoHole = holes[i].rigidbody;
			holes[i].strength = 25f;
		}
		// Body 0 keeps the defaults; body 1 does not stop at the focus, body 2 aims at a separate
		// transform instead of its start, and body 3 uses Lerp.
		holes[1].attemptToStopAtFocus = false;
		holes[2].useStartingPosition = false;
		holes[2].targetPosition = new GameObject("Target").transform;
		holes[2].targetPosition.position = new Vector3(-4, 5, 7);
		holes[3].blackHoleType = BlackHoleType.Lerp;
		Steps(1);
		// After one step every body is lifted 2 and moved 3 in x, so each starts off its focus.
		foreach (AxialBlackHole hole in holes)
			hole.transform.position += new Vector3(3, 2, 0);
		Steps(1);

		// A body above a focus off the origin is pulled, not put on it at once.
		Assert.True(holes[0].transform.position.y > 11.9f && holes[0].rigidbody.velocity.y < 0f);
		Assert.Equal(0f, holes[0].rigidbody.velocity.x);

		// Forty more steps, 0.8 s: the pull acts along y only, so x keeps its 3-unit shift (body 0
		// ends at x 3, body 2 at 23) while y returns to 10, or to 5 for the target transform, and
		// body 1 passes below 9.
		Steps(40);
		Near(new Vector3(3, 10, 0), holes[0].transform.position);
		Assert.Equal(Vector3.zero, holes[0].rigidbody.velocity);
		Assert.True(holes[1].transform.position.y < 9f);
		Near(new Vector3(23, 5, 0), holes[2].transform.position);
		Assert.True(holes[3].transform.position.y < 10.1f && holes[3].transform.position.y >= 9.999f);
		Assert.Equal(33f, holes[3].transform.position.x);
	}

	/// <summary>
	/// Puts the hole on its own body at the origin with localToUs off, so the target is taken as a
	/// world point.
	/// </summary>
	static PlanerBlackHole WorldHole(BlackHoleType type, Vector3 target, float strength, float mass)
	{
		PlanerBlackHole hole = On<PlanerBlackHole>(type + " hole", Vector3.zero, mass);
		hole.localToUs = false;
		hole.blackHoleType = type;
		hole.targetPosition = target;
		hole.strength = strength;
		return hole;
	}

	[Fact]
	public void PlanerBlackHoleSteersWithinItsPlaneToALocalOrWorldTarget()
	{
		// Proportional pull of strength 2 toward (20,5,0), capped at 4: x rises only to the cap
		// while the starting y of 3 is left as it is, giving (4,3,0).
		PlanerBlackHole capped = WorldHole(BlackHoleType.Proportional, new Vector3(20, 5, 0), 2f, 1f);
		capped.maxVelocity = 4f;
		capped.rigidbody.velocity = new Vector3(0, 3, 0);

		GameObject anchor = new GameObject("Anchor");
		anchor.transform.position = new Vector3(0, 0, 10);
		anchor.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The target (0,0,5) is read in the anchor's frame; turned 90° about y and placed at
		// (0,0,10) it becomes (5,0,10), and the body at the origin gets that offset as its
		// velocity.
		PlanerBlackHole local = anchor.AddComponent<PlanerBlackHole>();
		local.bodySuckedIntoHole = Body("Local", Vector3.zero);
		local.targetPosition = new Vector3(0, 0, 5);
		local.maxVelocity = 100f;

		// A constant pull of 4 on mass 2 over one step changes velocity by 4/2 × 0.02 = 0.04
		// toward -z.
		PlanerBlackHole constant = WorldHole(BlackHoleType.Constant, new Vector3(0, 0, -8), 4f, 2f);
		PlanerBlackHole fast = WorldHole(BlackHoleType.Constant, new Vector3(0, 0, -8), 4f, 2f);
		// Already moving at -20, faster than the pull would make it; the expected -20 shows the
		// velocity is left unchanged.
		fast.rigidbody.velocity = new Vector3(0, 0, -20);
		// Lerp toward (6,0,0) with a cap of 5; after 150 more steps, 3 s, it must sit within 0.05
		// of the target.
		PlanerBlackHole lerp = WorldHole(BlackHoleType.Lerp, new Vector3(6, 0, 0), 4f, 1f);
		lerp.maxVelocity = 5f;
		Steps(1);

		Near(new Vector3(4, 3, 0), capped.rigidbody.velocity);
		Near(new Vector3(5, 0, 10), local.bodySuckedIntoHole.velocity);
		Near(new Vector3(0, 0, -4f / 2f * Step), constant.rigidbody.velocity);
		Near(new Vector3(0, 0, -20), fast.rigidbody.velocity);
		Steps(150);
		Near(new Vector3(6, 0, 0), lerp.transform.position, 0.05f);
	}

	[Fact]
	public void CustomGravityPullsTowardTheNearestLiveSourceWhateverTheMass()
	{
		// Two sources, 10 below and 30 above the bodies; the nearer one pulls.
		CustoGravPointSource below = Add<CustoGravPointSource>("Below");
		below.transform.position = new Vector3(0, -10, 0);
		Add<CustoGravPointSource>("Above").transform.position = new Vector3(0, 30, 0);
		Rigidbody light = On<CustoGravObject>("Light").rigidbody;
		Rigidbody heavy = On<CustoGravObject>("Heavy", Vector3.zero, 50f).rigidbody;
		Steps(1);
		// One step gives -13 × 0.02 = -0.26 in y, and the body of mass 50 gets the same, so the
		// pull acts as an acceleration.
		Near(new Vector3(0, -13 * Step, 0), light.velocity);
		Near(light.velocity, heavy.velocity);

		Object.Destroy(below.gameObject);
		// A step lets the destruction take effect; velocity is then cleared so the next step
		// measures the pull from above alone.
		Steps(1);
		light.velocity = Vector3.zero;
		Steps(1);
		Near(new Vector3(0, 13 * Step, 0), light.velocity);
	}

	[Fact]
	public void DirectionalDragFollowsTheAngleAndLiftGrowsWithSpeed()
	{
		// Each drag body faces +x after its turn; drag grows linearly with the angle from that
		// direction, so 0° gives 0.1, 180° gives 1.1 and 45° gives 0.1 + 45/180 × 1.0 = 0.35.
		Vector3[] velocities = { new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(-1, 0, 0) };
		float[] expected = { 0.1f, 0.35f, 1.1f };
		DirectionalDrag[] drags = new DirectionalDrag[velocities.Length];
		for (int i = 0; i < velocities.Length; i++)
		{
			drags[i] = On<DirectionalDrag>("Drag " + i);
			drags[i].transform.rotation = Quaternion.Euler(0, 90, 0);
			drags[i].minDrag = 0.1f;
			drags[i].maxDrag = 1.1f;
			drags[i].rigidbody.velocity = velocities[i];
		}
		// Turned 90° about z and moving at 10 along z, this lift gains -15 × 0.02 = -0.3 in x over
		// one step; the one using its forward direction and moving along x gains nothing.
		Lift plain = On<Lift>("Lift");
		plain.transform.rotation = Quaternion.Euler(0, 0, 90);
		plain.rigidbody.velocity = new Vector3(0, 0, 10);
		Lift sideways = On<Lift>("Sideways lift");
		sideways.useForwardDirection = true;
		sideways.rigidbody.velocity = new Vector3(10, 0, 0);
		Steps(1);

		for (int i = 0; i < drags.Length; i++)
			Assert.Equal(expected[i], drags[i].rigidbody.drag, 4);
		Near(new Vector3(-15 * Step, 0, 10), plain.rigidbody.velocity);
		Near(new Vector3(10, 0, 0), sideways.rigidbody.velocity);
	}

	[Fact]
	public void KeysSetTheTorqueAndTheAngleThatFlightAxisTargetSettlesOn()
	{
		SimpleTorquer torquer = On<SimpleTorquer>("Torquer");
		Add<KeySimpleTorquer>("Torquer keys").simpleAxisTurner = torquer;
		FlightAxisTarget roll = On<FlightAxisTarget>("Roll");
		roll.gameObject.AddComponent<KeyFlightAxisTarget>().settleValue = 5f;
		FlightAxisTarget pitch = On<FlightAxisTarget>("Pitch");
		pitch.flightAxis = FlightAxis.Pitch;
		pitch.desiredAngle = -20f;

		// Keys per pass: none, right, left, both; torque is -1 for right, +1 for left and 0 when
		// none or both are held, and the roll target is the settle value 5 moved by -30 or +30,
		// giving 5, -25, 35, 5.
		float[] torques = { 0, -1, 1, 0 };
		float[] angles = { 5, -25, 35, 5 };
		for (int i = 0; i < 4; i++)
		{
			Input.SetKey(KeyCode.RightArrow, i % 2 == 1);
			Input.SetKey(KeyCode.LeftArrow, i >= 2);
			Steps(1);
			Assert.Equal(torques[i], torquer.rotationAmount);
			Assert.Equal(angles[i], roll.desiredAngle);
		}
		// LeftArrow stays held, so roll keeps aiming at 35 for the rest of the test.
		Input.SetKey(KeyCode.RightArrow, false);
		Steps(16);
		// Eased on its way, never past its target.
		Assert.InRange(Mathf.DeltaAngle(0f, pitch.transform.localEulerAngles.x), -20f, 0f);
		// 400 steps in all after release, 8 s, for both axes to reach their angles to the nearest
		// degree.
		Steps(384);

		Assert.Equal(0f, Mathf.DeltaAngle(roll.transform.localEulerAngles.z, 35f), 0);
		Assert.Equal(0f, Mathf.DeltaAngle(pitch.transform.localEulerAngles.x, -20f), 0);
	}

	// Job 13: impacts

	[Fact]
	public void AHardHitFreesAFrozenPairShakesTheCameraAndSparks()
	{
		FrozenGroup group = Add<FrozenGroup>("Pair");
		// Two frozen blocks 4 apart joined in one group; their gravity is on, so a freed block
		// falls.
		FreezeUntilForceApplied[] blocks = { Frozen("Block 0", new Vector3(2, 1, 0)), Frozen("Block 1", new Vector3(-2, 1, 0)) };
		foreach (FreezeUntilForceApplied block in blocks)
		{
			block.rigidBody.useGravity = true;
			group.frozenGroupMembers.Add(block);
		}
		Transform shake = new GameObject("Shake").transform;
		shake.parent = new GameObject("Camera").transform;
		blocks[0].gameObject.AddComponent<CameraShakeOnImpacter>().cameraShakeObject = shake.gameObject;
		ParticleSystem sparks = Add<ParticleSystem>("Sparks");
		blocks[0].gameObject.AddComponent<ParticleOnCollision>().theParticleSystem = sparks;
		// Three steps with no hit leave the block in place and the sparks off.
		Steps(3);
		Assert.Equal(new Vector3(2, 1, 0), blocks[0].transform.position);
		Assert.False(sparks.isPlaying);

		// Downward relative speed 30, with a contact at (0,0.5,0) whose normal points left and one
		// at (1,0.5,0) whose normal points up.
		Hit(blocks[0], new Vector3(0, -30, 0), Vector3.left, Vector3.up);
		Steps(2);

		Assert.False(blocks[0].rigidBody.isKinematic || blocks[1].rigidBody.isKinematic);
		// Hitting one block frees both, and they move apart in x at more than 4 each.
		Assert.True(blocks[0].rigidBody.velocity.x > 4f && blocks[1].rigidBody.velocity.x < -4f);
		Assert.True(shake.localPosition.magnitude > 0f);
		Assert.True(sparks.isPlaying);
		// The sparks sit at (0,0.5,-3) and face along the first contact's normal, to the left.
		Near(new Vector3(0, 0.5f, -3), sparks.transform.position);
		Near(Vector3.left, sparks.transform.forward);
		// After 40 more steps, 0.8 s, the second block has fallen below 0 and the shake offset is
		// back to zero.
		Steps(40);
		Assert.True(blocks[1].transform.position.y < 0f);
		Assert.Equal(Vector3.zero, shake.localPosition);
	}

	[Fact]
	public void FrozenBodiesNeedAFastHitAlongTheirAxisAndAGroupWakesOnceAMemberIsGone()
	{
		// Both start at the origin; axial keeps the default of reacting along one axis only, while
		// any reacts to a hit in any direction.
		FreezeUntilForceApplied axial = Frozen("Axial", Vector3.zero);
		FreezeUntilForceApplied any = Frozen("Any", Vector3.zero);
		any.useOnlyOneAxisOfForce = false;
		FrozenGroup group = Add<FrozenGroup>("Group");
		group.frozenGroupMembers.Add(Frozen("At the origin", new Vector3(0, 1, 0)));
		group.frozenGroupMembers.Add(Frozen("Gone", new Vector3(3, 1, 0)));
		Steps(1);
		Assert.True(axial.rigidbody.isKinematic && any.rigidbody.isKinematic);

		// Only the third hit, 25 downward with 5 in x, frees axial; 30 along x and 20 downward
		// both leave it frozen.
		Vector3[] hits = { new Vector3(30, 0, 0), new Vector3(0, -20, 0), new Vector3(5, -25, 0) };
		for (int i = 0; i < hits.Length; i++)
		{
			axial.SendMessage("OnCollisionStay", new Collision(hits[i]));
			Assert.Equal(i == 2, !axial.rigidbody.isKinematic);
		}
		Assert.False(axial.enabled);
		// The same 30 along x that axial ignored frees any.
		Hit(any, hits[0]);
		Assert.False(any.rigidbody.isKinematic);

		Steps(2);
		Rigidbody centre = group.frozenGroupMembers[0].rigidbody;
		// The remaining member stays kinematic while its partner exists.
		Assert.True(centre.isKinematic);
		// Destroying one member wakes the group: the rest turn non-kinematic with zero velocity
		// and the group disables itself.
		Object.Destroy(group.frozenGroupMembers[1].gameObject);
		Steps(2);
		Assert.False(group.enabled || centre.isKinematic);
		Assert.Equal(Vector3.zero, centre.velocity);
	}

	[Fact]
	public void ABombFliesUpAndDownSteersToItsTargetAndLandsOnAFloor()
	{
		Terrain ground = Add<Terrain>("Ground");
		ground.height = 2f;
		// Steering starts disabled; the bomb turns it on once it has a target.
		PlanerBlackHole steer = WorldHole(BlackHoleType.Proportional, Vector3.zero, 1f, 1f);
		steer.enabled = false;
		Rigidbody body = steer.rigidbody;
		ConstantlyAppliedForce gravity = body.gameObject.AddComponent<ConstantlyAppliedForce>();
		TargettableRigidBomb bomb = body.gameObject.AddComponent<TargettableRigidBomb>();
		bomb.customGravity = gravity;
		bomb.planerBlackHole = steer;
		bomb.terrain = ground;
		Steps(1);
		// Before firing, the bomb sets its gravity force to (0,-3,0).
		Assert.Equal(new Vector3(0, -3, 0), gravity.force);

		// Fire sets Fired at once; the next step moves to FlightUp, and 52 more reach FlightDown.
		bomb.Fire(new Vector3(0, 3, 0));
		Assert.Equal(TargettableRigidBombState.Fired, bomb.state);
		Steps(1);
		Assert.Equal(TargettableRigidBombState.FlightUp, bomb.state);
		Steps(52);
		Assert.Equal(TargettableRigidBombState.FlightDown, bomb.state);
		Assert.Equal(2f, bomb.heightOffGround);

		// Half as far out as the bomb is high: half way from normal to least gravity.
		bomb.targetLoc = new Vector3(body.transform.position.y / 6f, 0, 0);
		bomb.targetOn = true;
		Steps(1);
		Assert.Equal(0.5f, bomb.gravReductionFactor, 1);
		// Gravity runs from -3 at most to -1.5 at least, as seen below, so half way is -2.25.
		Assert.Equal(-2.25f, gravity.force.y, 1);
		Assert.True(steer.enabled);
		// A target 40 out drops gravity to its least, -1.5, and steering speeds the body along x.
		bomb.targetLoc = new Vector3(40, 0, 0);
		Steps(20);
		Assert.Equal(new Vector3(0, -1.5f, 0), gravity.force);
		Assert.True(body.velocity.x > 3f);
		// A target straight above gives full gravity, -3, again.
		bomb.targetLoc = body.transform.position + Vector3.up;
		Steps(1);
		Assert.Equal(new Vector3(0, -3, 0), gravity.force);

		// A contact whose normal is sideways does not count as landing.
		Hit(bomb, Vector3.one, Vector3.right);
		Assert.Equal(TargettableRigidBombState.FlightDown, bomb.state);
		// Two contacts whose normals tilt upward (y 0.8) switch to Landing, turn steering off and
		// set gravity to -10.
		Hit(bomb, Vector3.one, new Vector3(0.6f, 0.8f, 0), new Vector3(-0.6f, 0.8f, 0));
		Assert.Equal(TargettableRigidBombState.Landing, bomb.state);
		Assert.False(steer.enabled);
		Assert.Equal(new Vector3(0, -10, 0), gravity.force);
		Steps(1);
		Assert.Equal(TargettableRigidBombState.Landing, bomb.state);
		// Landing becomes AtRest only once the body is asleep.
		body.Sleep();
		Steps(1);
		Assert.Equal(TargettableRigidBombState.AtRest, bomb.state);
	}

	[Fact]
	public void CameraShakeNeedsAHardHitScalesWithItAndMayStayWhereItEnds()
	{
		// back returns its shake object to zero afterwards; stay has forceReturnToZero off.
		CameraShakeOnImpacter back = Add<CameraShakeOnImpacter>("Back");
		CameraShakeOnImpacter stay = Add<CameraShakeOnImpacter>("Stay");
		stay.forceReturnToZero = false;
		Vector3 rest = new Vector3(0, 0, 1);
		foreach (CameraShakeOnImpacter shaker in new[] { back, stay })
		{
			shaker.cameraShakeObject = new GameObject(shaker.name + " shake");
			shaker.cameraShakeObject.transform.localPosition = rest;
		}
		Transform moved = back.cameraShakeObject.transform;

		// A relative speed of 10 adds no iTween; 20 and 30 each add one, so back ends with two.
		Hit(back, new Vector3(0, 10, 0));
		Assert.Empty(back.cameraShakeObject.GetComponents<iTween>());
		Hit(back, new Vector3(0, 20, 0));
		Hit(back, new Vector3(0, 30, 0));
		Hit(stay, new Vector3(0, 30, 0));
		Steps(1);
		Assert.Equal(2, back.cameraShakeObject.GetComponents<iTween>().Length);
		Vector3 offset = moved.localPosition - rest;
		// After one step the offset from rest is non-zero and at most 0.3 on each axis.
		Assert.True(offset.magnitude > 0f && Mathf.Max(Mathf.Abs(offset.x), Mathf.Abs(offset.y), Mathf.Abs(offset.z)) <= 0.3f);
		Steps(30);
		// back ends at zero rather than at its rest (0,0,1), while stay's object is at rest after
		// its hit of 30.
		Assert.Equal(Vector3.zero, moved.localPosition);
		Assert.Equal(rest, stay.cameraShakeObject.transform.localPosition);
	}
}

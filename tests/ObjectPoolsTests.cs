/*
 * Exercises the object pools: centres build inactive clones of a prefab that is kept out of the
 * scene, hand them out by name through CreateNew, and take them back when ShutDownRecycleable is
 * called, or when an auto-recycle component fires after a time, a sound, or leaving the screen.
 * The helpers create a named centre and return its prefab, so each test can add parts before the
 * first frame, when centres register and build. Other tests cover parts that act as an item starts
 * up, such as shots, spawns, billboards, faders, curve scalers and star fields, and check pool
 * counts, positions and colours. Frame counts are chosen around times such as 0.2, 0.3 or 0.5 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectPoolsTests : SceneTest
{
	// A centre of that name in the scene; returns its prefab, kept out of the scene, to add parts to.
	static GameObject Pooled(string pool, int build = 2, bool physx = false)
	{
		GameObject prefab = new GameObject(pool + "Item");
		Host.KeepAsPrefab(prefab);
		RecyclingCentre centre = Add<RecyclingCentre>(pool);
		centre.initialBuildOrder = build;
		// Physics pools use the physics item type, with a gravity-free Rigidbody so that the
		// launch velocity stays as given.
		centre.prefabToBuild = physx ? prefab.AddComponent<PhysxRecycleableObject>() : prefab.AddComponent<RecycleableItem>();
		if (physx)
			prefab.AddComponent<Rigidbody>().useGravity = false;
		return prefab;
	}

	static TimedShot Gun(string pool, string shots, Vector3 muzzleAt)
	{
		// The gun is itself a pooled prefab. Its muzzle child sets where, and at what angle, shots
		// from the named pool begin.
		GameObject gun = Pooled(pool);
		Transform muzzle = new GameObject("Muzzle").transform;
		muzzle.parent = gun.transform;
		muzzle.localPosition = muzzleAt;
		TimedShot shot = gun.AddComponent<TimedShot>();
		shot.recyclingCentreName = shots;
		shot.StartingTransform.Add(muzzle);
		return shot;
	}

	static RecyclingCentre Centre(string name)
	{
		// Returns null and logs an error when no centre of that name is registered.
		return RecyclingCentre.FindRecyclingCentre(name);
	}

	static Camera Cam(Vector3 at)
	{
		Camera cam = Add<Camera>("Camera");
		cam.transform.position = at;
		return cam;
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f)
	{
		Assert.True((expected - actual).magnitude < within, expected + " vs " + actual);
	}

	static void Near(Color expected, Color actual)
	{
		Near(new Vector3(expected.r, expected.g, expected.b), new Vector3(actual.r, actual.g, actual.b), 0.04f);
	}

	static Color Tint(Component faded)
	{
		return faded.renderer.material.GetColor("_TintColor");
	}

	static void InRange(float value, float min, float max)
	{
		// Widens the range by 0.001 to allow for float error.
		Assert.InRange(value, min - 1e-3f, max + 1e-3f);
	}

	[Fact]
	public void PoolBuildsStartsAndTakesBackItems()
	{
		GameObject crate = Pooled("Crates", 3);
		Billboard lid = Add<Billboard>("Lid", crate.transform);
		// The lid is inactive in the prefab, so finding it in a clone needs the include-inactive
		// lookup.
		lid.gameObject.SetActive(false);
		// The first frame registers the centre and builds three inactive clones as its children.
		Frames(1);
		RecyclingCentre centre = Centre("Crates");
		Assert.Equal(3, centre.transform.childCount);
		Assert.All(centre.Inactive, i => Assert.False(i.gameObject.activeSelf));

		// A 90-degree roll about Z turns the item's up axis to world left. The seed 42 is passed
		// on to its parts.
		RecycleableItem item = RecyclingCentre.CreateNew("Crates", new Vector3(1, 2, 3), Quaternion.Euler(0, 0, 90), 42);
		Frames(1);
		Assert.True(item.gameObject.activeInHierarchy);
		Near(new Vector3(1, 2, 3), item.transform.position);
		Near(Vector3.left, item.transform.up);
		Billboard itemLid = item.GetComponentsInChildren<Billboard>(true).Single();
		Assert.Same(item, itemLid.MyRecycleableItem);
		Assert.Equal(42, itemLid.MySeed);
		Assert.Equal(1, centre.NumberActive);
		Assert.Equal(2, centre.NumberInactive);

		// Shutting down puts the item back under its centre even after it was moved to another
		// parent.
		item.transform.parent = new GameObject("Cart").transform;
		item.ShutDownRecycleable();
		Assert.Same(centre.transform, item.transform.parent);
		Assert.False(item.gameObject.activeSelf);
		Assert.Equal(0, centre.NumberActive);
		Assert.Equal(3, centre.NumberInactive);
	}

	[Fact]
	public void CentresRegisterByNameOnceAndAgainInTheNextScene()
	{
		RecyclingCentre first = Add<RecyclingCentre>("Crates");
		RecyclingCentre second = Add<RecyclingCentre>("Crates");
		Frames(1);
		// The second centre with the same name destroys itself at start and logs why. Unity's ==
		// is used because the object is destroyed.
		Assert.True(second == null);
		Assert.Same(first, Centre("Crates"));
		Assert.Contains("Crates: Cannot start this recycling centre because another of the same name exists.", Log);
		Assert.Null(Centre("Nowhere"));
		Assert.Contains("Nowhere is not a valid recycling centre.", Log);
		Assert.Null(RecyclingCentre.CreateNew("Nowhere"));

		// After a clear, a new centre may take the name again.
		Host.Clear();
		Pooled("Crates");
		Frames(1);
		Assert.True(Centre("Crates") != null);
		Assert.NotNull(RecyclingCentre.CreateNew("Crates"));
	}

	[Fact]
	public void EmptyPoolGrowsOrRefusesAndReturnsAreCountedOnce()
	{
		Pooled("Growing", 1);
		Pooled("Capped", 1);
		Frames(1);
		RecyclingCentre growing = Centre("Growing");
		// Growing builds one item at first and then three more whenever it runs dry. Capped may
		// not grow.
		growing.additionalOrderAllotments = 3;
		Centre("Capped").allowAdditionalOrders = false;
		RecycleableItem a = RecyclingCentre.CreateNew("Growing");
		// b finds the pool empty, so three more are built: four children, two of them still
		// inactive.
		RecycleableItem b = RecyclingCentre.CreateNew("Growing", Vector3.one);
		Assert.Equal(4, growing.transform.childCount);
		Assert.Equal(2, growing.NumberInactive);
		Assert.NotNull(RecyclingCentre.CreateNew("Capped"));
		Assert.Null(RecyclingCentre.CreateNew("Capped", Vector3.zero, Quaternion.identity));

		a.ShutDownRecycleable();
		// The second shutdown logs an error and does not add the item to the inactive list a
		// second time.
		a.ShutDownRecycleable();
		Assert.Equal(1, growing.Inactive.Count(i => i == a));
		Assert.Contains("Cannot deactivate that item as it isn't active.", Log);
		// Returns b and any other active items at once.
		growing.ForceRecycleAll();
		Assert.Equal(0, growing.NumberActive);
		Assert.Equal(4, growing.NumberInactive);
		Assert.False(b.gameObject.activeSelf);
	}

	[Fact]
	public void MultiCentreBuildsByWeightAndWarnsOfAnUnweightedPrefab()
	{
		MultiObjRecyclingCentre centre = Add<MultiObjRecyclingCentre>("Mixed");
		foreach (string name in new[] { "Big", "Small", "Odd" })
		{
			GameObject prefab = new GameObject(name);
			Host.KeepAsPrefab(prefab);
			centre.prefabsToBuild.Add(prefab.AddComponent<RecycleableItem>());
		}
		// Weights 3 and 1 split the eight items 6 : 2. Odd has no weight, which is logged.
		centre.prefabWeights.AddRange(new[] { 3, 1 });
		centre.initialBuildOrder = 8;
		Frames(1);
		Assert.Equal(6, centre.Inactive.Count(i => i.name == "Big(Clone)"));
		Assert.Equal(2, centre.Inactive.Count(i => i.name == "Small(Clone)"));
		Assert.Contains("No weight provided for object Odd", Log);
	}

	[Fact]
	public void MultiCentreMayBuildAnyPrefabFirst()
	{
		RecycleableItem[] prefabs = { Add<RecycleableItem>("First"), Add<RecycleableItem>("Second") };
		foreach (RecycleableItem prefab in prefabs)
			Host.KeepAsPrefab(prefab.gameObject);
		MultiObjRecyclingCentre[] centres = Enumerable.Range(0, 20).Select(c => Add<MultiObjRecyclingCentre>("Pair" + c)).ToArray();
		foreach (MultiObjRecyclingCentre centre in centres)
		{
			centre.prefabsToBuild.AddRange(prefabs);
			centre.prefabWeights.AddRange(new[] { 1, 1 });
			centre.initialBuildOrder = 1;
		}
		Frames(1);
		// With equal weights, all twenty centres picking Second would be a 1 in 2^20 chance if the
		// choice were even, so at least one should build First.
		Assert.Contains(centres, c => c.Inactive.Single().name == "First(Clone)");
	}

	[Fact]
	public void PhysxItemKeepsTheLaunchItsStartUpGives()
	{
		PhysicsShootAtTargetOnStartUp shoot = Pooled("Meteors", 1, true).AddComponent<PhysicsShootAtTargetOnStartUp>();
		shoot.targetLocation = new Vector3(30, 0, 0);
		shoot.speed = 6;
		Frames(1);
		// From the origin toward (30, 0, 0) at speed 6, the velocity is the unit direction times
		// 6.
		Near(new Vector3(6, 0, 0), RecyclingCentre.CreateNew("Meteors").rigidbody.velocity);
	}

	[Fact]
	public void PhysxItemRestsBetweenUsesAndForcedStartNeedsNoPool()
	{
		Pooled("Balls", 1, true);
		PhysicsShootAtTargetOnStartUp forced = Add<PhysicsShootAtTargetOnStartUp>("Forced");
		PhysicsShootAtTargetOnStartUp idle = forced.gameObject.AddComponent<PhysicsShootAtTargetOnStartUp>();
		forced.gameObject.AddComponent<Rigidbody>().useGravity = false;
		// forceNormalStart makes the launch run on an object that no pool made. The second
		// component, without it, does nothing, as its unset MyTransform shows.
		forced.forceNormalStart = true;
		forced.targetLocation = idle.targetLocation = new Vector3(0, 10, 0);
		forced.speed = 5;
		Frames(1);
		Near(new Vector3(0, 5, 0), forced.rigidbody.velocity);
		Assert.Null(forced.MyRecycleableItem);
		Assert.Null(idle.MyTransform);

		PhysxRecycleableObject ball = (PhysxRecycleableObject)RecyclingCentre.CreateNew("Balls");
		ball.RigidBody.velocity = new Vector3(3, 0, 0);
		Frames(1);
		ball.ShutDownRecycleable();
		// Returning to the pool puts the body to sleep.
		Assert.True(ball.RigidBody.IsSleeping());
		// a body left moving while pooled
		ball.RigidBody.velocity = Vector3.up;
		ball.RigidBody.angularVelocity = Vector3.one;
		// The pool holds one ball, so the same one comes back, and its velocities are cleared when
		// it starts.
		Assert.Same(ball, RecyclingCentre.CreateNew("Balls"));
		Assert.Equal(Vector3.zero, ball.RigidBody.velocity);
		Assert.Equal(Vector3.zero, ball.RigidBody.angularVelocity);
	}

	[Fact]
	public void GunFiresPooledShotsThatExpire()
	{
		Pooled("Bullets", 2, true).AddComponent<TimedAutoRecycle>().lifeTime = 0.5f;
		TimedShot shot = Gun("Guns", "Bullets", new Vector3(1, 0, 0));
		// The muzzle is rolled 90 degrees, so the local (10, 0) velocity becomes world (0, 10, 0).
		// From the gun at (0, 5, 0), shots start at x = 1.
		shot.StartingTransform[0].localRotation = Quaternion.Euler(0, 0, 90);
		shot.Delay = 0.2f;
		shot.InitialVelocity = new Vector2(10, 0);
		Frames(1);

		RecyclingCentre.CreateNew("Guns", new Vector3(0, 5, 0));
		RecyclingCentre bullets = Centre("Bullets");
		Frames(6);
		// No shot has fired yet, before the 0.2 s delay.
		Assert.Equal(0, bullets.NumberActive);
		Frames(12);
		RecycleableItem bullet = bullets.Active.Single();
		Near(new Vector3(0, 10, 0), bullet.rigidbody.velocity);
		Assert.Equal(1f, bullet.transform.position.x, 3);
		Assert.InRange(bullet.transform.position.y, 5f, 6f);
		// The following 30 frames outlast the bullet's 0.5 s lifetime, so it has gone back to its
		// pool.
		Frames(30);
		Assert.Equal(0, bullets.NumberActive);
	}

	[Fact]
	public void TimedShotRepeatsParentsItsShotsAndFiresAtOnceWithoutDelay()
	{
		Pooled("Pellets", 4);
		TimedShot repeater = Gun("Repeaters", "Pellets", new Vector3(0, 2, 0));
		repeater.Delay = 0.25f;
		repeater.Repeat = repeater.makeChild = true;
		Gun("Snappers", "Pellets", Vector3.zero).Delay = 0f;
		Frames(1);

		RecyclingCentre pellets = Centre("Pellets");
		// With no delay, the shot fires during CreateNew, before any frame.
		RecyclingCentre.CreateNew("Snappers", new Vector3(9, 0, 0));
		Assert.Equal(1, pellets.NumberActive);
		RecycleableItem gunItem = RecyclingCentre.CreateNew("Repeaters", new Vector3(-9, 0, 0));
		Frames(40);
		Transform gunMuzzle = gunItem.transform.GetChild(0);
		// makeChild keeps the repeater's pellets under the muzzle; the newest sits at the gun's
		// (−9, 0, 0) plus (0, 2, 0).
		Assert.Equal(2, pellets.Active.Count(p => p.transform.parent == gunMuzzle));
		Near(new Vector3(-9, 2, 0), pellets.Active.Last().transform.position);
		Frames(30);
		Assert.Equal(1, pellets.Active.Count(p => p.transform.position.x > 5));
		// Four pellets under the muzzle plus the snapper's one is five, more than the four built,
		// so the pool grew.
		Assert.Equal(4, pellets.Active.Count(p => p.transform.parent == gunMuzzle));
	}

	[Fact]
	public void AudioItemReturnsAfterItsClipAndSafetyTimeEachUse()
	{
		GameObject bang = Pooled("Bangs");
		AudioSourceAutoRecycle sound = bang.AddComponent<AudioSourceAutoRecycle>();
		sound.audioSource = bang.AddComponent<AudioSource>();
		sound.audioSource.clip = new AudioClip { length = 0.2f };
		sound.safetyTime = 0.1f;
		Frames(1);
		for (int use = 0; use < 2; use++)
		{
			RecyclingCentre.CreateNew("Bangs");
			// The item returns after the 0.2 s clip plus 0.1 s of safety time, between frame 15
			// and frame 21. The second pass shows the timer restarts on each use.
			Frames(15);
			Assert.Equal(1, Centre("Bangs").NumberActive);
			Frames(6);
			Assert.Equal(0, Centre("Bangs").NumberActive);
		}
	}

	[Fact]
	public void OffScreenItemsReturnOncePastTheirOwnLimits()
	{
		Camera cam = Cam(new Vector3(0, 0, -10));
		foreach (string pool in new[] { "East", "Up" })
		{
			GameObject rock = Pooled(pool);
			rock.AddComponent<Rigidbody>().useGravity = false;
			PhysicsShootAtTargetOnStartUp shoot = rock.AddComponent<PhysicsShootAtTargetOnStartUp>();
			shoot.speed = 30;
			shoot.targetLocation = pool == "East" ? new Vector3(1000, 0, 0) : new Vector3(0, 1000, 0);
			rock.AddComponent<OffScreenAutoRecycle>();
		}
		Frames(1);
		RecycleableItem east = RecyclingCentre.CreateNew("East");
		RecycleableItem up = RecyclingCentre.CreateNew("Up");
		for (int i = 0; i < 300 && east.gameObject.activeSelf; i++)
			Frames(1);
		// East returns just past 1.2 of the viewport's width, within one step of travel.
		InRange(cam.WorldToViewportPoint(east.transform.position).x, 1.2f, 1.2f + 0.5f / 20f);
		Assert.True(up.gameObject.activeSelf);
		// Up is already past 1.2 vertically but still active, because its vertical limit is 2.
		Assert.True(cam.WorldToViewportPoint(up.transform.position).y > 1.2f);
		for (int i = 0; i < 300 && up.gameObject.activeSelf; i++)
			Frames(1);
		InRange(cam.WorldToViewportPoint(up.transform.position).y, 2f, 2.05f);
	}

	[Fact]
	public void LineSegmentSpawnsAChildBetweenItsPointsOrWarns()
	{
		Pooled("Leaves");
		SpawnOnLineSegment twig = Pooled("Twigs").AddComponent<SpawnOnLineSegment>();
		twig.recyclingCentreName = "Leaves";
		twig.pointA = new Vector3(0, 1, 0);
		twig.pointB = new Vector3(0, 3, 0);
		Pooled("Stumps").AddComponent<SpawnOnLineSegment>().recyclingCentreName = "Nowhere";
		Frames(1);
		RecycleableItem item = RecyclingCentre.CreateNew("Twigs", new Vector3(5, 0, 0), Quaternion.Euler(0, 0, 90));
		Transform leaf = Centre("Leaves").Active.Single().transform;
		// The leaf is made a child of the twig, aligned with its up axis, at a point on the
		// segment in local space.
		Assert.Same(item.transform, leaf.parent);
		Near(item.transform.up, leaf.up);
		Assert.Equal(0f, leaf.localPosition.x, 4);
		InRange(leaf.localPosition.y, 1, 3);
		RecyclingCentre.CreateNew("Stumps");
		// A spawn from an unknown pool logs a message instead of throwing.
		Assert.Contains("Could not spawn from Nowhere", Log);
	}

	[Fact]
	public void BillboardsFaceTheCameraAboutTheirParentsAxisOrFreely()
	{
		Cam(new Vector3(3, 5, -4));
		GameObject sign = Pooled("Signs");
		Add<Billboard>("Upright", sign.transform);
		Add<Billboard>("Free", sign.transform).useAxis = false;
		Frames(1);
		// Rolled 90 degrees about X, the item's up axis is world +Z.
		RecycleableItem item = RecyclingCentre.CreateNew("Signs", Vector3.zero, Quaternion.Euler(90, 0, 0));
		Frames(1);
		Transform upright = item.transform.GetChild(0), free = item.transform.GetChild(1);
		// The upright billboard keeps its parent's up axis and faces along the camera-to-item
		// direction with the Z part removed. The free one uses the full direction.
		Near(new Vector3(-3, -5, 0).normalized, upright.forward);
		Near(item.transform.up, upright.up);
		Near(new Vector3(-3, -5, 4).normalized, free.forward);
	}

	[Fact]
	public void CurveScalerAndRenderFaderFollowTime()
	{
		GameObject puff = Pooled("Puffs");
		CurveScaler scaler = puff.AddComponent<CurveScaler>();
		scaler.totalTime = 2;
		scaler.curve = AnimationCurve.Linear(0, 1, 1, 3);
		foreach (GameObject prefab in new[] { puff, Pooled("Flashes") })
		{
			prefab.AddComponent<MeshRenderer>();
			RenderFader fader = prefab.AddComponent<RenderFader>();
			fader.initialColour = Color.red;
			fader.targetColour = Color.blue;
			fader.initialDelay = prefab == puff ? 0.5f : 0f;
		}
		Frames(1);

		RecycleableItem item = RecyclingCentre.CreateNew("Puffs");
		RecycleableItem flash = RecyclingCentre.CreateNew("Flashes");
		// The fade starts from the initial colour as soon as the item is made.
		Near(Color.red, Tint(item));
		Frames(30);
		// Halfway from red to blue after 30 frames. The puff gets there 30 frames later because of
		// its 0.5 s delay.
		Near(new Color(0.5f, 0, 0.5f), Tint(flash));
		Frames(30);
		Near(new Color(0.5f, 0, 0.5f), Tint(item));
		// The curve is read at half of the 2 s total, which is 2.
		Assert.Equal(2f, item.transform.localScale.y, 1);
		Frames(80);
		Near(Color.blue, Tint(item));
		Near(Vector3.one * 3, item.transform.localScale);

		// The new fade starts from the current blue and is halfway to green after 30 frames.
		item.GetComponent<RenderFader>().BeginNewTransition(1, Color.green);
		Frames(30);
		Near(new Color(0, 0.5f, 0.5f), Tint(item));
	}

	[Fact]
	public void StarryNightWaitsForACameraThenRingsItselfWithStars()
	{
		GameObject star = Pooled("Stars", 5);
		star.AddComponent<tk2dSprite>();
		star.AddComponent<StarRandomSize>();
		StarRandomTint tint = star.AddComponent<StarRandomTint>();
		tint.minBrightness = 0.2f;
		tint.maxBrightness = 0.4f;
		StarryNight night = Add<StarryNight>("Stars");
		night.transform.position = new Vector3(5, 5, 0);
		night.numOfStars = 12;
		night.starFieldRadiusMin = 20;
		night.starFieldRadiusMax = 30;
		Frames(3);
		RecyclingCentre centre = Centre("Stars");
		// With no camera, StarryNight places no stars.
		Assert.Equal(0, centre.NumberActive);

		Cam(new Vector3(0, 0, -10));
		Frames(4);
		Assert.Equal(12, centre.NumberActive);
		// Once it has ringed itself with twelve stars it disables itself, and the pool of five
		// grew to supply them.
		Assert.False(night.enabled);
		foreach (RecycleableItem item in centre.Active)
		{
			Vector3 outward = item.transform.position - night.transform.position;
			InRange(outward.magnitude, 20, 30);
			// Each star points its up axis away from the centre.
			Near(outward.normalized, item.transform.up);
			Vector3 scale = item.GetComponent<tk2dSprite>().scale;
			Assert.True(scale.x == scale.y && scale.y == scale.z);
			InRange(scale.x, 1, 8);
			Color c = item.GetComponent<tk2dSprite>().color;
			InRange(Mathf.Max(c.r, Mathf.Max(c.g, c.b)), 0.4f, 0.8f);
		}
	}

	[Fact]
	public void ShootingStarShootsHidesAndShootsAgain()
	{
		GameObject meteor = Pooled("Meteors", 1);
		meteor.AddComponent<MeshRenderer>();
		ShootingStar shooter = meteor.AddComponent<ShootingStar>();
		shooter.sprite = meteor.AddComponent<tk2dSpriteAnimator>();
		shooter.sprite.clipLength = 1;
		shooter.minPos = 10;
		shooter.maxPos = 20;
		shooter.waitTimeMin = 0.5f;
		shooter.waitTimeMax = 1;
		Frames(1);
		RecycleableItem item = RecyclingCentre.CreateNew("Meteors");
		Vector3 first = item.transform.localPosition;
		// The meteor starts between 10 and 20 from its origin, facing outward.
		InRange(first.magnitude, 10, 20);
		Near(first.normalized, item.transform.up);
		Assert.True(item.renderer.enabled);
		Frames(66);
		// After its one-second clip it is hidden. After a wait of 0.5 to 1 s it is shown again,
		// playing, at a new position.
		Assert.False(item.renderer.enabled);
		Frames(60);
		Assert.True(item.renderer.enabled);
		Assert.True(item.GetComponent<tk2dSpriteAnimator>().Playing);
		Assert.NotEqual(first, item.transform.localPosition);
	}
}

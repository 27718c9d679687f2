/*
 * Drives transform followers built on DependentMonoBehaviour, hierarchy and sprite-depth helpers,
 * and player controls through simulated mouse, touch, key, axis and gyro input. Heads update their
 * dependents each frame, and each test checks the resulting positions and angles after a set
 * number of frames. Vectors are compared within a distance, and angles through DeltaAngle so that
 * values either side of 0 and 360 match. The expected control angles are derived from a 1280 × 720
 * screen, a view angle of 60, and the frame time passed to Frames or Host.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class FollowersAndControlsTests : SceneTest
{
	/// <summary>
	/// Logs its name with "+" on the way down and "−" on the way up. The list is static and shared
	/// by every test, so the test that reads it clears it first.
	/// </summary>
	public class Probe : DependentMonoBehaviour
	{
		public static readonly List<string> Calls = new List<string>();
		public override void DescentUpdate() { Calls.Add(name + "+"); }
		public override void AscentUpdate() { Calls.Add(name + "-"); }
	}

	static Transform Point(string name, float x, float y, float z)
	{
		Transform t = new GameObject(name).transform;
		t.position = new Vector3(x, y, z);
		return t;
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	static void Deg(float expected, float actual, float tolerance = 0.05f)
	{
		// DeltaAngle takes the shorter way round, so 359 and −1 count as equal.
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(expected, actual)) < tolerance, "expected " + expected + ", got " + actual);
	}

	/// <summary>Mouse position at an angle (degrees) and distance (viewport units) from the screen centre.</summary>
	static Vector3 Round(float degrees, float distance)
	{
		float r = degrees * Mathf.Deg2Rad;
		// 0.5 is the screen centre. For example, Round(0, 0.3) gives (0.8 × width, 0.5 × height).
		return new Vector3((0.5f + distance * Mathf.Cos(r)) * Screen.width, (0.5f + distance * Mathf.Sin(r)) * Screen.height, 0f);
	}

	// ---- Job 14, transform followers ----

	[Fact]
	public void FollowerTreeAimsAtTheAverageAndIsCopiedInTheSameFrame()
	{
		Transform eye = Point("Eye", 0, 0, -10);
		Transform left = Point("Left", -2, 0, 0);
		Transform right = Point("Right", 2, 0, 0);
		BorrowFromTransform mirror = Add<BorrowFromTransform>("Mirror");
		FaceVectorUsing2Positions face = Add<FaceVectorUsing2Positions>("Face");
		PositionAverage mid = Add<PositionAverage>("Mid");
		mid.pointCollection.AddRange(new[] { left, right });
		face.eyePoint = eye;
		face.lookAtPoint = mid.transform;
		face.dependents.Add(mid);
		mirror.isHead = true;
		mirror.sourceTransform = face.transform;
		mirror.borrowYRotation = true;
		// Mirror is the head and runs face and mid. Face also depends on mid, so the average is
		// computed before face aims at it.
		mirror.dependents.AddRange(new DependentMonoBehaviour[] { face, mid });

		Frames(1);
		Near(Vector3.zero, mid.transform.position);
		Near(Vector3.forward, face.transform.forward);

		// The midpoint moves to (3, 0, 0), and the eye at z −10 now sees it along (3, 0, 10). The
		// mirror copies the resulting yaw of about 16.7 degrees in the same frame.
		right.position = new Vector3(8, 0, 0);
		Frames(1);
		Near(new Vector3(3, 0, 0), mid.transform.position);
		Near(new Vector3(3, 0, 10).normalized, face.transform.forward);
		Deg(Mathf.Atan2(3, 10) * Mathf.Rad2Deg, mirror.transform.eulerAngles.y);
		Assert.Empty(Host.Exceptions);
		// GetChild looks up a dependent by its name.
		Assert.Same(mid, face.GetChild("Mid"));
	}

	[Fact]
	public void HeadRunsDescentDependentsAscentReachingEachOncePerFrame()
	{
		Probe.Calls.Clear();
		Probe h = Add<Probe>("H");
		Probe a = Add<Probe>("A");
		Probe b = Add<Probe>("B");
		Probe c = Add<Probe>("C");
		Probe h2 = Add<Probe>("H2");
		// Loose is not a head, so nothing it lists is run through it, and it never runs itself.
		Add<Probe>("Loose").dependents.Add(a);
		h.isHead = h2.isHead = true;
		h.dependents.AddRange(new[] { a, b });
		a.dependents.Add(c);
		// B lists C again and points back to head H, and H2 lists C and B. All of these have
		// already run this frame and are skipped.
		b.dependents.AddRange(new[] { c, h });
		h2.dependents.AddRange(new[] { c, b });

		Frames(2);
		// Each frame goes depth first, calling descent before a probe's dependents and ascent
		// after them, and reaches each probe once.
		string[] frame = { "H+", "A+", "C+", "C-", "A-", "B+", "B-", "H-", "H2+", "H2-" };
		List<string> expected = new List<string>(frame);
		expected.AddRange(frame);
		Assert.Equal(expected, Probe.Calls);
		Assert.Same(a, h.GetChild("A"));
		// B is not a dependent of A, so the lookup throws.
		Assert.Throws<Exception>(() => a.GetChild("B"));
	}

	[Fact]
	public void BorrowCopiesChosenAxesLocalToLocalOrWorld()
	{
		Transform parent = Point("Parent", 10, 0, 0);
		// The source's world position is (10, 0, 0) plus the 90-degree turn of 2 × (1, 2, 3),
		// which is (16, 4, −2). Its world yaw is 90 + 30 = 120.
		parent.rotation = Quaternion.Euler(0, 90, 0);
		parent.localScale = new Vector3(2, 2, 2);
		Transform source = new GameObject("Source").transform;
		source.parent = parent;
		source.localPosition = new Vector3(1, 2, 3);
		source.localRotation = Quaternion.Euler(0, 30, 0);
		source.localScale = new Vector3(2, 3, 4);
		BorrowFromTransform local = Add<BorrowFromTransform>("Local");
		BorrowFromTransform world = Add<BorrowFromTransform>("World");
		local.useLocalToLocal = true;
		foreach (BorrowFromTransform b in new[] { local, world })
		{
			b.isHead = true;
			b.sourceTransform = source;
			// Only X position, Y rotation and Z scale are copied. The other axes keep their own
			// values (5 and 1).
			b.borrowXPosition = b.borrowYRotation = b.borrowZScale = true;
			b.transform.position = new Vector3(5, 5, 5);
		}

		Frames(1);
		Near(new Vector3(1, 5, 5), local.transform.localPosition);
		Deg(30, local.transform.localEulerAngles.y);
		Near(new Vector3(16, 5, 5), world.transform.position);
		Deg(120, world.transform.eulerAngles.y);
		// Scale comes from the source's local scale of 4 in both modes, not from its doubled world
		// scale.
		Near(new Vector3(1, 1, 4), local.transform.localScale);
		Near(new Vector3(1, 1, 4), world.transform.localScale);
	}

	[Fact]
	public void AverageAndNearestLeaveAnEmptyListAndNearestKeepsTheEarlierTie()
	{
		PositionAverage average = Add<PositionAverage>("Average");
		PositionNearestTo nearest = Add<PositionNearestTo>("Nearest");
		average.isHead = nearest.isHead = true;
		average.transform.position = nearest.transform.position = new Vector3(7, 7, 7);
		nearest.comparisonPoint = Point("Probe", 1, 0, 0);
		Frames(1);
		// With an empty list, neither component moves, and both stay at (7, 7, 7).
		Near(new Vector3(7, 7, 7), average.transform.position);
		Near(new Vector3(7, 7, 7), nearest.transform.position);

		average.pointCollection.AddRange(new[] { Point("A", 0, 0, 0), Point("B", 4, 2, 0), Point("C", 2, 4, 3) });
		nearest.consideredTransforms.AddRange(new[] { Point("X", 3, 0, 0), Point("Y", -1, 0, 0) });
		Frames(1);
		// The mean of (0,0,0), (4,2,0) and (2,4,3) is (2, 2, 1).
		Near(new Vector3(2, 2, 1), average.transform.position);
		// X and Y are both 2 from the probe at (1, 0, 0); the earlier one in the list, X, is kept.
		Near(new Vector3(3, 0, 0), nearest.transform.position);

		nearest.consideredTransforms.Add(Point("Z", 1.5f, 0, 0));
		Frames(1);
		// Z, 0.5 away, is closer than both and wins.
		Near(new Vector3(1.5f, 0, 0), nearest.transform.position);
	}

	[Fact]
	public void AngleAnchorsKeepTheAngleToTheirPointAsTheyMove()
	{
		AngleAnchorPitch pitch = Add<AngleAnchorPitch>("Pitch");
		AngleAnchorYaw yaw = Add<AngleAnchorYaw>("Yaw");
		pitch.SetNewAnchor(new Vector3(0, -3, 10));
		yaw.SetNewAnchor(new Vector3(3, 0, 10));
		Frames(1);
		Deg(0, Quaternion.Angle(Quaternion.identity, pitch.transform.rotation));
		Deg(0, Quaternion.Angle(Quaternion.identity, yaw.transform.rotation));

		// Moving up (or left) by 4 steepens the angle to the point from 16.7 to 35 degrees.
		float turn = Mathf.Atan2(7, 10) * Mathf.Rad2Deg - Mathf.Atan2(3, 10) * Mathf.Rad2Deg;
		pitch.transform.position = new Vector3(0, 4, 0);
		yaw.transform.position = new Vector3(-4, 0, 0);
		// The turn is about 35.0 − 16.7 = 18.3 degrees. The last check shows the anchor keeps its
		// original 16.7-degree offset from the point rather than aiming straight at it.
		Frames(3);
		Deg(turn, pitch.transform.localEulerAngles.x);
		Deg(turn, yaw.transform.localEulerAngles.y);
		Deg(Mathf.Atan2(3, 10) * Mathf.Rad2Deg, Vector3.Angle(pitch.transform.forward, new Vector3(0, -7, 10)));
	}

	[Fact]
	public void TweenFollowersCopyRotationAndEaseTowardPosition()
	{
		Transform target = Point("Target", 10, 0, 0);
		target.rotation = Quaternion.Euler(0, 45, 0);
		GameObject follower = new GameObject("Follower");
		follower.AddComponent<TweenMatchOrientation>().transformToStickWith = target;
		follower.AddComponent<TweenMatchPosition>().transformToStickWith = target;

		// Orientation is copied at once. Each 0.1 s frame closes a tenth of the remaining gap: 0 →
		// 1 → 1.9.
		Frames(1, 0.1f);
		Near(new Vector3(1, 0, 0), follower.transform.position);
		Deg(45, follower.transform.eulerAngles.y);
		target.rotation = Quaternion.Euler(0, 80, 0);
		Frames(1, 0.1f);
		Near(new Vector3(1.9f, 0, 0), follower.transform.position);
		Deg(80, follower.transform.eulerAngles.y);
		// After 100 more frames the remaining 8.1 has shrunk by 0.9^100, well under 0.01.
		Frames(100, 0.1f);
		Near(target.position, follower.transform.position, 0.01f);
	}

	[Fact]
	public void HierarchyFlattensParentFirstAndSpriteDepthFollowsHeight()
	{
		Transform root = Point("Root", 0, 0, 0);
		Transform first = Point("First", 0, 0, 0);
		Transform grandchild = Point("Grandchild", 0, 0, 0);
		Transform second = Point("Second", 0, 0, 0);
		first.parent = root;
		second.parent = root;
		grandchild.parent = first;
		// Each parent comes before its children, depth first.
		Assert.Equal(new[] { root, first, grandchild, second }, TransformUtil.GetFlattenedHierarchy(root));
		// Each root's hierarchy is appended in the order given, so second appears on its own and
		// again under root.
		Assert.Equal(new[] { second, root, first, grandchild, second }, TransformUtil.GetFlattenedHierarchies(new[] { second, root }));

		OverlappingTopDownSprite low = Add<OverlappingTopDownSprite>("Low");
		OverlappingTopDownSprite high = Add<OverlappingTopDownSprite>("High");
		low.transform.position = new Vector3(3, -1000, 9);
		high.transform.position = new Vector3(3, 500, 9);
		Frames(1);
		// x and y are kept and z is set from height: −1 at y −1000 and −0.625 at y 500, so higher
		// sprites get a less negative depth.
		Near(new Vector3(3, -1000, -1f), low.transform.position);
		Near(new Vector3(3, 500, -0.625f), high.transform.position);
	}

	// ---- Job 15, player controls ----

	[Fact]
	public void DraggingTurnsViewAndPlanetAndEscapeEndsTheRun()
	{
		Camera camera = Add<Camera>("Main Camera");
		MouseDragX yaw = Add<MouseDragX>("Pivot");
		MouseDragY pitch = Add<MouseDragY>("Head", yaw.transform);
		yaw.myCamera = pitch.myCamera = camera;
		TouchTurner planet = Add<TouchTurner>("Planet");
		Add<QuitOnEsc>("Quit");
		Input.mousePosition = new Vector3(960, 360, 0);
		Frames(1);
		// The button goes down one frame before the mouse moves, so only travel while held counts.
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.mousePosition = new Vector3(1088, 504, 0);
		// 128 pixels across and 144 up. Yaw is 128 × 60 / 1280 × 2 = 12 degrees, and pitch is
		// further divided by 1280/720, which gives about 7.6.
		Assert.Equal(180, Host.Run(180, 1f / 60f));

		Deg(128 * 60f / 1280 * 2, yaw.transform.localEulerAngles.y, 0.1f);
		Deg(144 * 60f / 1280 / (1280f / 720) * 2, pitch.transform.localEulerAngles.x, 0.1f);
		// The drag ends 0.35 right and 0.2 up of the viewport centre, about 29.7 degrees round
		// from where it began on the centre line, and the planet turns by that from 90.
		Deg(90 - Mathf.Atan2(0.2f, 0.35f) * Mathf.Rad2Deg, planet.transform.eulerAngles.z, 0.2f);
		Input.SetKey(KeyCode.Escape, true);
		// Holding Escape lets all 10 frames run. The frame after release requests quit, and Run
		// stops after that frame.
		Assert.Equal(10, Host.Run(10, 1f / 60f));
		Input.SetKey(KeyCode.Escape, false);
		Assert.Equal(1, Host.Run(10, 1f / 60f));
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void MouseDragYKeepsWithinItsLimits()
	{
		MouseDragY pitch = Add<MouseDragY>("Pitch");
		pitch.myCamera = Add<Camera>("Camera");
		pitch.maxRot = 45;
		pitch.minRot = -30;
		Frames(1);
		Input.SetMouseButton(0, true);
		Frames(1);
		// Twice the screen limit past the top clamps pitch to maxRot, and four times past the
		// bottom clamps it to minRot.
		Input.mousePosition = new Vector3(0, 2 * pitch.maxRotScreen, 0);
		Frames(120);
		Deg(45, pitch.transform.localEulerAngles.x, 0.1f);
		Input.mousePosition = new Vector3(0, -4 * pitch.maxRotScreen, 0);
		Frames(120);
		Deg(-30, pitch.transform.localEulerAngles.x, 0.1f);
	}

	[Fact]
	public void MouseDragCountsOnlyHeldTravelKeepsItsTotalAndMapsItsScreenLimit()
	{
		MouseDragX yaw = Add<MouseDragX>("Yaw");
		MouseDragY pitch = Add<MouseDragY>("Pitch");
		yaw.myCamera = pitch.myCamera = Add<Camera>("Camera");
		Frames(1);
		// The pitch limit of 80 degrees is turned back into pixels by inverting the pitch mapping
		// above, about 1517, and the lower limit mirrors it.
		Assert.Equal(80 * 1280 * (1280f / 720) / 60 / 2, pitch.maxRotScreen, 2);
		Assert.Equal(-pitch.maxRotScreen, pitch.minRotScreen, 3);

		Input.SetMouseButton(0, true);
		Frames(1);
		Input.mousePosition = new Vector3(320, pitch.maxRotScreen, 0);
		Frames(1);
		Input.SetMouseButton(0, false);
		// The mouse moves after the button is released, so that travel must not turn the view.
		Input.mousePosition = new Vector3(1000, 0, 0);
		Frames(120);
		// 320 pixels of held travel gives 320 × 60 / 1280 × 2 = 30 degrees, and pitch reaches its
		// 80-degree limit.
		Deg(30, yaw.transform.localEulerAngles.y);
		Deg(80, pitch.transform.localEulerAngles.x, 0.1f);

		Input.SetMouseButton(0, true);
		Frames(1);
		// A second drag of 160 pixels adds 15 degrees to the kept total of 30, giving 45.
		Input.mousePosition = new Vector3(1160, 0, 0);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(120);
		Deg(45, yaw.transform.localEulerAngles.y);
	}

	[Fact]
	public void TouchTurnerGripsByDistanceIgnoresPausedDragsAndFollowsATouch()
	{
		Add<Camera>("Camera");
		TouchTurner planet = Add<TouchTurner>("Planet");
		Input.mousePosition = Round(-5, 0.3f);
		Input.SetMouseButton(0, true);
		Frames(1);
		Deg(90, planet.transform.eulerAngles.z);

		// Each step sweeps 10 degrees counterclockwise round the centre; a 0.5 s frame settles at once.
		float[] distances = { 0.3f, 0.15f, 0.05f };
		// At distance 0.3 the full 10 degrees is applied, at 0.15 half of it, and at 0.05 none.
		float[] expected = { 80, 75, 75 };
		for (int i = 0; i < 3; i++)
		{
			Input.mousePosition = Round(5 + 10 * i, distances[i]);
			Frames(1, 0.5f);
			Deg(expected[i], planet.transform.eulerAngles.z);
		}

		// A move while time is stopped is ignored, and the grip resumes from the new point without
		// a turn.
		Time.timeScale = 0f;
		Input.mousePosition = Round(35, 0.3f);
		Frames(1);
		Time.timeScale = 1f;
		Frames(1, 0.5f);
		Deg(75, planet.transform.eulerAngles.z);

		Input.SetMouseButton(0, false);
		Frames(1);
		Input.SetTouches(new Touch(Round(45, 0.3f)));
		Frames(1);
		Input.SetTouches(new Touch(Round(55, 0.3f)));
		Frames(1, 0.5f);
		// A touch from 45 to 55 degrees turns the planet like a drag, from 75 to 65.
		Deg(65, planet.transform.eulerAngles.z);
	}

	[Fact]
	public void GyroOrienterRollsByGyroOnPhonesAndByKeysElsewhere()
	{
		GyroOrienter orienter = Add<GyroOrienter>("Orienter");
		Input.SetAxis("Horizontal", 1f);
		Input.SetAxis("Mouse X", 0.5f);
		Frames(1, 0.1f);
		Assert.True(Input.gyro.enabled);
		// Off a phone, the keys roll the view, and holding right shift makes the second step
		// larger.
		Deg(90 - 0.7f * 6f, orienter.transform.eulerAngles.z);
		Input.SetKey(KeyCode.RightShift, true);
		Frames(1, 0.1f);
		Deg(90 - 0.7f * 36f, orienter.transform.eulerAngles.z);

		Application.platform = RuntimePlatform.Android;
		Input.gyro.attitude = Quaternion.Euler(0, 0, 350);
		Frames(1, 0.1f);
		// On Android the roll eases 0.7 of the way, the shorter way round, from 64.8 toward the
		// gyro's 350 (−10), and settles there after more frames.
		Deg(64.8f - 0.7f * 74.8f, orienter.transform.eulerAngles.z);
		Frames(20, 0.1f);
		Deg(350, orienter.transform.eulerAngles.z);
	}

	[Fact]
	public void JustRotateRunsOnRealOrGameTimeAndMoveInCircleOrbits()
	{
		JustRotate real = Add<JustRotate>("Real");
		JustRotate game = Add<JustRotate>("Game");
		game.useRealTime = false;
		MoveInCircle orbit = Add<MoveInCircle>("Orbit");
		orbit.centre = new Vector3(1, 2, 0);
		Time.timeScale = 0f;
		Frames(10, 0.1f);
		// The real-time rotator turns while timeScale is 0, but the game-time one does not.
		Deg(27, real.transform.localEulerAngles.z);
		Deg(0, game.transform.localEulerAngles.z);
		// The orbit also moves with time stopped. Radius 2 about (1, 2, 0) puts it straight above
		// the centre here and straight left of it after.
		Near(new Vector3(1, 4, 0), orbit.transform.localPosition);

		Time.timeScale = 1f;
		Frames(15, 0.1f);
		Deg(72, real.transform.localEulerAngles.z);
		// Fifteen game-time frames of 0.1 s give 45 degrees, or 30 degrees per second.
		Deg(45, game.transform.localEulerAngles.z);
		Near(new Vector3(-1, 2, 0), orbit.transform.localPosition);
	}

	[Fact]
	public void ScreenTakerSavesOnKeyOrNamedButtonAndExitButtonQuitsOnClick()
	{
		string folder = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		string previous = Environment.CurrentDirectory;
		// Screenshots are written to the current directory, so a fresh temp folder is used and the
		// old directory is restored in finally.
		Environment.CurrentDirectory = folder;
		try
		{
			Screen.width = 16;
			Screen.height = 9;
			ScreenTaker taker = Add<ScreenTaker>("Screens");
			Frames(2);
			Assert.Empty(Directory.GetFiles(folder));
			Input.SetKey(KeyCode.F12, true);
			Frames(3);
			string[] files = Directory.GetFiles(folder);
			Assert.Single(files);
			Assert.EndsWith(" — Unity Screen.png", files[0]);
			byte[] png = File.ReadAllBytes(files[0]);
			Assert.Equal(new byte[] { 0, 0, 0, 128, 0, 0, 0, 72 }, png[16..24]);

			// A named button triggers a second capture without F12.
			taker.buttonName = "Shoot";
			Input.SetButton("Shoot", true);
			Frames(3);
			Assert.Equal(2, Application.capturedScreenshots.Count);
			Assert.Empty(Host.Exceptions);

			Add<ButtonExitApplication>("Exit").SendMessage("OnClick");
			Assert.True(Host.QuitRequested);
			// Quit was already requested, so Run does not advance any frame.
			Assert.Equal(0, Host.Run(5, 0.1f));
		}
		finally
		{
			Environment.CurrentDirectory = previous;
			Directory.Delete(folder, true);
		}
	}
}

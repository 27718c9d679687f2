/*
 * Runs the effect helpers, colour and texture utilities, threaded jobs and the device camera
 * inside a test scene, then checks the results on scene objects, the log and static engine
 * settings. The constructor resets the static WebCamera fields before every test, and the camera
 * tests reset them again after each Host.Clear, because those fields outlive any scene. Frames(n,
 * dt) advances n frames of dt seconds each, and the offset arithmetic below depends on that. Jobs
 * finish on a worker thread, so the tests poll for them with WaitFor rather than checking once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

public class EffectsJobsCameraTests : SceneTest
{
	public EffectsJobsCameraTests()
	{
		// xUnit builds a new instance for every test, so this clears camera state that an earlier
		// test left behind before each test starts.
		ResetCamera();
	}

	/// <summary>WebCamera's state is static: a fresh run of the game starts with it unset.</summary>
	static void ResetCamera()
	{
		WebCamera.state = DeviceCameraState.NotStarted;
		WebCamera.theCameraTexture = null;
		WebCamera.proportion = 1;
	}

	/// <summary>
	/// Polls the condition every 2 ms until it holds and returns false once the limit has passed,
	/// so a stuck job fails the surrounding Assert.True instead of hanging. A condition that
	/// already holds returns true at once.
	/// </summary>
	static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition())
		{
			if (watch.ElapsedMilliseconds > milliseconds)
				return false;
			Thread.Sleep(2);
		}
		return true;
	}

	// ---- Job 16: effects and helpers ----

	[Fact]
	public void EffectsRunOnTheirObjects()
	{
		BlinkRenderer blink = Add<BlinkRenderer>("Beacon");
		blink.OnPeriod = 0.5f;
		blink.OffPeriod = 0.75f;
		Renderer beacon = blink.GetComponent<Renderer>();
		Material noise = new Material();
		MeteoriteSmounderAnimateNoise smoulder = Add<MeteoriteSmounderAnimateNoise>("Meteorite");
		smoulder.theMaterial = noise;
		smoulder.offset1Rate = new Vector2(1f, -2f);
		smoulder.offset2Rate = new Vector2(0.5f, 4f);
		ParticleSystem sparks = Add<ParticleSystem>("Sparks");
		AdjustParticleSysByOrientation adjust = Add<AdjustParticleSysByOrientation>("Dish");
		adjust.theParticleSystem = sparks;
		adjust.onWithTarget = true;
		adjust.transform.rotation = Quaternion.Euler(0, 20, 0);
		Add<PerformanceOptions>("Options").targetFPS = 30;
		Sun sun = Add<Sun>("Sun");

		// shown[i] records whether the beacon is visible after frame i.
		bool[] shown = new bool[8];
		float x1 = 0, y2 = 0;
		for (int i = 0; i < shown.Length; i++)
		{
			// Every frame lasts 0.25 s, so shown[i] is the state at (i+1) × 0.25 s. The beacon
			// comes on at 0.75 s (the off period), goes off at 1.25 s (0.5 s on) and comes on
			// again at 2.0 s.
			Frames(1, 0.25f);
			shown[i] = beacon.enabled;
			// The noise offsets are read after the first frame, so the seven frames that follow
			// add 7 × 0.25 s × rate to each.
			if (i == 0)
			{
				x1 = noise.GetFloat("_Noise1OffsetX");
				y2 = noise.GetFloat("_Noise2OffsetY");
				Assert.True(sparks.isPlaying);
				// Turning the dish from 20 to 40 degrees about Y should take it out of the default
				// target window, so by the second frame the sparks have stopped.
				adjust.transform.rotation = Quaternion.Euler(0, 40, 0);
			}
			else if (i == 1)
				Assert.False(sparks.isPlaying);
		}

		// Hidden at start, shown once the off period has run, hidden again after the on period.
		Assert.Equal(new[] { false, false, true, true, false, false, false, true }, shown);
		// 7 × 0.25 × 1 adds 1.75 to the first X offset; the Y check below adds 7 × 0.25 × 4 = 7.
		Assert.Equal(x1 + 7 * 0.25f * 1f, noise.GetFloat("_Noise1OffsetX"), 4);
		Assert.Equal(y2 + 7 * 0.25f * 4f, noise.GetFloat("_Noise2OffsetY"), 4);
		// PerformanceOptions applies its frame rate and keeps the screen awake by default, and Sun
		// publishes its transform through a static field.
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Same(sun.transform, Sun.SunTransform);
	}

	[Fact]
	public void ParticlesPlayOutsideTheTargetWhenAskedAndDimmingFollowsItsOption()
	{
		ParticleSystem smoke = Add<ParticleSystem>("Smoke");
		AdjustParticleSysByOrientation adjust = Add<AdjustParticleSysByOrientation>("Chimney");
		adjust.theParticleSystem = smoke;
		adjust.onWithTarget = false;
		// The target is 90 degrees of pitch with a 10 degree threshold. 85 is 5 degrees off and
		// counts as inside, so with onWithTarget false the smoke stays off. 70 is 20 degrees off
		// and starts it. 89 stops it again.
		adjust.targetRotation = Quaternion.Euler(90, 0, 0);
		adjust.thresholdAngle = 10;
		adjust.transform.rotation = Quaternion.Euler(85, 0, 0);
		Add<PerformanceOptions>("Options").preventDimming = false;

		Frames(1);
		Assert.False(smoke.isPlaying);
		// With preventDimming false the sleep timeout is left at the system setting.
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		adjust.transform.rotation = Quaternion.Euler(70, 0, 0);
		Frames(1);
		Assert.True(smoke.isPlaying);
		adjust.transform.rotation = Quaternion.Euler(89, 0, 0);
		Frames(1);
		Assert.False(smoke.isPlaying);
	}

	/// <summary>
	/// Compares only r, g and b to three decimals, so alpha never affects the result.
	/// </summary>
	static void SameColour(Color expected, Color actual)
	{
		Assert.Equal(expected.r, actual.r, 3);
		Assert.Equal(expected.g, actual.g, 3);
		Assert.Equal(expected.b, actual.b, 3);
	}

	[Fact]
	public void ColoursConvertBetweenModelsAndToHex()
	{
		// HSL to RGB and back, over every sextant of the hue, the red at its wrap point and greys.
		Color[] colours =
		{
			new Color(1, 0, 0), new Color(0.8f, 0.3f, 0.3f), new Color(0.6f, 0.9f, 0.1f), new Color(0.1f, 0.7f, 0.4f),
			new Color(0.2f, 0.4f, 0.9f), new Color(0.5f, 0.1f, 0.8f), new Color(0.9f, 0.2f, 0.6f),
			new Color(0.5f, 0.5f, 0.5f), Color.black, Color.white
		};
		// Converting to HSL and back must return each colour, including pure red where the hue
		// wraps and greys where the hue is undefined.
		foreach (Color colour in colours)
			SameColour(colour, new ColourHSL(colour).ToRGB());
		// Hue is a fraction of the circle: 0.25 is 90 degrees, which at full saturation and half
		// lightness gives (0.5, 1, 0). A hue of 1.0 wraps round to red.
		SameColour(new Color(0.5f, 1f, 0f), Colours.HSLToRGB(0.25, 1, 0.5));
		SameColour(new Color(0.25f, 0.25f, 0.75f), Colours.HSLToRGB(2.0 / 3, 0.5, 0.5));
		SameColour(new Color(1f, 0f, 0f), Colours.HSLToRGB(1.0, 1, 0.5));
		double h, s, l;
		// For (0.25, 0.75, 0.25) the maximum is 0.75 and the minimum 0.25, so l = 0.5, s = 0.5 /
		// (1 − |2l − 1|) = 0.5, and green's sector puts h at 1/3.
		Colours.RGBToHSL(new Color(0.25f, 0.75f, 0.25f), out h, out s, out l);
		Assert.Equal(1.0 / 3, h, 4);
		Assert.Equal(0.5, s, 4);
		Assert.Equal(0.5, l, 4);
		// Equal channels have no chroma, so saturation is exactly zero.
		Colours.RGBToHSL(new Color(0.4f, 0.4f, 0.4f), out h, out s, out l);
		Assert.Equal(0.0, s);

		// In the RYB model pure yellow maps straight to RGB yellow.
		SameColour(new Color(1, 1, 0), Colours.RYBtoRGB(0, 1, 0));
		SameColour(new Color(1, 0.6f, 0.2f), Colours.RYBtoRGB(0.7f, 0.6f, 0.2f));
		// The normal is normalised and mapped from −1..1 to 0..1, so (0, 0, −3) becomes (0.5, 0.5,
		// 0) and the zero vector becomes mid grey.
		SameColour(new Color(0.5f, 0.5f, 0f), Colours.ColourFromNormal(new Vector3(0, 0, -3)));
		SameColour(new Color(0.5f, 0.5f, 0.5f), Colours.ColourFromNormal(Vector3.zero));
		// 0.5 of 255 is 127.5 and gives 7F here, so the fraction is rounded down.
		Assert.Equal("FF7F00", Colours.ColourToHex(new Color(1f, 0.5f, 0f)));
		// The Color32 overload writes only r, g and b: 10, 176 and 255 become 0A, B0 and FF, and
		// alpha is dropped.
		Assert.Equal("0AB0FF", Colours.ColourToHex(new Color32(10, 176, 255, 0)));
	}

	[Fact]
	public void VaryWrapsEachChannelIntoRange()
	{
		// A fixed seed makes the 200 draws the same on every run.
		UnityEngine.Random.seed = 7;
		// h sits near the top of its range and s near the bottom, so a spread of ±0.2 must wrap
		// past 1 and past 0.
		ColourHSL start = new ColourHSL { h = 0.95, s = 0.05, l = 0.5 };
		bool wrappedUp = false, wrappedDown = false;
		for (int i = 0; i < 200; i++)
		{
			ColourHSL varied = start.Vary(0.4f, 0.4f, 0f);
			foreach (double channel in new[] { varied.h, varied.s, varied.l })
				Assert.InRange(channel, 0.0, 0.99999);
			// Within half the range either way, measured round the wrap.
			Assert.True(Math.Min(Math.Abs(varied.h - 0.95), 1 - Math.Abs(varied.h - 0.95)) <= 0.2001);
			Assert.True(Math.Min(Math.Abs(varied.s - 0.05), 1 - Math.Abs(varied.s - 0.05)) <= 0.2001);
			// A variation range of zero leaves lightness unchanged.
			Assert.Equal(0.5, varied.l, 5);
			// Hue can only fall below 0.2 by wrapping past 1, and saturation can only rise above
			// 0.8 by wrapping below 0.
			wrappedUp |= varied.h < 0.2;
			wrappedDown |= varied.s > 0.8;
		}
		Assert.True(wrappedUp && wrappedDown);
	}

	[Fact]
	public void TextureDrawingClearsARectangleOrTheWhole()
	{
		// A 6 × 4 texture filled with white, so every pixel that gets cleared can be told apart.
		Texture2D texture = new Texture2D(6, 4);
		Color[] white = new Color[24];
		for (int i = 0; i < white.Length; i++)
			white[i] = Color.white;
		texture.SetPixels(white);

		// The arguments are x 1, y 2, width 3 and height 2, which clears columns 1 to 3 of rows 2
		// and 3. The rectangle ends exactly at the top edge.
		TextureDrawing.Clear(texture, 1, 2, 3, 2);
		for (int y = 0; y < 4; y++)
			for (int x = 0; x < 6; x++)
			{
				bool inside = x >= 1 && x < 4 && y >= 2;
				Assert.Equal(inside ? new Color(0, 0, 0, 0) : Color.white, texture.GetPixel(x, y));
			}
		TextureDrawing.Clear(texture);
		Assert.All(texture.GetPixels(), pixel => Assert.Equal(new Color(0, 0, 0, 0), pixel));
		// Neither clear, including the one that reaches the edge, may log an error.
		Assert.DoesNotContain("Error", Log);
	}

	// ---- Job 17: threaded jobs ----

	[Fact]
	public void TestJobRunsOnTheManagersWorkerThread()
	{
		Add<TestJobBehaviour>("Jobs");
		Frames(1);
		// Queued at start; the manager made for it starts its worker in the next frame.
		Assert.DoesNotContain("My number is", Log);
		Frames(1);
		Assert.True(WaitFor(() => Log.Contains("My number is... ")));
		Assert.Matches(@"My number is\.\.\. \d+", Log);
		// Ends the run so the worker thread stops and does not outlive the test.
		Host.EndRun();
	}

	/// <summary>
	/// Appends entry and exit lines to a shared list under a lock, sleeping in between. Worker is
	/// set last, so a non-null Worker means DoJob has finished. It is volatile so that the test
	/// thread's polling sees the write.
	/// </summary>
	class Recorder : ThreadedJob
	{
		readonly List<string> entries;
		readonly int sleep;
		public volatile Thread Worker;

		public Recorder(string name, List<string> entries, int sleep)
			: base(name)
		{
			this.entries = entries;
			this.sleep = sleep;
		}

		public override void DoJob()
		{
			lock (entries)
				entries.Add(Name + " in");
			Thread.Sleep(sleep);
			lock (entries)
				entries.Add(Name + " out");
			Worker = Thread.CurrentThread;
		}
	}

	[Fact]
	public void JobsRunOneAtATimeInOrderAndStopWithTheRun()
	{
		List<string> entries = new List<string>();
		Recorder slow = new Recorder("A", entries, 40);
		Recorder quick = new Recorder("B", entries, 0);
		Recorder last = new Recorder("C", entries, 5);
		// A sleeps for 40 ms and B not at all. If the jobs ran in parallel, B's lines would come
		// before "A out".
		slow.StartJob();
		quick.StartJob();
		Frames(1);
		last.StartJob();
		// Waiting on C's Worker waits for its "C out" line, so all six entries are in place before
		// the list is compared.
		Assert.True(WaitFor(() => last.Worker != null));
		Assert.Equal(new[] { "A in", "A out", "B in", "B out", "C in", "C out" }, entries);
		Assert.NotSame(Thread.CurrentThread, slow.Worker);
		// All three jobs ran on the same single worker thread, even though C was queued a frame
		// later.
		Assert.Same(slow.Worker, last.Worker);

		Host.EndRun();
		// Join returns true only once the worker has ended, which EndRun brings about.
		Assert.True(slow.Worker.Join(2000));
		new Recorder("D", entries, 0).StartJob();
		// After the run has ended, a new job does not run, so the count stays at six.
		Assert.Equal(6, entries.Count);
	}

	[Fact]
	public void APlacedManagerRunsTheJobsWithItsSettings()
	{
		ThreadedJobManager placed = Add<ThreadedJobManager>("Placed");
		placed.isBackground = true;
		Recorder job = new Recorder("A", new List<string>(), 0);
		// The frame lets the placed manager start before the job is queued, so the job uses its
		// isBackground setting.
		Frames(1);
		job.StartJob();
		Frames(1);
		Assert.True(WaitFor(() => job.Worker != null));
		Assert.True(job.Worker.IsBackground);
		// Destroying the manager's object ends its worker thread, which the Join then confirms.
		UnityEngine.Object.Destroy(placed.gameObject);
		Frames(1);
		Assert.True(job.Worker.Join(2000));
		Host.EndRun();
	}

	// ---- Job 18: device camera ----

	static WebCamera MakeWebCamera(string name, out Renderer plane)
	{
		WebCamera webCamera = Add<WebCamera>(name);
		// The plane is a child of the camera object, so its position and scale are local to it.
		plane = Add<Renderer>(name + " plane", webCamera.transform);
		webCamera.planeToDrawOn = plane;
		return webCamera;
	}

	static void SameScale(float x, float z, Vector3 scale)
	{
		Assert.Equal(x, scale.x, 2);
		Assert.Equal(1f, scale.y, 4);
		Assert.Equal(z, scale.z, 2);
	}

	[Fact]
	public void WebCameraShowsTheRearFeedFillingTheScreenAndFollowsTheDevice()
	{
		// The front device is listed first. The rear one is 640 × 480, and access is granted.
		WebCamTexture.SetDevices(new WebCamDevice("Front", true, 320, 240), new WebCamDevice("Rear", false, 640, 480));
		Application.GrantUserAuthorization(UserAuthorization.WebCam, true);
		Add<Camera>("Main Camera");
		Renderer plane;
		WebCamera webCamera = MakeWebCamera("Feed", out plane);
		webCamera.showDebug = true;
		UseImmersiveMode immersive = Add<UseImmersiveMode>("Immersive");

		// Four frames cover finding the device, the authorisation and starting the texture.
		Frames(4);
		WebCamTexture feed = WebCamera.theCameraTexture;
		Assert.Equal(DeviceCameraState.CameraStarted, WebCamera.state);
		Assert.Equal("Rear", feed.deviceName);
		Assert.True(feed.isPlaying);
		Assert.Same(feed, plane.material.mainTexture);
		Assert.Equal(new Vector3(0, 0, 500), plane.transform.localPosition);
		// 640 / 480 gives the 1.333 proportion in the debug label.
		Assert.Contains("Size: 640x480; proportion: 1.333", string.Join("|", GUI.labels));
		Assert.True(ImmersiveMode.IsFullScreen);
		// Regaining focus must keep the running texture, not start a new one.
		webCamera.SendMessage("OnApplicationFocus", true);
		Frames(1);
		Assert.Same(feed, WebCamera.theCameraTexture);
		// The view's half height at depth 500; the plane mesh is 10 units across.
		float half = Mathf.Tan(30 * Mathf.Deg2Rad) * 500;
		// A 16:9 screen is wider than the 4:3 feed: the width is filled, the image mirrored.
		SameScale(-half * 16 / 9 / 5, half * 16 / 9 / 5 * 0.75f, plane.transform.localScale);

		Screen.width = 720;
		Screen.height = 1280;
		Input.deviceOrientation = DeviceOrientation.Portrait;
		Frames(1);
		// The portrait screen is narrower than the feed, so the height is filled: z = half / 5 ≈
		// 57.7 and x is −4/3 of that ≈ −77.0.
		SameScale(-half / 5 * 4 / 3, half / 5, plane.transform.localScale);

		UnityEngine.Object.Destroy(webCamera.gameObject);
		UnityEngine.Object.Destroy(immersive.gameObject);
		Frames(1);
		// Destroying the camera object stops the feed, and destroying the immersive object leaves
		// full screen.
		Assert.False(feed.isPlaying);
		Assert.False(ImmersiveMode.IsFullScreen);
	}

	[Fact]
	public void CameraChoiceRefusalSharingAndNoDevice()
	{
		Add<Camera>("Main Camera");
		Renderer plane, otherPlane;

		// The first camera is taken, then replaced by one facing the preferred way; refused access
		// leaves it found but not playing, and nothing is drawn.
		WebCamTexture.SetDevices(new WebCamDevice("Rear", false), new WebCamDevice("Front", true), new WebCamDevice("Rear 2", false));
		MakeWebCamera("Selfie", out plane).preferRearCamera = false;
		Frames(3);
		Assert.Equal("Front", WebCamera.theCameraTexture.deviceName);
		// Access was never granted here, so the device is found but not played.
		Assert.Equal(DeviceCameraState.CameraFound, WebCamera.state);
		Assert.False(WebCamera.theCameraTexture.isPlaying);
		Assert.Null(plane.material.mainTexture);

		// Only the first WebCamera starts the camera; the only camera is used whichever way it faces.
		Host.Clear();
		ResetCamera();
		// Remembers the log length so that the count below covers only this part.
		int logged = Log.Length;
		Add<Camera>("Main Camera");
		// A single front device at 1280 × 720 has the screen's proportion, so both planes fill the
		// width exactly.
		WebCamTexture.SetDevices(new WebCamDevice("Front", true, 1280, 720));
		Application.GrantUserAuthorization(UserAuthorization.WebCam, true);
		MakeWebCamera("First", out plane);
		MakeWebCamera("Second", out otherPlane).mirror = false;
		Frames(4);
		Assert.Equal("Front", WebCamera.theCameraTexture.deviceName);
		// One "Camera found" line shows that the second WebCamera reused the texture instead of
		// starting the camera again.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log.Substring(logged), "Camera found: Front"));
		Assert.Same(WebCamera.theCameraTexture, otherPlane.material.mainTexture);
		// Same proportion as the screen: the width is filled, unmirrored here.
		float across = Mathf.Tan(30 * Mathf.Deg2Rad) * 500 * 16 / 9 / 5;
		SameScale(-across, across * 9 / 16, plane.transform.localScale);
		SameScale(across, across * 9 / 16, otherPlane.transform.localScale);

		// No device: NoCameraFound, and only the WebCamera asked to destroys itself.
		Host.Clear();
		ResetCamera();
		WebCamera stays = MakeWebCamera("Stays", out plane);
		WebCamera goes = MakeWebCamera("Goes", out otherPlane);
		goes.autoDestroyIfNoCamera = true;
		Frames(2);
		Assert.Equal(DeviceCameraState.NoCameraFound, WebCamera.state);
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// see.
		Assert.True(goes == null);
		Assert.False(stays == null);
		Assert.Null(plane.material.mainTexture);
	}
}

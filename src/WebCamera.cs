/*
 * Finds a device camera and, once the user grants webcam permission, starts it as a WebCamTexture.
 * The feed is shown on a plane scaled to fill the game camera's view. Static fields hold the state
 * shared across instances: the texture, the DeviceCameraState and the feed's width-to-height
 * proportion. Start launches the EnableCamera coroutine only from NotStarted. Update waits for
 * CameraStarted, then assigns the texture, places the plane at depth and scales it once, and it
 * rescales whenever the device orientation changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum DeviceCameraState {
	NotStarted,
	Initialising,
	CameraFound,
	CameraStarted,
	NoCameraFound
}

public class WebCamera : MonoBehaviour {
	
	public static WebCamTexture theCameraTexture;
	public Renderer planeToDrawOn;
	public Camera gameCameraOptional;
	/// <summary>
	/// This is static, so once any instance moves it past NotStarted, later instances' Start does
	/// not launch EnableCamera again.
	/// </summary>
	public static DeviceCameraState state;
	public bool autoDestroyIfNoCamera = false;
	public bool showDebug = false;
	public float depth = 500;
	
	/// <summary>
	/// Attempts to find a rear-facing camera on a device. If no rear camera is detected, the first camera found is used.
	/// </summary>
	public bool preferRearCamera = true;
	public bool mirror = true;
	
	private float xScale = 1.0f, yScale = 1.0f, zScale = 1.0f;
	private bool camViewIsSet = false;
	private Transform myTransform;
	private Transform planeTransform;
	private DeviceOrientation lastOrientation;
	
	/// <summary>
	/// Width over height of the camera feed, set once the first real frame arrives; it stays 1
	/// until then.
	/// </summary>
	public static float proportion = 1;
	
	
	void Start() {
		myTransform = transform;
		planeTransform = planeToDrawOn.transform;
		
		if (gameCameraOptional == null)
		{
			gameCameraOptional = Camera.main;
		}
		
		lastOrientation = Input.deviceOrientation;
		
		if (state == DeviceCameraState.NotStarted)
		{
			state = DeviceCameraState.Initialising;
			StartCoroutine("EnableCamera");
		}
	}
	
	void Update() {
		// camViewIsSet limits texture assignment and positioning to a single pass per instance,
		// while orientation changes below can still rescale.
		if (!camViewIsSet && state == DeviceCameraState.CameraStarted) {
			planeToDrawOn.material.mainTexture = theCameraTexture;
			
			SetPosition();
			SetScale();
			camViewIsSet = true;
		}
		else if (state == DeviceCameraState.NoCameraFound && autoDestroyIfNoCamera) {
			Destroy(gameObject);
		}
		
		if (Input.deviceOrientation != lastOrientation)
		{
			lastOrientation = Input.deviceOrientation;
			SetScale();
		}
	}
	
	void SetPosition()
	{
		planeTransform.localPosition = new Vector3(0,0,depth);
	}
	
	void SetScale()
	{
		// Compares screen and feed aspect ratios: a screen narrower than the feed fits the plane
		// to the view's height, otherwise to its width.
		float screenProportion = (float)Screen.width / Screen.height;
		if (screenProportion < proportion)
		{
			Vector3 targetPointInScreenSpace = gameCameraOptional.ViewportToWorldPoint(new Vector3(0.5f,1,depth));
			Vector3 targetPointInLocalSpace = myTransform.InverseTransformPoint(targetPointInScreenSpace);
			
			// Dividing the half-height by 5 gives the scale at which a mesh 10 units across
			// reaches the view's top edge; x follows from the feed proportion and is negated when
			// mirror is set.
			float theScale = targetPointInLocalSpace.y / 5;
			float newXScale = proportion * theScale * (mirror ? -1 : 1);
			
			planeTransform.localScale = new Vector3(newXScale, 1, theScale);
			
			Debug.Log ("Scale set touching inside y size. Screen Aspect: "+screenProportion+"; Cam: "+proportion);
			
		}
		else
		{
			Vector3 targetPointInScreenSpace = gameCameraOptional.ViewportToWorldPoint(new Vector3(1,0.5f,depth));
			Vector3 targetPointInLocalSpace = myTransform.InverseTransformPoint(targetPointInScreenSpace);
			
			float xScale = targetPointInLocalSpace.x / 5;
			// z keeps the feed's aspect ratio: a 640x480 feed (proportion 1.333) with xScale 2
			// gives zScale 1.5.
			float zScale = xScale / proportion;
			
			
			xScale *= (mirror ? -1 : 1);
			
			planeTransform.localScale = new Vector3(xScale, 1, zScale);
			
			Debug.Log ("Scale set touching inside x size. Screen Aspect: "+screenProportion+"; Cam: "+proportion);
			
		}
		
	}
	
	void ApplyScaleAndOrientation()
	{
		if (lastOrientation == DeviceOrientation.LandscapeLeft)
		{
			myTransform.localScale = new Vector3(xScale, yScale, -zScale);
		}
		else if (lastOrientation == DeviceOrientation.LandscapeRight)
		{
			myTransform.localScale = new Vector3(-xScale, yScale, zScale);
		}
	}
	
	void OnDestroy() {
		// The texture is static, so destroying any instance stops the shared feed.
		if (theCameraTexture != null) theCameraTexture.Stop();
	}
	
	void OnApplicationFocus(bool focus) {
		// A texture still playing is kept; a new one would leave it holding the device.
		if (focus && (theCameraTexture == null || !theCameraTexture.isPlaying)) {
			StartCoroutine("EnableCamera");
		}
	}
	
	void StopCamera()
	{
		if (theCameraTexture != null)
		{
			Debug.Log ("Camera stopped.");
		}
	}
	
	void CalcScale() {
		xScale = Mathf.Abs(proportion * transform.localScale.z);
		zScale = transform.localScale.z;
	}
	
	IEnumerator EnableCamera() {
		bool foundCamera = false;
		string desiredCameraName = string.Empty;
		
		if (WebCamTexture.devices != null)
		{
			for (int i = 0; i < WebCamTexture.devices.Length; ++i)
			{
				Debug.Log ("Camera found: "+WebCamTexture.devices[i].name);
				// The first device is always taken, and later devices replace it when they face
				// the preferred way, so the last matching device is chosen.
				if (!foundCamera || (preferRearCamera && !WebCamTexture.devices[i].isFrontFacing) ||
					(!preferRearCamera && WebCamTexture.devices[i].isFrontFacing) )
				{
					desiredCameraName = WebCamTexture.devices[i].name;
					foundCamera = true;
					
					Debug.Log ("Will attempt to use this camera.");
				}
			}
		}
		
		if (foundCamera) {
			Debug.Log("Now attempting to init camera device.");
			
			// Requests a very large resolution at 60 fps, and the device settles on its nearest
			// supported mode.
			theCameraTexture = new WebCamTexture(desiredCameraName, 10000, 10000, 60);
			
			theCameraTexture.anisoLevel = 0;
			theCameraTexture.filterMode = FilterMode.Trilinear;
			theCameraTexture.wrapMode = TextureWrapMode.Clamp;
			
			state = DeviceCameraState.CameraFound;
			
			Debug.Log("Camera assigned.");
		}
		else {
			state = DeviceCameraState.NoCameraFound;
		}
		
		if (state == DeviceCameraState.CameraFound && !theCameraTexture.isPlaying) {
			// Waits for the permission request to finish before checking the result; if permission
			// is denied, the state stays CameraFound.
			yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
			if (Application.HasUserAuthorization(UserAuthorization.WebCam)) {
				theCameraTexture.Play();
				// Until its first frame arrives the texture reports a 16x16 placeholder size.
				while (theCameraTexture.width <= 16)
					yield return null;
				Debug.Log("Camera started. (" + theCameraTexture.deviceName +
					", " + theCameraTexture.width + "x" + theCameraTexture.height +
					", filter: " + theCameraTexture.filterMode +
					", ansio: " + theCameraTexture.anisoLevel + ")");
				// For example, a 1280x720 feed gives about 1.78, which SetScale then uses to size
				// the plane.
				proportion = (float)theCameraTexture.width / theCameraTexture.height;
				
				state = DeviceCameraState.CameraStarted;
			}
		}
	}
	
	void OnGUI() {
		if (showDebug && theCameraTexture != null) {
			GUI.Label(new Rect(5, 5, 250, 45), SystemInfo.graphicsDeviceName);
			GUI.Label(new Rect(5, 50, 250, 45), "Size: " + theCameraTexture.width+"x"+theCameraTexture.height+"; proportion: "+proportion);
		}
	}
}

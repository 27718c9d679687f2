/// <summary>
/// Startup states; NoCameraFound is a separate outcome from CameraFound, not a step before it.
/// </summary>
public enum DeviceCameraState
{
	NotInitialised = 0,
	Initialising = 1,
	CameraFound = 2,
	NoCameraFound = 3,
	CameraStarted = 4,
}

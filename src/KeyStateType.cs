/// <summary>
/// Distinguishes a key's press moment, its release moment, and its held state.
/// </summary>
public enum KeyStateType
{
	JustPressed = 0,
	JustReleased = 1,
	IsDown = 2,
}

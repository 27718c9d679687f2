/// <summary>
/// Selects linear force, force at a position, or torque, in world or local space.
/// </summary>
public enum ForceType
{
	LinearForceWorld = 0,
	LinearForceAtPositionWorld = 1,
	LinearForceLocal = 2,
	TorqueWorld = 3,
	TorqueLocal = 4,
}

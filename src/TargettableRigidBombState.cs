/// <summary>
/// Five bomb states: landing, at rest, upward flight, downward flight and fired.
/// </summary>
public enum TargettableRigidBombState
{
	Landing = 0,
	AtRest = 1,
	FlightUp = 2,
	FlightDown = 3,
	Fired = 4,
}

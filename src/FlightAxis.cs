/// <summary>
/// Names the three rotation axes, roll, pitch and yaw, numbered zero to two.
/// </summary>
public enum FlightAxis
{
	Roll = 0,
	Pitch = 1,
	Yaw = 2,
}

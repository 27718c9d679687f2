/// <summary>
/// Two ways of picking an offshoot angle: opposite the curve, or random.
/// </summary>
public enum OffshootAngleType
{
	OppositeCurve = 0,
	RandomChoice = 1,
}

using UnityEngine;

/// <summary>
/// A gravity source at a point: its distance to a point is measured from its transform's position.
/// </summary>
public class CustoGravPointSource : CustoGravSource
{
	public override void Init()
	{
	}

	public override float GetDistanceToThisSource(Vector3 point)
	{
		return (MyTransform.position - point).magnitude;
	}
}

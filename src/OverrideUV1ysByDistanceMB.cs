/*
 * Inspector component whose CreateMeshMaker wraps the source producer's maker in
 * OverrideUV1ysByDistance, measuring from fromPos between distMin and distMax.
 */
using UnityEngine;

public class OverrideUV1ysByDistanceMB : MeshProducer 
{
    public MeshProducer source;
    public Vector3 fromPos = Vector3.zero;
    public float distMin = 2f;
    public float distMax = 8f;
	
	public OverrideUV1ysByDistanceMB () : base ()
	{
	}
	

    public override MeshMaker CreateMeshMaker()
    {
        return new OverrideUV1ysByDistance (source.CreateMeshMaker (), fromPos, distMin, distMax);
    }
}

/*
 * Inspector component whose CreateMeshMaker builds a Rings maker from its fields, using the
 * constructor that takes includedSegments and startAngle.
 */
using UnityEngine;

public class RingsMB : MeshProducer 
{
	public int segments = 20;
	public int includedSegments = 20;
    public float startAngle = 0;
	public float radius = 1f;
	public float ringRadius = 1f;
	public int rings = 3;	

    public override MeshMaker CreateMeshMaker()
    {
        return new Rings(segments, includedSegments, radius, ringRadius, rings, startAngle);
    }
}

/*
 * MeshMaker that prepares its source and rewrites each vertex's UVs1.y as its distance from
 * rootPos, mapped onto 0..1 between distMin and distMax.
 */
using UnityEngine;

public class OverrideUV1ysByDistance : MeshMaker
{
	private MeshMaker source;
    private Vector3 rootPos;
    private float distMin;
    private float distMax;

    public OverrideUV1ysByDistance(MeshMaker source, Vector3 rootPos, float distMin, float distMax) 
    {
        this.source = source;
        this.rootPos = rootPos;
        this.distMin = distMin;
        this.distMax = distMax;
    }

	protected override void PrepMeshDataInternal ()
	{
		source.PrepMeshData();
		
        // These assignments share the source's arrays rather than copying them, so the UV edit
        // below also changes the source's UVs1.
        Vertices = source.Vertices;
        Normals = source.Normals;
        MyColours = source.MyColours;
		UVs1 = source.UVs1;
		UVs2 = source.UVs2;
        Triangles = source.Triangles;

        for (int i = 0; i < Vertices.Length; i++)
        {
            // With distMin 2 and distMax 8, a distance of 5 gives 0.5; results clamp to 0..1.
            UVs1[i].y = Mathf.InverseLerp(distMin, distMax, (Vertices[i] - rootPos).magnitude);
        }

    }
}

/*
 * MeshMaker that twists its source's geometry about an axis through the origin. Each vertex and
 * normal turns by twist degrees per unit of distance from the origin, while UVs and colours are
 * copied from the source.
 */
using UnityEngine;

public class Twist : MeshMaker 
{
    private float twist = 30F;
    private Vector3 axis = Vector3.back;
    private MeshMaker source;

    public Twist(MeshMaker source, float twist, Vector3 axis)
    {
        this.source = source;
        this.twist = twist;
        this.axis = axis;
    }

    protected override void PrepMeshDataInternal()
    {
        source.PrepMeshData();

        Vertices = new Vector3[source.Vertices.Length];
        Normals = new Vector3[source.Normals.Length];
        Triangles = new int[source.Triangles.Length];

        for (int i = 0; i < Vertices.Length; i++)
        {
            float mag = source.Vertices[i].magnitude ;

            // A vertex 2 units out with twist 30 turns 60 degrees, and the origin itself doesn't
            // move.
            Quaternion rotation = Quaternion.AngleAxis(mag*twist,axis);

            Vertices[i] = rotation * source.Vertices[i];
            Normals[i] = rotation * source.Normals[i];
        }


        for (int i = 0; i < Triangles.Length; i++)
        {
            Triangles[i] = source.Triangles[i];
        }

        UVs1 = (Vector2[])source.UVs1.Clone();
        UVs2 = (Vector2[])source.UVs2.Clone();
        MyColours = (Color[])source.MyColours.Clone();

    }
}

/*
 * MeshMaker that prepares its source and copies its data into fresh arrays, with every vertex
 * shifted by a fixed offset.
 */
using UnityEngine;

public class TranslateMesh : MeshMaker
{
    private MeshMaker source;
    private Vector3 translation;

    public TranslateMesh(Vector3 translation, MeshMaker source) 
    {
        this.translation = translation;
        this.source = source;
    }

    protected override void PrepMeshDataInternal ()
    {
		source.PrepMeshData();

        Vertices = new Vector3[source.Vertices.Length];
        MyColours = new Color[source.Vertices.Length];
        Normals = new Vector3[source.Normals.Length];
        Triangles = new int[source.Triangles.Length];
        UVs1= new Vector2[source.Vertices.Length];
        UVs2 = new Vector2[source.Vertices.Length];

        for (int i = 0; i < Vertices.Length; i++)
        {
            // For example, translation (0,1,0) moves (1,0,0) to (1,1,0). Normals, UVs, colours and
            // triangle indices carry over unchanged, since a shift changes no direction or vertex
            // order.
            Vertices[i] = translation + source.Vertices[i];
            Normals[i] = source.Normals[i];
            UVs1[i] = source.UVs1[i];
            UVs2[i] = source.UVs2[i];
            MyColours[i] = source.MyColours[i];
        }
        for (int i = 0; i < Triangles.Length; i++)
        {
            Triangles[i] = source.Triangles[i];
        }
    }


}

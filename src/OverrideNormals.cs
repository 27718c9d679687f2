/*
 * MeshMaker that prepares its source and copies the result into fresh arrays, replacing every
 * normal with one fixed vector. Vertices, UVs, colours and triangles pass through unchanged.
 */
using UnityEngine;

public class OverrideNormals : MeshMaker
{
    private Vector3 newNormal;
    private MeshMaker source;

    public OverrideNormals(Vector3 newNormal, MeshMaker source)
        : base()
    {
        this.newNormal = newNormal;
        this.source = source;
    }

        protected override void PrepMeshDataInternal()
        {
            source.PrepMeshData();

            Vertices = new Vector3[source.Vertices.Length];
            MyColours = new Color[source.Vertices.Length];
            // Normals are filled by vertex index, so the source must have one normal per vertex.
            Normals = new Vector3[source.Normals.Length];
            Triangles = new int[source.Triangles.Length];
            UVs1 = new Vector2[source.Vertices.Length];
            UVs2 = new Vector2[source.Vertices.Length];

            for(int i=0;i<Vertices.Length;i++)
            {
                Vertices[i] = source.Vertices[i];
                Normals[i] = newNormal;
                UVs1[i] = source.UVs1[i];
                UVs2[i] = source.UVs2[i];
                MyColours[i] = source.MyColours[i];
            }

            // Vertex order is kept, so the source's triangle indices stay valid as copied.
            for(int i=0;i<Triangles.Length;i++)
            {
                Triangles[i] = source.Triangles[i];
            }


        }
}

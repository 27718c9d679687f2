/*
 * MeshMaker that prepares its source and copies its data into fresh arrays, with every vertex
 * rotated about the origin by a fixed quaternion.
 */
using UnityEngine;

public class RotateMesh : MeshMaker
{
		private MeshMaker source;
		private Quaternion rotation;

		public RotateMesh(Quaternion rotation, MeshMaker source) 
		{
				this.rotation = rotation;
				this.source = source;
		}

		protected override void PrepMeshDataInternal ()
		{
				source.PrepMeshData();

				Vertices = new Vector3[source.Vertices.Length];
				MyColours = new Color[source.Vertices.Length];
				Normals = new Vector3[source.Normals.Length];
				Triangles = new int[source.Triangles.Length];
				UVs1 = new Vector2[source.Vertices.Length];
				UVs2 = new Vector2[source.Vertices.Length];

				for (int i = 0; i < Vertices.Length; i++)
				{
						Vertices[i] = rotation * source.Vertices[i];
						// Normals get the same rotation so shading turns with the geometry; vertex
						// order is kept, so triangles copy over unchanged.
						Normals[i] = rotation * source.Normals[i];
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

/*
 * MeshMaker that prepares its source and copies its data into fresh arrays, with every vertex
 * multiplied by one uniform scale about the origin.
 */
using UnityEngine;

public class ScaleMesh : MeshMaker
{
		private MeshMaker source;
		private float scale;

		public ScaleMesh(float scale, MeshMaker source) 
		{
				this.scale = scale;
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
						Vertices[i] = scale * source.Vertices[i];
						// A uniform positive scale keeps directions, so normals are copied as they
						// are; for example, scale 2 moves (1,0,0) to (2,0,0).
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

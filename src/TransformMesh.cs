/*
 * MeshMaker that prepares its source and copies its data into fresh arrays, carrying vertices and
 * normals from the given Transform's local space into world space.
 */
using UnityEngine;

public class TransformMesh : MeshMaker
{
		private MeshMaker source;
		private Transform myTransform;

		public TransformMesh(Transform myTransform, MeshMaker source) 
		{
				this.myTransform = myTransform;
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
						// The Transform is read when the data is prepared, so later moves don't
						// affect it; TransformDirection ignores scale, so normals keep their
						// length.
						Vertices[i] = myTransform.TransformPoint(source.Vertices[i]);
						Normals[i] = myTransform.TransformDirection(source.Normals[i]);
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

/*
 * Calls PrepMeshData on every source before reading its arrays. It appends vertices, normals, both
 * UV sets and colours in source order. Each triangle index is shifted by the number of vertices
 * already gathered, and the combined lists become this maker's arrays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Appends its sources into one mesh; each source's triangles are offset to the merged vertex
/// indices.
/// </summary>
public class Merge : MeshMaker
{
	private List<MeshMaker> sources;

	public Merge(List<MeshMaker> sources)
	{
		this.sources = sources;
	}

	protected override void PrepMeshDataInternal()
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uvs1 = new List<Vector2>();
		List<Vector2> uvs2 = new List<Vector2>();
		List<Color> colours = new List<Color>();
		List<int> triangles = new List<int>();

		foreach (MeshMaker source in sources)
		{
			source.PrepMeshData();
			// With a first source of 4 vertices, the second source's index 0 becomes 4 and its
			// index 2 becomes 6.
			int offset = vertices.Count;
			vertices.AddRange(source.Vertices);
			normals.AddRange(source.Normals);
			uvs1.AddRange(source.UVs1);
			uvs2.AddRange(source.UVs2);
			colours.AddRange(source.MyColours);
			foreach (int index in source.Triangles)
			{
				triangles.Add(index + offset);
			}
		}

		Vertices = vertices.ToArray();
		Normals = normals.ToArray();
		UVs1 = uvs1.ToArray();
		UVs2 = uvs2.ToArray();
		MyColours = colours.ToArray();
		Triangles = triangles.ToArray();
	}
}

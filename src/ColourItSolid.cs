using UnityEngine;

/// <summary>
/// Its source with every vertex colour set to one colour; the other data pass through.
/// </summary>
public class ColourItSolid : MeshMaker
{
	private MeshMaker source;
	private Color colour;

	public ColourItSolid(MeshMaker source, Color colour)
	{
		this.source = source;
		this.colour = colour;
	}

	protected override void PrepMeshDataInternal()
	{
		source.PrepMeshData();

		Vertices = source.Vertices;
		Normals = source.Normals;
		UVs1 = source.UVs1;
		UVs2 = source.UVs2;
		Triangles = source.Triangles;
		MyColours = new Color[source.Vertices.Length];
		for (int i = 0; i < MyColours.Length; i++)
		{
			MyColours[i] = colour;
		}
	}
}

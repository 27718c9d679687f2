/*
 * MeshMaker that keeps its source's geometry but stores a twist in its UVs. UVs1 holds the XY
 * offset a vertex would move if turned about Vector3.forward by twist degrees per unit of distance
 * from the origin, and UVs2 holds the offset for the opposite turn. The source's UVs are not kept.
 */
using UnityEngine;

public class TwistEncoded : MeshMaker
{
		private float twist = 30F;
		private MeshMaker source;

		public TwistEncoded(MeshMaker source, float twist)
			: base()
		{
				this.source = source;
				this.twist = twist;
		}

		protected override void PrepMeshDataInternal()
		{
				source.PrepMeshData();

				Vertices = new Vector3[source.Vertices.Length];
				Normals = new Vector3[source.Normals.Length];
				Triangles = new int[source.Triangles.Length];
				UVs1 = new Vector2[source.Vertices.Length];
				UVs2 = new Vector2[source.Vertices.Length];
				MyColours = new Color[source.Vertices.Length];

				for (int i = 0; i < Vertices.Length; i++)
				{
						Vertices [i] = source.Vertices [i];
						Normals [i] = source.Normals [i];
						MyColours [i] = source.MyColours [i];

						float mag = source.Vertices [i].magnitude;

						Quaternion rotation = Quaternion.AngleAxis (mag * twist, Vector3.forward);
						Quaternion antiRotation = Quaternion.AngleAxis (-mag * twist, Vector3.forward);

						Vector3 twisted = rotation * source.Vertices [i];
						Vector3 antitwisted = antiRotation * source.Vertices [i];

						Vector3 twistedOffset = twisted - Vertices [i];
						Vector3 antitwistedOffset = antitwisted - Vertices [i];

						// A turn about z never changes z, so x and y hold the whole offset; vertex
						// (1,0,0) with twist 90 gives UVs1 (-1,1) and UVs2 (-1,-1).
						UVs1 [i] = new Vector2 (twistedOffset.x, twistedOffset.y);
						UVs2 [i] = new Vector2 (antitwistedOffset.x, antitwistedOffset.y);

				}


				for (int i = 0; i < Triangles.Length; i++)
				{
						Triangles [i] = source.Triangles [i];
				}

		}
}

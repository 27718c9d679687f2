/*
 * Builds flat bands of concentric rings in the XY plane, all facing Vector3.back and coloured
 * white. A full circle is split into totalSegments steps starting at startAngle, and only
 * includedSegments of them are built, so a smaller count gives an arc. Vertices are laid out
 * column by column, with one column per angular step holding an inner and an outer vertex for each
 * ring.
 */
using UnityEngine;

public class Rings : MeshMaker 
{

    private float startAngle = 0;

    private int totalSegments = 20;
    private int includedSegments = 20;
    private float radius = 1f;
    private float ringRadius = 1f;
    private int rings = 3;

    public Rings(int totalSegments, float radius, float ringRadius, int rings)
    {
        this.totalSegments = totalSegments;
		includedSegments = totalSegments;
        this.radius = radius;
        this.ringRadius = ringRadius;
        this.rings = rings;
    }

    public Rings(int totalSegments, int includedSegments, float radius, float ringRadius, int rings, float startAngle)
    {
        this.totalSegments = totalSegments;
		this.includedSegments = includedSegments;
        this.radius = radius;
        this.ringRadius = ringRadius;
        this.rings = rings;
        this.startAngle = startAngle;
    }

    public int RingCount
    {
        get { return rings; }
    }

    protected override void PrepMeshDataInternal()
    {

        // A full circle reuses column 0 to close its last segment; an arc needs one extra column,
        // so 5 of 20 segments gives 6 columns.
        int vertsPerRing = includedSegments + (includedSegments == totalSegments ? 0 : 1);

        int vertCount = vertsPerRing * 2 * rings; //x2 as always only dealing with 2 wide rings at the mo
        int triCount = includedSegments * 2 * rings;

        Vertices = new Vector3[vertCount];
        Normals = new Vector3[vertCount];
        MyColours = new Color[vertCount];
        UVs1 = new Vector2[vertCount];
        UVs2 = new Vector2[vertCount];
        Triangles = new int[triCount * 3]; //times 3 for the three corners of each tri

        for (int i = 0; i < vertsPerRing; i++)
        {
            for (int j = 0; j < rings; j++)
            {
                // Column i, ring j uses index i*rings*2 + j*2 for its inner vertex and the next
                // index for its outer one; with totalSegments 20, column 5 sits at startAngle + 90
                // degrees.
                Vertices[i * rings * 2 + j * 2] =      Quaternion.Euler(0,0,startAngle + i / (float)totalSegments * 360F) * Vector3.up * (radius + ringRadius * j);
                Vertices[i * rings * 2 + j * 2 + 1] =  Quaternion.Euler(0,0,startAngle + i / (float)totalSegments * 360F) * Vector3.up * (radius + ringRadius * (j+1));

                // U alternates between 0 and 1 from column to column, and V runs from 0 at the
                // inner vertex to 1 at the outer.
                UVs1[i * rings * 2 + j * 2] = new Vector2 (i%2 == 0 ? 0F : 1F, 0F);
                UVs1[i * rings * 2 + j * 2 + 1] = new Vector2 (i%2 == 0 ? 0F : 1F, 1F);

                UVs2[i * rings * 2 + j * 2] = new Vector2();
                UVs2[i * rings * 2 + j * 2 + 1] = new Vector2();
            }
        }

        for (int i = 0; i < vertCount; i++)
        {
            Normals[i] = Vector3.back;
        }

        for (int i = 0; i < vertCount; i++)
        {
            MyColours[i] = Color.white;
        }

        for (int i = 0; i < includedSegments; i++)
        {
            for (int j = 0; j < rings; j++)
            {
                int thisTriIndex = (i * rings + j) * 6;

                Triangles[thisTriIndex] = i * rings * 2 + j * 2;
                // On a full circle the last segment wraps to column 0, where ring j's inner vertex
                // is j*2; otherwise the next column starts 2*rings indices further on.
                Triangles[thisTriIndex + 1] = (i == totalSegments - 1) ? (j * 2) : (Triangles[thisTriIndex] + 2 * rings);
                Triangles[thisTriIndex + 2] = Triangles[thisTriIndex + 1] + 1;
                Triangles[thisTriIndex + 3] = Triangles[thisTriIndex];
                Triangles[thisTriIndex + 4] = Triangles[thisTriIndex + 2];
                Triangles[thisTriIndex + 5] = Triangles[thisTriIndex] + 1;
            }
        }
    }
}

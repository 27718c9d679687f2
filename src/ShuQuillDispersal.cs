/*
 * Builds a spray of numQuills copies of quillSource. Each quill gets a spin about z from
 * MathHelpers.SemiRegularDistribution and a tilt chosen to pull the running mean of tilts toward
 * bandPeak. Each quill is then rotated, given normals along its own direction, scaled by its tilt,
 * coloured from colourChoices, twist-encoded and pushed out by radius. The merged quills become
 * this maker's data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShuQuillDispersal : MeshMaker
{

    public int numQuills = 30;

    public float twist = 60F;
    public Color[] colourChoices;

    public MeshMaker quillSource;

    public float bandPeak = -15;
    public float bandAngleStart = 0;
    public float bandAngleEnd = 30;
    public float scaleMin = 0.6f;
    public float scaleMax = 1f;
    public float radius = 1f;

    public ShuQuillDispersal(
        int      numQuills,
        float    twist,
        Color[]  colourChoices,
        MeshMaker quillSource,
        float    bandPeak,
        float    bandAngleStart,
        float    bandAngleEnd,
        float    scaleMin,
        float    scaleMax,
        float radius
        ) 
    {

        this.numQuills = numQuills;
        this.twist = twist;
        this.colourChoices = colourChoices;
        this.quillSource = quillSource;
        this.bandPeak = bandPeak;
        this.bandAngleStart = bandAngleStart;
        this.bandAngleEnd = bandAngleEnd;
        this.scaleMin = scaleMin;
        this.scaleMax = scaleMax;
        this.radius = radius;


      }

    protected override void PrepMeshDataInternal()
    {


        MeshMaker[] quills = new MeshMaker[numQuills];

        Quaternion[] quillPositions = new Quaternion[numQuills];

        float[] spinAngles = MathHelpers.SemiRegularDistribution(0f, 360f, numQuills, 0.4F);


        float [] tiltAngles = new float[numQuills];

        float total = 0;
        float average = bandPeak;

        // The first tilt is drawn across the whole band. After that, a mean below bandPeak draws
        // from bandPeak to bandAngleStart, and a mean above it draws from bandAngleEnd to
        // bandPeak.
        for (int i = 0; i < numQuills; i++)
        {
            if (average == bandPeak)
            {
                tiltAngles[i] = Random.Range(bandAngleEnd, bandAngleStart);
            }
            else if (average < bandPeak)
            {

                tiltAngles[i] = Random.Range(bandPeak, bandAngleStart);
            }
            else
            {
                tiltAngles[i] = Random.Range(bandAngleEnd, bandPeak);
            }

                total += tiltAngles[i];
            average = total / (i + 1);
        }

        for (int i = 0; i < numQuills; i++)
        {

            // The tilt about x leans the quill off the up axis, and the spin about z swings that
            // lean around the circle.
            quillPositions[i] = Quaternion.Euler(0, 0, spinAngles[i]) * Quaternion.Euler(tiltAngles[i],0,0);


            RotateMesh rotatedQuill = new RotateMesh(quillPositions[i], quillSource);
            OverrideNormals normalsOverridden = new OverrideNormals(quillPositions[i] * Vector3.up, rotatedQuill);
            // Scale is 80% set by where the tilt sits between bandAngleEnd (scaleMin) and
            // bandAngleStart (scaleMax), and 20% random. A mid-band tilt with scaleMin 0.6,
            // scaleMax 1 and a random 0.9 gives 0.2*0.9 + 0.8*0.8 = 0.82.
            ScaleMesh scaled = new ScaleMesh(0.2F*Random.Range(scaleMin, scaleMax) + 0.8F*Mathf.Lerp(scaleMin, scaleMax, Mathf.InverseLerp(bandAngleEnd, bandAngleStart, tiltAngles[i])), normalsOverridden);
            // The int Random.Range excludes its maximum, so any index of colourChoices can be
            // picked; the array needs at least one entry.
            ColourItSolid coloured = new ColourItSolid(scaled, colourChoices[Random.Range(0, colourChoices.Length)]);
            TwistEncoded twisted = new TwistEncoded(coloured, twist);
            // Translation comes after twist encoding, so twist offsets are measured from the
            // quill's own base.
            TranslateMesh translated = new TranslateMesh(quillPositions[i] * Vector3.up * radius, twisted);

            quills[i] = translated;
        }

        List<MeshMaker> meshMakers  = new List<MeshMaker>();
        meshMakers.AddRange(quills);

        Merge merged = new Merge(meshMakers);

        merged.PrepMeshData();

        Vertices = merged.Vertices;
        Normals = merged.Normals;
        UVs1 = merged.UVs1;
        UVs2 = merged.UVs2;
        MyColours = merged.MyColours;
        Triangles = merged.Triangles;

    }
}

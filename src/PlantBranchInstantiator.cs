/*
 * Turns a plant's stems into one mesh on this object. BranchTracing lays a ribbon along a stem
 * with three vertices per node. PlantBranchInstantiator merges one ribbon per flattened stem,
 * passes the result through ColourItSolid with colourStemThick and TwistEncoded with twistAmount,
 * and builds the mesh in a coroutine. The object stays at zero scale until SetLife grows it. A
 * shutdown that arrives mid-build is deferred until the build ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BranchTracing : MeshMaker
{
	private PlantStem myBranch;


	public BranchTracing(PlantStem myBranch)
	{
		this.myBranch = myBranch;
	}

	/// <summary>
	/// Each node i owns vertices 3i (centre), 3i+1 (left edge) and 3i+2 (right edge), plus 12
	/// triangle slots.
	/// </summary>
	protected override void PrepMeshDataInternal()
	{

		Normals = new Vector3[myBranch.Nodes.Count * 3];
		Vertices = new Vector3[myBranch.Nodes.Count * 3];
		UVs1 = new Vector2[myBranch.Nodes.Count * 3];
		UVs2 = new Vector2[myBranch.Nodes.Count * 3];
		MyColours = new Color[myBranch.Nodes.Count * 3];
		Triangles = new int[myBranch.Nodes.Count * 3 * 4];

		for (int i = 0; i < myBranch.Nodes.Count; i++)
		{
			Vertices [i * 3] = myBranch.Nodes [i].Position;
			// Edges sit Thickness away along the node's rotated right axis; a node at the origin
			// with identity rotation and thickness 0.5 gets edges at x -0.5 and 0.5.
			Vertices [i * 3 + 1] = myBranch.Nodes [i].Position - myBranch.Nodes [i].Rotation * Vector3.right * myBranch.Nodes [i].Thickness;
			Vertices [i * 3 + 2] = myBranch.Nodes [i].Position + myBranch.Nodes [i].Rotation * Vector3.right * myBranch.Nodes [i].Thickness;

			Normals[i * 3] = Vector3.back;
			// Edge normals lean back and outward; with identity rotation the left one is about
			// (-0.71, 0, -0.71).
			Normals[i * 3 + 1] = (Vector3.back + myBranch.Nodes[i].Rotation * Vector3.left).normalized;
			Normals[i * 3 + 2] = (Vector3.back + myBranch.Nodes[i].Rotation * Vector3.right).normalized;

			// The last node has no next node, so its 12 slots keep their default 0 and repeat
			// vertex 0.
			if (i != myBranch.Nodes.Count - 1)
			{
				// For i = 0 the four triangles are (0,4,1), (0,3,4), (0,2,5) and (0,5,3): one quad
				// between the centre line and the left edge and one between the centre line and
				// the right edge.
				Triangles[i * 12] = i * 3;
				Triangles[i * 12 + 1] = (i + 1) * 3 + 1;
				Triangles[i * 12 +2] = i * 3 + 1;
				Triangles[i * 12 + 3] = i * 3;
				Triangles[i * 12 + 4] = (i+1)*3;
				Triangles[i * 12 + 5] = (i+1)*3 + 1;

				Triangles[i * 12 + 6] = i * 3;
				Triangles[i * 12 + 7] = i * 3 + 2;
				Triangles[i * 12 +8] = (i+1)*3 + 2;
				Triangles[i * 12 + 9] = i * 3;
				Triangles[i * 12 + 10] = (i+1)*3+2;
				Triangles[i*12 + 11] = (i+1)*3;
			}
		}

	}
}


public class PlantBranchInstantiator : StartUpShutDownBehaviour
{
		public PlantRootMeshed MyRoot {get;private set;}

		public Material material;

		public bool shareMaterial = true;

		private int branchCount;
		private GameObject[] branchGOs;
		private BranchTracing[] branchTracings;

		private bool buildingBitsInited = false;

		public bool IsPreparing {get;private set;}
		public bool IsPrepped{get;private set;}
		public bool IsInstantiated{get;private set;}

		private bool doEarlyCleanUp = false;

		public void Init(PlantRootMeshed myRoot)
		{
				myTransform = transform;
				MyRoot = myRoot;
				myTransform.localScale = Vector3.one;

				StartCoroutine(InstantiateMeshes());
		}

	Merge mergedMeshProducer;
	ColourItSolid solidColourItter;
	TwistEncoded meshTwister;

	Renderer branchRenderer;
	MeshFilter meshFilter;

	Material materialInstance;

	Transform myTransform;
	IEnumerator InstantiateMeshes()
	{
		// Waits for any build already in progress, since both builds would fill the same branch
		// arrays.
		while (IsPreparing){yield return null;}
		IsPreparing = true;

		branchCount = MyRoot.AllStemsFlattened.Count;
		
		branchTracings = new BranchTracing[branchCount];
		branchGOs = new GameObject[branchCount];
		
		if (!buildingBitsInited)
		{
			buildingBitsInited = true;
			
			// A copy of the material, so Animate's SetFloat calls affect only this plant.
			materialInstance = new Material(material);
			
			meshFilter = gameObject.AddComponent<MeshFilter>();
			branchRenderer = gameObject.AddComponent<MeshRenderer>();
			
			branchRenderer.renderer.material = materialInstance;

			
		}
		
		
		List<MeshMaker> meshMakersToMerge = new List<MeshMaker>();
		for (int i = 0; i < branchCount;i++)
		{
			branchGOs[i] = new GameObject("Branch Instance " + i.ToString("00"));
			branchGOs[i].transform.parent = myTransform;
			branchGOs[i].transform.localPosition = Vector3.zero;
			branchGOs[i].transform.localRotation = Quaternion.identity;
			branchGOs[i].layer = gameObject.layer;
			
			branchTracings[i] = new BranchTracing(MyRoot.AllStemsFlattened[i]);
			
			meshMakersToMerge.Add(branchTracings[i]);
		}
		
		mergedMeshProducer = new Merge(meshMakersToMerge);
		solidColourItter = new ColourItSolid(mergedMeshProducer, MyRoot.ThePlantProperties.colourStemThick);
		meshTwister = new TwistEncoded(solidColourItter,MyRoot.ThePlantProperties.twistAmount);
		
		meshTwister.PrepMeshData();
		
		IsPrepped = true;
		
		// Hidden at zero scale until SetLife sets a size.
		myTransform.localScale = Vector3.zero;
		meshFilter.mesh = meshTwister.CreateMesh();
		
		yield return null;
		
		IsInstantiated = true;
		IsPreparing = false;

		// Runs a cleanup that OnShutDown deferred because the shutdown arrived before the mesh
		// existed.
		if (doEarlyCleanUp)
		{
			CleanUp();
		}
		
	}
	
	public override void OnShutDown()
	{
		base.OnShutDown ();
		if (!IsInstantiated)
		{
			doEarlyCleanUp = true;
		}
		else
		{
		CleanUp();
		}
	}

	void CleanUp()
	{
		for (int i =0;i<branchCount;i++)
		{
			Destroy(branchGOs[i]);
		}
		Destroy(meshFilter.mesh);
		meshFilter.mesh = null;
		IsPrepped  =false;
		IsInstantiated= false;
		doEarlyCleanUp = false;
	}


	public void SetLife(float life)
	{
		if (IsInstantiated)
		{
			myTransform.localScale = life * Vector3.one;
		}
	}

	public void Animate(float twistVal, float health )
	{

		if (!IsInstantiated)
				return;

		materialInstance.SetFloat("_TwistBase", twistVal);
		materialInstance.SetFloat("_Health", health);
	}
}

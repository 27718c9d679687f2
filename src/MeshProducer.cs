using UnityEngine;

/// <summary>
/// A component that makes a MeshMaker; when it starts, the maker's mesh goes on this object's
/// MeshFilter.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public abstract class MeshProducer : MonoBehaviour
{
	public abstract MeshMaker CreateMeshMaker();

	void Start()
	{
		MeshMaker maker = CreateMeshMaker();
		maker.PrepMeshData();
		GetComponent<MeshFilter>().mesh = maker.CreateMesh();
	}
}

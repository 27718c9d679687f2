/*
 * Base for mesh builders: a subclass fills the arrays in PrepMeshDataInternal, PrepMeshData runs
 * it at most once until ResetPrep clears the flag, and CreateMesh copies the arrays into a new
 * Unity Mesh.
 */
using UnityEngine;

public abstract class MeshMaker {

	public Vector3[] Vertices {get; protected set;}
	public Vector3[] Normals {get; protected set;}
	public Vector3[] Tangents {get; protected set;}
	public int[] Triangles {get; protected set;}
	public Vector2[] UVs1 {get; protected set;}
	public Vector2[] UVs2 {get; protected set;}
	public Color[] MyColours {get; protected set;}
	public bool HasBeenPrepped { get; protected set; }
	
	public void ResetPrep() {
		HasBeenPrepped = false;
	}
	
	public void PrepMeshData() {
		if (!HasBeenPrepped) {
			PrepMeshDataInternal();
			HasBeenPrepped = true;
		}
	}
	
	protected abstract void PrepMeshDataInternal();
	
	public Mesh CreateMesh() {
		Mesh aux = new Mesh();
		// Vertices go in before triangles because Unity checks triangle indices against the
		// current vertex count.
		aux.vertices = Vertices;
		aux.normals = Normals;
		aux.triangles = Triangles;
		aux.uv = UVs1;
		aux.uv1 = UVs1;
		aux.uv2 = UVs2;
		aux.colors = MyColours;
		
		return aux;
	}
}

/*
 * Scrolls two noise offsets on a material each frame and writes them to the _Noise1Offset and
 * _Noise2Offset shader floats. Each offset moves at its own rate in units per second.
 */
using UnityEngine;

public class MeteoriteSmounderAnimateNoise : MonoBehaviour 
{
	public Material theMaterial;
	public Vector2 offset1Rate;
	public Vector2 offset2Rate;
	Vector2 offset1Pos;
	Vector2 offset2Pos;
	
	// Use this for initialization
	void Start () 
	{
		// Both offsets start at random directions on the unit circle, so each run begins at a
		// different point in the noise.
		offset1Pos = new Vector2(Random.Range(-1f,1f),Random.Range(-1f,1f)).normalized;
		offset2Pos = new Vector2(Random.Range(-1f,1f),Random.Range(-1f,1f)).normalized;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (theMaterial!=null)
		{
			offset1Pos+= Time.deltaTime*offset1Rate;
			offset2Pos+= Time.deltaTime*offset2Rate;
			
			theMaterial.SetFloat("_Noise1OffsetX", offset1Pos.x);
			theMaterial.SetFloat("_Noise1OffsetY", offset1Pos.y);
			
			theMaterial.SetFloat("_Noise2OffsetX", offset2Pos.x);
			theMaterial.SetFloat("_Noise2OffsetY", offset2Pos.y);
		}
	}
}

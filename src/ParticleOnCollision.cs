/*
 * On each collision this moves the particle system to the first contact point plus a fixed offset,
 * turns its forward axis toward the contact normal and plays it.
 */
using UnityEngine;

public class ParticleOnCollision : MonoBehaviour
{
	public Vector3 positionOffsetFromCollision = new Vector3(0,0,-3);
	
	public ParticleSystem theParticleSystem;
	
	Transform particleTransform;
	
	// Use this for initialization
	void Start () {
		particleTransform = theParticleSystem.transform;
	}
	
	void OnCollisionEnter (Collision theCollision) {
		particleTransform.position = theCollision.contacts[0].point + positionOffsetFromCollision;
		particleTransform.rotation = Quaternion.FromToRotation(Vector3.forward, theCollision.contacts[0].normal);
		theParticleSystem.Play();
	}
}

/*
 * Each frame this measures the angle between this object's rotation and targetRotation, then plays
 * or stops the particle system. With onWithTarget set it plays inside thresholdAngle degrees,
 * otherwise outside it.
 */
using UnityEngine;

public class AdjustParticleSysByOrientation : MonoBehaviour
{
	public bool onWithTarget;
	
	public Quaternion targetRotation = Quaternion.identity;
	public float thresholdAngle = 30;
	
	public ParticleSystem theParticleSystem;
	
	Transform myTransform;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		float currentAngle = Quaternion.Angle(myTransform.rotation, targetRotation);
		bool matchingOrientation = false;
		bool playMatch = false;
		// The test is strictly less than, so an angle of exactly 30 degrees counts as not
		// matching.
		if (currentAngle < thresholdAngle)
		{
			matchingOrientation = true;
		}
		if (onWithTarget) playMatch = matchingOrientation;
		else playMatch = !matchingOrientation;
		
		if (playMatch)
		{
			if (!theParticleSystem.isPlaying) theParticleSystem.Play();
		}
		else
		{
			if (theParticleSystem.isPlaying) theParticleSystem.Stop();
		}
	}
}

/*
 * Spawns the star field once, on the first frame after Camera.main is found, then disables itself
 * so Update stops running.
 */
using UnityEngine;

public class StarryNight : MonoBehaviour {
	public int numOfStars = 50;
	public float starFieldRadiusMin = 200;
	public float starFieldRadiusMax = 300;
	
	private Camera theCam;
	private Transform myTransform;
	private bool spawned = false;
	
	void Start () {
		myTransform = transform;
	}

	void Update () {
		if (theCam == null) {
			theCam = Camera.main;
			return;
		}
		
		if (!spawned) {
			DoSpawning();
			spawned = true;
			this.enabled = false;
		}		
	}
	
	void DoSpawning() {
		for (int i=0; i<numOfStars; i++) {
			Vector3 vectorFromSun = Random.insideUnitCircle.normalized;
			float rot = Vector3.Angle(Vector3.up, vectorFromSun);
			rot *= -Mathf.Sign(vectorFromSun.x);
			// Stars come from the pool named after this game object, each at a random radius
			// between the min and max around this object's position.
			RecyclingCentre.CreateNew(gameObject.name, vectorFromSun*Random.Range(starFieldRadiusMin, starFieldRadiusMax) + myTransform.position, Quaternion.Euler(0.0f,0.0f,rot));
		}
	}
}

using UnityEngine;

public class RootSpreader : MonoBehaviour {
	public string[] plantNames;
	public string rootRCName = "RC_Roots";
	public int numRoots = 40;
	public float radius = 1.0f;
	public float depthVariance = 0.1f;
	
	private bool hasDone = false;
	
	private void ResetMe() {
		Debug.Log("Resetting Root Spreader");
	
	}
	
	private void SpreadEm() {
		Vector3 myCentralPos = transform.position;

		// Each root lands on the circle of the given radius, pushed a random amount toward the
		// camera and renormalised so it stays at that distance.
		for (int i=0; i<numRoots; i++) {
			float depth = Random.value * depthVariance; // This will determine the depth of the root (e.g. overshadowed by others)
			Vector2 xyPlane = Random.insideUnitCircle;
			// insideUnitCircle can return the zero vector, which cannot be normalised; straight up
			// is used instead.
			if (xyPlane.magnitude > 0.0f) {
				xyPlane = xyPlane.normalized*radius; // The normalisation within the radius
			} else {
				xyPlane = Vector2.up*radius;
			}
			
			Vector3 pos = (Vector3)xyPlane + Vector3.back*depth; // Add reversed Z to make it come closer.
			pos = pos.normalized*radius;
			// Signed angle from up, so roots on the right tilt clockwise and roots on the left
			// counterclockwise.
			float rot = -Vector3.Angle(Vector3.up, xyPlane)*Mathf.Sign(xyPlane.x); // Calculate Displacement from actual up, then displace by it.
			
			RecycleableItem plant = RecyclingCentre.CreateNew(rootRCName, pos+myCentralPos, Quaternion.Euler(0.0f, 0.0f, rot), Random.Range(0, 10000));
			if (plant != null) {
	

				// Parent is set first so the local rotation and position below are relative to
				// this spreader.
				plant.MyTransform.parent = this.transform;
				plant.MyTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot);
				plant.MyTransform.localPosition = pos;
				
				PlantRoot root = plant.GetComponent<PlantRoot>();
				if (root != null) {
					// plantNames must be non-empty and every name must exist in
					// PlantDatabase.PropertiesByName, or this throws.
					root.Init(PlantDatabase.PropertiesByName[plantNames[Random.Range(0, plantNames.Length)]], root, 0.0f, 1.0f);
					PlanetStatus.AddPlant(root);
					root.TargetPlantScale = 0.1f;

					root.Animate();
				} else {
					Debug.LogError("Could not create root. This is problematics.");
				}
			} else {
				Debug.LogError("Could not create root object. This is problematics.");
			}
		}
	}
}

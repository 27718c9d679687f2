/*
 * Sample background job that builds 100,000 vectors from random inputs and logs the sum of their
 * squared lengths.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestJob : ThreadedJob {
	public TestJob(string name): base(name) { }
	public TestJob(): base("Test Job") { }
	public override void DoJob() {
		// System.Random is used because UnityEngine.Random may only be called from the main
		// thread, and DoJob runs on the manager's thread.
		System.Random r = new System.Random();
		float myNumber = 0.0f;

		List<Vector3> theList = new List<Vector3>();
		for (int i=0; i<100000; i++) {
			Vector3 a = new Vector3((float)r.NextDouble(),(float)r.NextDouble(),(float)r.NextDouble()); 
			Vector3 b = new Vector3((float)r.NextDouble(),(float)r.NextDouble(),(float)r.NextDouble()); 
			theList.Add(Vector3.Lerp(Vector3.Cross(a, b), a, Mathf.Lerp(0.1f, 0.2f, 0.5f)));
			myNumber += theList[i].sqrMagnitude;
		}
		
		Debug.Log("My number is... " + myNumber);
	}
}

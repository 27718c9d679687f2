using UnityEngine;

public class TestJobBehaviour : MonoBehaviour {
    private ThreadedJob myJob;

	// Use this for initialization
	void Start () {
		// Queueing here spawns the manager object on first use.
		myJob = new TestJob();
		myJob.StartJob();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

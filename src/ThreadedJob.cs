/*
 * Base for work queued on ThreadedJobManager: StartJob enqueues the job, DoJob holds the work, and
 * CompleteJob sets IsComplete.
 */
using UnityEngine;

public abstract class ThreadedJob {

	public bool IsComplete { get; private set; }
	public string Name {get; private set;}

	public object SyncRoot = new object();
	public abstract void DoJob();
	
	public ThreadedJob(string name) {
		Name = name;
	}
	
	public ThreadedJob() {
		Name = "Unnamed Threaded Job";
	}

	public void CompleteJob() {
		IsComplete = true;
	}
	
	public void StartJob() {
		ThreadedJobManager.AddJob(this);
	}
}

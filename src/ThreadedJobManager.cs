using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
 
public class ThreadedJobManager : MonoBehaviour
{
	// Public thread settings.
	public System.Threading.ThreadPriority myPriority = System.Threading.ThreadPriority.Normal;
	public bool isBackground;
	
    // A list to be populated with jobs
    private List<ThreadedJob> jobList = new List<ThreadedJob>();
    // A lock for when accessing the above list
    private object syncRoot = new object();

    // THREAD STUFF
    // Thread variables
    private Thread myThread = null;
    private static ThreadedJobManager myThreadedJobManager;
    // A variable to make our thread stop on command
    private volatile bool shouldStop = false;
    
    private ThreadedJob currentJob;

    // TIMING HANDLING
    private Stopwatch myStopwatch = new Stopwatch();

	// Use the static call as lest as possible, because it may have to instantiate a new game object and therefore be super slow on first call.
	public static void AddJob(ThreadedJob job) {
		EnsureInstance();
		myThreadedJobManager.AddJobInstance(job);
	}
	
	private static void EnsureInstance() {
		if (myThreadedJobManager == null) {
			GameObject newgo = new GameObject("X. Threaded Job Manager");
			myThreadedJobManager = newgo.AddComponent<ThreadedJobManager>();
		}
	}
	
	public void AddJobInstance(ThreadedJob job) {
		// Both this and GetNextJob take syncRoot, since the list is touched by the main and worker
		// threads.
		lock(syncRoot) {
			jobList.Add(job);
		}
	}

    /// <summary>
    /// Removes and returns the oldest job, or null when empty.
    /// </summary>
    private ThreadedJob GetNextJob() {
        lock (syncRoot) {
            ThreadedJob theJob = null;
            if (jobList.Count > 0) {
                theJob = jobList[0];
                jobList.RemoveAt(0);
            }
            
            return theJob;
        }
    }

    // Use this for initialization
    void Start ()
    {
        if (myThreadedJobManager == null)
            myThreadedJobManager = this;
        // One worker thread per manager; jobs run one at a time, in queue order.
        myThread = new Thread(DoThread);
        myThread.Priority = myPriority;
        myThread.IsBackground = isBackground;
        myThread.Start();
    }

    void OnApplicationQuit()
    {
        // When app quits it does not allow the thread to finish so this is here to make it stop.
        shouldStop = true;
    }

    void OnDestroy()
    {
        // A destroyed manager's thread stops too, or each new manager would add another.
        shouldStop = true;
    }

    void DoThread()
    {
        // Polls the queue, sleeping 1 ms when empty so the idle loop does not spin at full speed.
        // A running job is not interrupted by shouldStop.
        while (!shouldStop) {            
            currentJob = GetNextJob();
            if (currentJob != null) {
                // Times each job.
                myStopwatch.Reset();
                myStopwatch.Start();
                currentJob.DoJob();
                myStopwatch.Stop();
            } else {
                Thread.Sleep(1);
            }
        }
    }
}

/*
 * The base for components driven by a RecycleableItem's start-up and shut-down. forceNormalStart
 * runs OnStartUp from Unity's Start with no item and seed 0, for objects used outside a pool.
 */
using UnityEngine;

public abstract class StartUpShutDownBehaviour : MonoBehaviour {
    public bool forceNormalStart = false;
    public virtual void Start() {
        if (forceNormalStart) {
            OnStartUp(null, 0);
        }
    }

    public virtual void OnStartUp(RecycleableItem ri, int seed) {
        if (MyTransform == null) {
            MyTransform = transform;
        }
        MyRecycleableItem = ri;
        MySeed = seed;
    }

    public virtual void OnShutDown() {

    }

    public Transform MyTransform { get; private set; }
    public int MySeed { get; private set; }
    public RecycleableItem MyRecycleableItem { get; private set; }
}

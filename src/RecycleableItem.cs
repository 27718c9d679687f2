/*
 * A pooled object whose life runs through its centre. InitialPrepRecycleable is called once when
 * the item is built, then repeated StartUpRecycleable and ShutDownRecycleable calls activate or
 * deactivate it and pass the event to each StartUpShutDownBehaviour, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecycleableItem : MonoBehaviour {

    public bool autoFindStartup = true;
    public List<StartUpShutDownBehaviour> startUpShutDownBehaviours = new List<StartUpShutDownBehaviour>();

    public virtual void InitialPrepRecycleable(RecyclingCentre homeCentre) {
        gameObject.SetActive(false);
        HomeCentre = homeCentre;
        MyTransform = transform;
        if (autoFindStartup) {
            startUpShutDownBehaviours.Clear();
            // Passing true includes inactive children, since the item is already deactivated at
            // this point.
            startUpShutDownBehaviours.AddRange(GetComponentsInChildren<StartUpShutDownBehaviour>(true));
        }
    }

    public virtual void StartUpRecycleable(Vector3 position, Quaternion rotation, int seed) {
        MyTransform.position = position;
        MyTransform.rotation = rotation;
        MySeed = seed;
        gameObject.SetActive(true);

        for (int i = 0; i < startUpShutDownBehaviours.Count; i++) {
            startUpShutDownBehaviours[i].OnStartUp(this, seed);
        }
    }

    public virtual void ShutDownRecycleable() {
        // Spawners may have reparented the item, so it moves back under its centre before it
        // returns to the inactive queue.
        MyTransform.parent = HomeCentre.MyTransform;
        gameObject.SetActive(false);
        HomeCentre.Deactivate(this);

        for (int i = 0; i < startUpShutDownBehaviours.Count; i++) {
            startUpShutDownBehaviours[i].OnShutDown();
        }
    }

    public RecyclingCentre HomeCentre { get; private set; }
    public Transform MyTransform { get; private set; }
    public int MySeed { get; private set; }
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base for components updated as a tree. Once per frame, a head runs its own DescentUpdate, then
/// each dependent's full update, then its AscentUpdate.
/// </summary>
public abstract class DependentMonoBehaviour : MonoBehaviour {
    /// <summary>
    /// This is the list of dependants of this component. These
    /// dependants get updated before the owning object regardless
    /// of the Script Execution Ordering rules.
    /// </summary>
    public List<DependentMonoBehaviour> dependents = new List<DependentMonoBehaviour>();

    /// <summary>
    /// This indicates whether this is the head of the hierarchy. By default
    /// this should be set to false. It may be specified that there are multiple
    /// heads of the dependency hierarchy. However, it should always be false
    /// for all components of that hierarchy.
    /// </summary>
    public bool isHead = false;

    /// <summary>
    /// Dictionary for getting a dependent by name.
    /// </summary>
    private Dictionary<string, DependentMonoBehaviour> dependantDict = new Dictionary<string, DependentMonoBehaviour>();

    /// <summary>
    /// The last frame when this performance was updated. This prevents
    /// an accidental double update of particular performances.
    /// </summary>
    private float lastFrameIndex;

    protected void Start() {
        foreach (DependentMonoBehaviour d in dependents) {
            // Keyed by GameObject name. Two dependents with the same name make Add throw, and so
            // does a null entry.
            dependantDict.Add(d.name, d);
        }
    }
    
    /// <summary>
    /// Return a dependent that is a child of this dependent.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public DependentMonoBehaviour GetChild(string name) {
        // Only direct dependents are found, and only after Start has filled the dictionary.
        if (dependantDict.ContainsKey(name))
            return dependantDict[name];
        throw new Exception(this.gameObject.name + " does not have a dependent named " + name);
    }

    public virtual void Update() {
        // Non-head components do nothing here; they run only when reached through a head.
        if (isHead) {
            DependentUpdate();
        }
    }

    /// <summary>
    /// Any time a dependent is updated, it calls this function first. This allows
    /// the update of each dependant individually and its dependants and so forth.
    /// But it prevents double updating of any particular.
    /// </summary>
    public void DependentUpdate() {
        // A dependent reached twice in one frame, from two parents or two heads, returns here.
        if (lastFrameIndex == Time.frameCount)
            return;
        // Set before recursing, so a cycle back to this component stops at the check above.
        lastFrameIndex = Time.frameCount;

        // Descent runs before any dependent updates; ascent runs only after all of them have
        // finished.
        DescentUpdate();
        foreach (DependentMonoBehaviour d in dependents) {
            d.DependentUpdate();
        }
        AscentUpdate();
    }
    
    public abstract void DescentUpdate();
    public abstract void AscentUpdate();
}

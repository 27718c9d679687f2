/*
 * An object pool found by its GameObject name through a static registry. Start registers the
 * centre and builds initialBuildOrder items, CreateNew takes the oldest inactive item and starts
 * it, and an item's ShutDownRecycleable returns it through Deactivate. When no item is inactive,
 * the pool grows by additionalOrderAllotments if allowed, and otherwise creation yields null.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecyclingCentre : MonoBehaviour {

    public RecycleableItem prefabToBuild;
    public int initialBuildOrder = 10;
    public bool allowAdditionalOrders = true;
    public int additionalOrderAllotments = 10;

    private Queue<RecycleableItem> _inactive = new Queue<RecycleableItem>();
    private List<RecycleableItem> _active = new List<RecycleableItem>();

    /// <summary>
    /// Static, so names must be unique across all loaded scenes. A centre leaves it when destroyed,
    /// so a centre of its name in a later scene can register.
    /// </summary>
    private static Dictionary<string, RecyclingCentre> staticRecyclingCentres = new Dictionary<string, RecyclingCentre>();

    public Transform MyTransform { get; private set; }

    public Queue<RecycleableItem> Inactive { get { return _inactive; } }

    public List<RecycleableItem> Active { get { return _active; } }

    public int NumberActive {
        get { return _active.Count; }
    }

    public int NumberInactive {
        get { return _inactive.Count; }
    }

    /// <summary>
    /// Items that are not active are ignored, so a second shut-down of the same item only logs and
    /// cannot queue it twice.
    /// </summary>
    public void Deactivate(RecycleableItem item) {
        if (!_active.Contains(item)) {
            Debug.Log("Cannot deactivate that item as it isn't active.");
            return;
        }

        _inactive.Enqueue(item);
        _active.Remove(item);
    }

    /// <summary>
    /// Returns null with no warning for an unknown name, unlike FindRecyclingCentre. The shorter
    /// overloads default to the origin, identity rotation and seed 0.
    /// </summary>
    public static RecycleableItem CreateNew(string RCName, Vector3 position, Quaternion rotation, int seed) {
        if (staticRecyclingCentres.ContainsKey(RCName)) {
            return staticRecyclingCentres[RCName].InstanceCreateNew(position, rotation, seed);
        }

        return null;
    }

    public static RecycleableItem CreateNew(string RCName) {
        return CreateNew(RCName, Vector3.zero, Quaternion.identity, 0);
    }

    public static RecycleableItem CreateNew(string RCName, Vector3 position) {
        return CreateNew(RCName, position, Quaternion.identity, 0);
    }

    public static RecycleableItem CreateNew(string RCName, Vector3 position, Quaternion rotation) {
        return CreateNew(RCName, position, rotation, 0);
    }

    public static RecyclingCentre FindRecyclingCentre(string RCName) {
        if (staticRecyclingCentres.ContainsKey(RCName)) {
            return staticRecyclingCentres[RCName];
        } else {
            Debug.LogWarning(RCName + " is not a valid recycling centre. Be sure you are instantiating it before trying to access it.");
            return null;
        }
    }

    protected RecycleableItem InstanceCreateNew(Vector3 position, Quaternion rotation, int seed) {
        // With allotments of 10 and no inactive items, ten new items are built and the first is
        // handed out, leaving nine queued.
        if (_inactive.Count == 0) {
            if (!allowAdditionalOrders) {
                return null;
            }

            if (additionalOrderAllotments < 1) {
                return null;
            }

            AllocateUnits(additionalOrderAllotments);
        }

        RecycleableItem newItem = _inactive.Dequeue();
        newItem.StartUpRecycleable(position, rotation, seed);
        _active.Add(newItem);

        return newItem;
    }

    public virtual void Start() {
        MyTransform = transform;
        // A centre whose name is already registered destroys itself without building anything.
        if (staticRecyclingCentres.ContainsKey(name)) {
            Debug.Log(name + ": Cannot start this recycling centre because another of the same name exists.");
            Destroy(gameObject);
            return;
        }

        staticRecyclingCentres.Add(name, this);
        AllocateUnits(initialBuildOrder);
    }

    void OnDestroy() {
        RecyclingCentre registered;
        // Ownership is checked so that a duplicate destroyed in Start cannot unregister the centre
        // that holds the name.
        if (staticRecyclingCentres.TryGetValue(name, out registered) && registered == this) {
            staticRecyclingCentres.Remove(name);
        }
    }

    protected virtual void AllocateUnits(int number) {
        for (int i = 0; i < number; i++) {
            AllocateSingleUnit(prefabToBuild);
        }
    }

    protected void AllocateSingleUnit(RecycleableItem prefab) {
        RecycleableItem newItem = (RecycleableItem)Instantiate(prefab);
        // Preparing comes before parenting because InitialPrepRecycleable sets the MyTransform
        // used on the next line.
        newItem.InitialPrepRecycleable(this);
        newItem.MyTransform.parent = MyTransform;
        _inactive.Enqueue(newItem);
    }

    public void ForceRecycleAll() {
        // Each shut-down removes item 0 from _active through Deactivate, so the list shrinks until
        // it is empty.
        while (_active.Count != 0) {
            _active[0].ShutDownRecycleable();
        }
    }

}

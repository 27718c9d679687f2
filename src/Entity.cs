/*
 * Gives a scene object an identity that beats and casting can look up. Static tables index every
 * registered entity by its Guid, by its unique label if one is set, and by each of its tags; Start
 * adds an entity while playing and OnDestroy removes it. Each entity also owns a record library
 * and a list of beats. It heaps those beats once, on the first update after a Lump becomes active.
 * An entity can be engaged in only one beat at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class Entity : MonoBehaviour
{
	static Dictionary<Guid, Entity> _entitiesByGUID = new Dictionary<Guid, Entity>(new MyGuidComparer());
	static Dictionary<string, List<Entity>> _entityListsByTag = new Dictionary<string, List<Entity>>();
	static Dictionary<string, Entity> _entitiesByLabel = new Dictionary<string, Entity>();
	
	private RecordsLibrary _records = new RecordsLibrary();
	/// <summary>
	/// Each instance draws its own Guid, which keys the registry in AddNewEntity.
	/// </summary>
	private Guid _guid = Guid.NewGuid();
	private BeatRoot _beatEngagedIn;
	private bool _initialised = false;

	public string uniqueLabel;
	public Transform MyTransform { get; private set; }
	public GameObject controlRoot;

	public List<BeatRoot> _ownedBeats = new List<BeatRoot>();
	public List<string> tags = new List<string>();


	public Guid guid
	{
		get { return _guid; }
	}

	public RecordsLibrary records
	{
		get { return _records; }
	}

	public BeatRoot BeatEngagedIn
	{
		get
		{
			return _beatEngagedIn;
		}
		// A new beat may be set only when there is none or the current one has completed;
		// otherwise the setter throws.
		set
		{
			// Check it isn't already engaged, and isn't being told to be engaged in null...
			if (_beatEngagedIn == null || _beatEngagedIn.Completed)
				_beatEngagedIn = value;
			else
				throw new Exception(gameObject.name + ", error: still engaged in a beat and someone is trying to engage us in another.");
		}
	}

	public void AddTag(string newTag)
	{
		// Updates both this entity's list and the shared tag index, in edit mode too.
		tags.Add(newTag);
		AddTagForEntity(this, newTag);
	}

	public T FindComponentInControlRoot<T>() where T : MonoBehaviour
	{
		// Both failures log a warning and return null, so callers must check the result.
		if (controlRoot == null)
		{
			Debug.LogWarning(name + " : entity has no control root, but we are searching for a component " + typeof(T) + ".");
			return null;
		}

		// Searches the control root itself and its descendants.
		T comp = controlRoot.GetComponentInChildren<T>();
		if (comp == null)
		{
			Debug.LogWarning(name + " : entity control root has no component " + typeof(T) + ".");
			return null;
		}

		return comp;
	}

	public void AssignControlRoot(GameObject newControlRoot)
	{
		controlRoot = newControlRoot;
	    MyTransform = controlRoot.transform;
	}


	void Start()
	{
        // With ExecuteInEditMode, Start also runs in the editor, so registration is limited to
        // play mode.
        if (Application.isPlaying)
            AddNewEntity(this);

        // Without a control root, MyTransform falls back to the entity's own transform.
        if (controlRoot != null)
		    MyTransform = controlRoot.transform;
		else
			MyTransform = this.transform;
	}
	
	void Update()
	{
		// Retried every frame until it succeeds, so it does not matter whether the Lump's Start
		// ran before this entity's.
		if (Application.isPlaying && !_initialised)
			AttemptInitialise();
	}

	void OnDestroy()
	{
		if (Application.isPlaying)
			RemoveEntity(this);
	}

	private void AttemptInitialise()
	{
		if (!Lump.IsInitialised)
			return;

		// Each owned beat is heaped once; _initialised then stops further attempts.
		foreach (BeatRoot br in _ownedBeats)
		{
			Lump.AddBeatToHeap(br);
		}

		_initialised = true;
	}

	private void CorrectOwnedBeats()
	{
		// First, ensure we're correct about what our children say they are.
		foreach (Transform child in transform)
		{
			// Only direct children are scanned, and each child beat is told that this entity owns
			// it.
			BeatRoot childBeat = child.gameObject.GetComponent<BeatRoot>();
			if (childBeat != null)
			{
				childBeat.CorrectOwningEntity(this);
				if (!_ownedBeats.Contains(childBeat))
					_ownedBeats.Add(childBeat);
			}
		}
		// Next, ensure we're correct that all our children are beats.
		for (int i = 0; i < _ownedBeats.Count; ++i)
		{
			if (_ownedBeats[i] == null)
			{
				_ownedBeats.RemoveAt(i);
				--i;
			}
			else if (_ownedBeats[i].transform.parent != transform)
			{
				// Beats moved to another parent lose their owner as well as their place in the
				// list.
				_ownedBeats[i].owningEntity = null;
				_ownedBeats.RemoveAt(i);
				--i;
			}
		}
	}

	static public Entity GetEntityByGuid(Guid guid)
	{
		// The indexer throws KeyNotFoundException for a Guid that is not registered.
		return _entitiesByGUID[guid];
	}

	static public Entity GetEntityByUniqueLabel(string uniqueLabel)
	{
		if (!_entitiesByLabel.ContainsKey(uniqueLabel))
			throw new Exception("Label is not found: " + uniqueLabel);

		return _entitiesByLabel[uniqueLabel];
	}

	static public List<Entity> GetEntitiesByTag(string tag)
	{
		if (!_entityListsByTag.ContainsKey(tag))
			throw new Exception("Tag is not found: " + tag);

		return _entityListsByTag[tag];
	}

	static public List<Guid> GetEntityGUIDsByTag(string tag)
	{
		List<Entity> entities = GetEntitiesByTag(tag);
		List<Guid> outputList = new List<Guid>();
		foreach (Entity e in entities)
			outputList.Add(e.guid);
		return outputList;
	}

	static public Guid GetEntityGUIDByUniqueLabel(string uniqueLabel)
	{
		return GetEntityByUniqueLabel(uniqueLabel).guid;
	}
	
	static public void CleanAllLists()
	{
		throw new NotImplementedException("That isn't implemented. Don't be daft.");
	}

	static public void AddNewEntity(Entity newEntity)
	{
		if (_entitiesByGUID.ContainsKey(newEntity.guid))
			throw new Exception("Duplication of GUIDs detected. Kaboom.");

        // An empty label skips the label table, so several unlabelled entities can coexist.
        if (newEntity.uniqueLabel.Length > 0)
        {
		    if (_entitiesByLabel.ContainsKey(newEntity.uniqueLabel))
			    throw new Exception("Not a unique label: " + newEntity.uniqueLabel);

		    _entitiesByLabel.Add(newEntity.uniqueLabel, newEntity);
        }

		// The Guid entry is added only after the label check passes, so a label clash leaves the
		// entity out of every table.
		_entitiesByGUID.Add(newEntity.guid, newEntity);

		foreach (string tag in newEntity.tags)
			AddTagForEntity(newEntity, tag);
	}

	static public void AddTagForEntity(Entity entity, string tag)
	{
		// A tag list is created on first use and kept even after it empties.
		if (_entityListsByTag.ContainsKey(tag))
		{
			_entityListsByTag[tag].Add(entity);
		}
		else
		{
			List<Entity> list = new List<Entity>();
			list.Add(entity);
			_entityListsByTag.Add(tag, list);
		}
	}

	static public void RemoveEntity(Entity entity)
	{
		// Missing entries are logged rather than thrown, so removing an entity that was never
		// registered still completes.
		if (!_entitiesByGUID.ContainsKey(entity.guid))
			Debug.Log("There are no entities under guid '" + entity.guid + "'. Was the entity '" + entity.gameObject.name + "' added correctly?");
		else
			_entitiesByGUID.Remove(entity.guid);

        if (entity.uniqueLabel != string.Empty)
        {
	    	if (!_entitiesByLabel.ContainsKey(entity.uniqueLabel))
		    	Debug.Log("There are no entities under label '" + entity.uniqueLabel + "'. Was the entity '" + entity.gameObject.name + "' added correctly?");
		    else
			    _entitiesByLabel.Remove(entity.uniqueLabel);
        }

		foreach (string tag in entity.tags)
		{
			if (!_entityListsByTag.ContainsKey(tag))
				Debug.Log("There are no entities under tag '" + tag + "'. Was the entity '" + entity.gameObject.name + "' added correctly?");
			else
				_entityListsByTag[tag].Remove(entity);
		}
	}
}

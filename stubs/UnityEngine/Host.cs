// Stand-in for the Unity engine's player loop, driven by the host (the example or a test) instead of Unity:
// Host.Frame runs one frame in Unity's order, Host.Run runs several until Application.Quit, Host.EndRun
// sends OnApplicationQuit, Host.Clear empties the scene, and Host.KeepAsPrefab keeps an object out of it.
// Cloner does Instantiate's copy of a hierarchy and of the fields Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static float fixedAccumulator;

		/// <summary>Exceptions thrown by the project's message methods; as in Unity they are logged and the frame goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; private set; }
		public static bool RunEnded { get; private set; }
		/// <summary>Set by Debug.Break; Run stops while it is set, and the host may clear it.</summary>
		public static bool Paused;
		/// <summary>Other stand-ins reset their host-set state here when the scene is cleared.</summary>
		public static event Action Cleared;
		/// <summary>Other stand-ins end their one-frame state here (key edges).</summary>
		public static event Action FrameEnded;

		internal static void Register(GameObject gameObject)
		{
			objects.Add(gameObject);
		}

		/// <summary>Keeps a GameObject and its children out of the running scene, as a prefab asset is.</summary>
		public static void KeepAsPrefab(GameObject prefab)
		{
			prefab.isPrefab = true;
		}

		/// <summary>Every live component of that type, prefabs' included, in the order their objects were made.</summary>
		internal static T[] Components<T>() where T : Component
		{
			return objects.SelectMany(o => o.GetComponents<T>()).ToArray();
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		/// <summary>Runs one frame of the given step: Start, FixedUpdate steps, Update, coroutines, LateUpdate, OnGUI, destroys.</summary>
		public static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			foreach (MonoBehaviour behaviour in Live(false))
			{
				if (!behaviour.started && Alive(behaviour))
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			float frameDelta = Time.deltaTime;
			fixedAccumulator += frameDelta;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				foreach (GameObject gameObject in objects.Where(o => o.activeInHierarchy).ToArray())
					foreach (Component component in gameObject.components.ToArray())
						component.EngineFixedStep(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			CallAll("Update");
			foreach (MonoBehaviour behaviour in Live(true))
			{
				foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
				{
					if (coroutine.startFrame != Time.frameCount && Ready(coroutine.waitingFor))
						Advance(coroutine);
					if (coroutine.done)
						behaviour.coroutines.Remove(coroutine);
				}
			}
			CallAll("LateUpdate");
			CallAll("OnGUI");
			ProcessDestroys();
			if (FrameEnded != null)
				FrameEnded();
		}

		/// <summary>Runs up to the given number of frames, stopping once Application.Quit or Debug.Break is called; returns the frames run.</summary>
		public static int Run(int frames, float dt)
		{
			int run = 0;
			while (run < frames && !QuitRequested && !Paused)
			{
				Frame(dt);
				run++;
			}
			return run;
		}

		/// <summary>Ends the run as Unity does when the player quits: OnApplicationQuit on every live behaviour.</summary>
		public static void EndRun()
		{
			if (RunEnded)
				return;
			RunEnded = true;
			foreach (GameObject gameObject in objects.Where(o => !o.isPrefab).ToArray())
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
					Call(behaviour, "OnApplicationQuit");
		}

		internal static void Quit()
		{
			QuitRequested = true;
			EndRun();
		}

		/// <summary>Ends the run if it has not ended, destroys every object and resets the engine's state for the next scene.</summary>
		public static void Clear()
		{
			EndRun();
			destroyQueue.AddRange(objects.Where(o => o.transform.parent == null));
			ProcessDestroys();
			objects.Clear();
			destroyQueue.Clear();
			Exceptions.Clear();
			fixedAccumulator = 0f;
			QuitRequested = false;
			RunEnded = false;
			Paused = false;
			Time.Reset();
			if (Cleared != null)
				Cleared();
		}

		static bool Alive(MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static MonoBehaviour[] Live(bool startedOnly)
		{
			return objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && !b.destroyed && (!startedOnly || b.started)).ToArray();
		}

		static void CallAll(string methodName)
		{
			foreach (MonoBehaviour behaviour in Live(true))
				if (Alive(behaviour))
					Call(behaviour, methodName);
		}

		static void Call(MonoBehaviour behaviour, string methodName)
		{
			MethodInfo method = FindMessage(behaviour.GetType(), methodName, 0);
			if (method == null)
				return;
			try
			{
				object result = method.Invoke(behaviour, null);
				if (result is IEnumerator)
					behaviour.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException);
			}
		}

		/// <summary>The message method of that name on the most derived class that declares one, whatever its visibility.</summary>
		internal static MethodInfo FindMessage(Type type, string methodName, int parameterCount)
		{
			string key = type.FullName + "." + methodName + "/" + parameterCount;
			MethodInfo found;
			if (messages.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameterCount);
			}
			messages[key] = found;
			return found;
		}

		static bool Ready(object waitingFor)
		{
			if (waitingFor is AsyncOperation)
				return ((AsyncOperation)waitingFor).isDone;
			if (waitingFor is Coroutine)
				return ((Coroutine)waitingFor).done;
			return true;
		}

		/// <summary>Runs a coroutine to its next yield; a yielded IEnumerator runs nested.</summary>
		internal static void Advance(Coroutine coroutine)
		{
			coroutine.startFrame = Time.frameCount;
			while (!coroutine.done)
			{
				IEnumerator top = coroutine.routines.Peek();
				if (!top.MoveNext())
				{
					coroutine.routines.Pop();
					continue;
				}
				if (top.Current is IEnumerator)
				{
					coroutine.routines.Push((IEnumerator)top.Current);
					continue;
				}
				coroutine.waitingFor = top.Current;
				return;
			}
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in batch)
				{
					if (obj.destroyed)
						continue;
					if (obj is GameObject)
						DestroyGameObject((GameObject)obj);
					else if (obj is Component)
						DestroyComponent((Component)obj);
					else
						obj.destroyed = true;
				}
			}
		}

		static void DestroyGameObject(GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform)
				DestroyGameObject(child.gameObject);
			foreach (Component component in gameObject.components.ToArray())
				DestroyComponent(component);
			Transform parent = gameObject.transform.parent;
			if (parent != null)
				parent.children.Remove(gameObject.transform);
			gameObject.destroyed = true;
			objects.Remove(gameObject);
		}

		static void DestroyComponent(Component component)
		{
			if (component is MonoBehaviour && !component.gameObject.isPrefab)
				Call((MonoBehaviour)component, "OnDestroy");
			component.destroyed = true;
			if (!(component is Transform))
				component.gameObject.components.Remove(component);
		}
	}

	/// <summary>Instantiate's copy: the hierarchy is cloned, components made fresh, then the serialized fields copied.</summary>
	static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, 0);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.SetActive(source.activeSelf);
			copy.layer = source.layer;
			copy.tag = source.tag;
			if (parent != null)
			{
				copy.transform.parent = parent;
				copy.transform.localPosition = source.transform.localPosition;
				copy.transform.localRotation = source.transform.localRotation;
			}
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (component is Transform || component.destroyed)
					continue;
				Component made = GameObject.Create(component.GetType());
				copy.Attach(made);
				map[component] = made;
			}
			foreach (Transform child in source.transform)
				CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
						yield return field;
				}
			}
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo field in SerializedFields(to.GetType()))
			{
				object value = Map(field.GetValue(from), map, depth);
				if (value != Skip)
					field.SetValue(to, value);
			}
		}

		/// <summary>As Unity's serializer does, a new component's serialized strings, arrays, lists and serializable classes are never null.</summary>
		internal static void FillSerialized(object target, int depth)
		{
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				Type type = field.FieldType;
				if (field.GetValue(target) != null || depth > 7)
					continue;
				if (type == typeof(string))
					field.SetValue(target, "");
				else if (type.IsArray)
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					field.SetValue(target, Activator.CreateInstance(type));
				else if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
				{
					object value = Activator.CreateInstance(type);
					FillSerialized(value, depth + 1);
					field.SetValue(target, value);
				}
			}
		}

		static object Map(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (depth > 7 || value is Delegate)
				return Skip;
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					{
					object item = Map(source.GetValue(i), map, depth + 1);
					copy.SetValue(item == Skip ? source.GetValue(i) : item, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object mapped = Map(item, map, depth + 1);
					copy.Add(mapped == Skip ? item : mapped);
				}
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return Skip;
		}
	}
}

// Stand-in for the iTween tweening plug-in: ShakePosition, MoveTo, MoveUpdate, Stop and Hash. A running
// tween is an iTween component on its target that moves the object in Update and destroys itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind
	{
		None,
		Shake,
		Move,
	}

	[SerializeField]
	Kind kind;
	[SerializeField]
	bool isLocal;
	[SerializeField]
	float time;
	[SerializeField]
	float delay;
	[SerializeField]
	float elapsed;
	[SerializeField]
	bool running;
	[SerializeField]
	Vector3 amount;
	[SerializeField]
	Vector3 start;
	[SerializeField]
	Vector3 target;
	bool stopped;

	/// <summary>Key/value pairs (key, value, key, value...) for the tween calls; keys are matched without regard to case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args == null)
			return table;
		if (args.Length % 2 != 0)
			Debug.LogError("iTween.Hash: an odd number of arguments; the last one is ignored");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			object key = args[i] is string ? ((string)args[i]).ToLowerInvariant() : args[i];
			if (key != null)
				table[key] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Shakes the position ("amount" Vector3, "time" float seconds, "islocal" bool, "delay" float): each frame
	/// it sits at a random offset within ±amount of where it started, the offset shrinking to zero; at the
	/// end it is put back where it started.
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		if (target == null)
			return;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.Shake;
		tween.amount = GetVector(args, "amount", Vector3.zero);
		tween.isLocal = GetBool(args, "islocal", false);
		tween.time = GetFloat(args, "time", 1f);
		tween.delay = GetFloat(args, "delay", 0f);
	}

	/// <summary>
	/// Moves to "position" (Vector3, or a Transform's position) over "time" seconds, easing in and out, after
	/// "delay" seconds; "islocal" moves the local position. It starts from wherever the object is when the delay ends.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null)
			return;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = Kind.Move;
		tween.isLocal = GetBool(args, "islocal", false);
		tween.target = GetVector(args, "position", tween.Current());
		tween.time = GetFloat(args, "time", 1f);
		tween.delay = GetFloat(args, "delay", 0f);
	}

	/// <summary>
	/// Called every frame: moves the object a step toward "position" (Vector3 or Transform), the fraction
	/// Time.deltaTime / "time" of the remaining way, so it eases in over about "time" seconds; "islocal" as in MoveTo.
	/// </summary>
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		if (target == null)
			return;
		bool local = GetBool(args, "islocal", false);
		Transform t = target.transform;
		Vector3 current = local ? t.localPosition : t.position;
		Vector3 goal = GetVector(args, "position", current);
		float duration = GetFloat(args, "time", 1f);
		Vector3 next = duration > 0f ? Vector3.Lerp(current, goal, Time.deltaTime / duration) : goal;
		if (local)
			t.localPosition = next;
		else
			t.position = next;
	}

	/// <summary>Stops every tween on the target where it is now and removes them.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
			return;
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Finish();
	}

	void Update()
	{
		if (stopped)
			return;
		if (kind == Kind.None)
		{
			Finish();
			return;
		}
		float dt = Time.deltaTime;
		if (!running)
		{
			delay -= dt;
			if (delay > 0f)
				return;
			running = true;
			start = Current();
			// The part of this frame's step past the end of the delay counts as tween time.
			elapsed = -delay;
		}
		else
		{
			elapsed += dt;
		}

		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (kind == Kind.Shake)
		{
			if (t >= 1f)
			{
				Apply(start);
				Finish();
				return;
			}
			float decay = 1f - t;
			Vector3 offset = new Vector3(
				UnityEngine.Random.Range(-amount.x, amount.x),
				UnityEngine.Random.Range(-amount.y, amount.y),
				UnityEngine.Random.Range(-amount.z, amount.z));
			Apply(start + offset * decay);
		}
		else
		{
			float eased = t * t * (3f - 2f * t);
			Apply(Vector3.Lerp(start, target, eased));
			if (t >= 1f)
			{
				Apply(target);
				Finish();
			}
		}
	}

	void Finish()
	{
		stopped = true;
		Destroy(this);
	}

	Vector3 Current()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	void Apply(Vector3 value)
	{
		if (isLocal)
			transform.localPosition = value;
		else
			transform.position = value;
	}

	static bool TryGet(Hashtable args, string key, out object value)
	{
		value = null;
		if (args == null)
			return false;
		foreach (DictionaryEntry entry in args)
		{
			if (entry.Key is string && string.Equals((string)entry.Key, key, StringComparison.OrdinalIgnoreCase))
			{
				value = entry.Value;
				return true;
			}
		}
		return false;
	}

	static float GetFloat(Hashtable args, string key, float fallback)
	{
		object value;
		if (!TryGet(args, key, out value) || value == null)
			return fallback;
		return Convert.ToSingle(value);
	}

	static bool GetBool(Hashtable args, string key, bool fallback)
	{
		object value;
		if (!TryGet(args, key, out value) || value == null)
			return fallback;
		return Convert.ToBoolean(value);
	}

	static Vector3 GetVector(Hashtable args, string key, Vector3 fallback)
	{
		object value;
		if (!TryGet(args, key, out value) || value == null)
			return fallback;
		if (value is Vector3)
			return (Vector3)value;
		if (value is Transform)
			return ((Transform)value).position;
		if (value is Vector2)
			return (Vector2)value;
		return fallback;
	}
}

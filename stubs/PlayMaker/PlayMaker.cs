// Stand-in for the PlayMaker plug-in (HutongGames.PlayMaker): the action base class and the value types the
// project's actions use, and PlayMakerFSM, a small real state machine whose states the host builds in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// One action of a state. The FSM sets Fsm, calls OnEnter when the state is entered, OnUpdate each frame
	/// until the action calls Finish, and OnExit when the state is left.
	/// </summary>
	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }

		public bool Finished { get; internal set; }

		/// <summary>The editor's default values; the FSM does not call it, the host may.</summary>
		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		public void Finish()
		{
			Finished = true;
		}

		public void LogWarning(string text)
		{
			Debug.LogWarning(text);
		}
	}

	/// <summary>The running machine as its actions see it: its owner GameObject.</summary>
	public class Fsm
	{
		readonly PlayMakerFSM component;

		internal Fsm(PlayMakerFSM component)
		{
			this.component = component;
		}

		public GameObject GameObject
		{
			get { return component != null ? component.gameObject : null; }
		}

		/// <summary>The owner when the owner-default says UseOwner, otherwise its GameObject; null for none.</summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null)
				return null;
			return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject;
		}
	}

	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}

	/// <summary>An action's GameObject parameter: the FSM's owner (the default) or a given GameObject.</summary>
	[Serializable]
	public class FsmOwnerDefault
	{
		[SerializeField]
		OwnerDefaultOption ownerOption = OwnerDefaultOption.UseOwner;
		[SerializeField]
		GameObject gameObject;

		public FsmOwnerDefault()
		{
		}

		/// <summary>Host-side: a parameter that names the given GameObject (SpecifyGameObject).</summary>
		public FsmOwnerDefault(GameObject gameObject)
		{
			ownerOption = OwnerDefaultOption.SpecifyGameObject;
			this.gameObject = gameObject;
		}

		public OwnerDefaultOption OwnerOption
		{
			get { return ownerOption; }
			set { ownerOption = value; }
		}

		public GameObject GameObject
		{
			get { return gameObject; }
			set { gameObject = value; }
		}
	}

	[Serializable]
	public class FsmFloat
	{
		[SerializeField]
		float value;

		public FsmFloat()
		{
		}

		public FsmFloat(float value)
		{
			this.value = value;
		}

		public float Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public static implicit operator FsmFloat(float value)
		{
			return new FsmFloat(value);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[Serializable]
	public class FsmBool
	{
		[SerializeField]
		bool value;

		public FsmBool()
		{
		}

		public FsmBool(bool value)
		{
			this.value = value;
		}

		public bool Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public static implicit operator FsmBool(bool value)
		{
			return new FsmBool(value);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category)
		{
		}
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type0)
		{
		}
	}
}

/// <summary>
/// The host of PlayMaker actions: named states, each with its actions and its transitions (event name to
/// state name). The first state added is the start state, entered at Start. SendEvent follows the active
/// state's transition for the event; entering a state calls OnExit on the old state's actions, then OnEnter
/// on the new one's; each frame OnUpdate runs for the actions that have not finished. When every action of
/// the active state has finished, the built-in "FINISHED" event is sent, as in PlayMaker.
/// </summary>
public class PlayMakerFSM : MonoBehaviour
{
	public const string FinishedEvent = "FINISHED";
	const int MaxTransitionDepth = 100;

	class State
	{
		public string name;
		public FsmStateAction[] actions;
		public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
	}

	readonly List<State> states = new List<State>();
	State active;
	bool entered;
	int depth;
	Fsm fsm;

	/// <summary>The machine its actions see; its owner is this component's GameObject.</summary>
	public Fsm Fsm
	{
		get
		{
			if (fsm == null)
				fsm = new Fsm(this);
			return fsm;
		}
	}

	/// <summary>The active state's name, or null before the start state is entered.</summary>
	public string ActiveStateName
	{
		get { return active != null ? active.name : null; }
	}

	/// <summary>
	/// Host-side: adds a state with its actions (each gets this FSM's Fsm). The first state added is the start state.
	/// As PlayMaker's saved action data does, a public Fsm parameter left null (as Reset leaves it) gets its
	/// default: the owner for an FsmOwnerDefault, 0 or false for an FsmFloat or FsmBool.
	/// </summary>
	public void AddState(string name, params FsmStateAction[] actions)
	{
		if (FindState(name) != null)
			throw new ArgumentException("The FSM already has a state named " + name);
		State state = new State();
		state.name = name;
		state.actions = actions ?? new FsmStateAction[0];
		foreach (FsmStateAction action in state.actions)
		{
			action.Fsm = Fsm;
			foreach (FieldInfo field in action.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = field.FieldType;
				if (field.GetValue(action) == null && (type == typeof(FsmOwnerDefault) || type == typeof(FsmFloat) || type == typeof(FsmBool)))
					field.SetValue(action, Activator.CreateInstance(type));
			}
		}
		states.Add(state);
	}

	/// <summary>Host-side: in state fromState, the event eventName leads to state toState.</summary>
	public void AddTransition(string fromState, string eventName, string toState)
	{
		State state = FindState(fromState);
		if (state == null)
			throw new ArgumentException("The FSM has no state named " + fromState);
		state.transitions[eventName] = toState;
	}

	/// <summary>Sends the event to every live FSM (enabled, on an active object in the scene).</summary>
	public static void BroadcastEvent(string fsmEventName)
	{
		foreach (PlayMakerFSM target in Host.Components<PlayMakerFSM>())
		{
			if (target && target.isActiveAndEnabled)
				target.SendEvent(fsmEventName);
		}
	}

	/// <summary>Follows the active state's transition for the event, if it has one, and enters the new state.</summary>
	public void SendEvent(string eventName)
	{
		EnterStartState();
		if (active == null || eventName == null)
			return;
		string toState;
		if (!active.transitions.TryGetValue(eventName, out toState))
			return;
		State next = FindState(toState);
		if (next == null)
		{
			Debug.LogWarning(name + ": event " + eventName + " leads to a missing state " + toState);
			return;
		}
		ChangeState(next);
	}

	void Start()
	{
		EnterStartState();
	}

	void Update()
	{
		State state = active;
		if (state == null)
			return;
		foreach (FsmStateAction action in state.actions)
		{
			if (active != state)
				return;
			if (!action.Finished)
				action.OnUpdate();
		}
		if (active == state)
			CheckFinished(state);
	}

	void EnterStartState()
	{
		if (entered || states.Count == 0)
			return;
		entered = true;
		ChangeState(states[0]);
	}

	State FindState(string stateName)
	{
		return states.Find(s => s.name == stateName);
	}

	void ChangeState(State next)
	{
		if (depth >= MaxTransitionDepth)
		{
			Debug.LogError(name + ": more than " + MaxTransitionDepth + " transitions at once, stopped at state " + next.name);
			return;
		}
		depth++;
		try
		{
			State previous = active;
			if (previous != null)
			{
				foreach (FsmStateAction action in previous.actions)
					action.OnExit();
			}
			active = next;
			foreach (FsmStateAction action in next.actions)
			{
				action.Fsm = Fsm;
				action.Finished = false;
			}
			foreach (FsmStateAction action in next.actions)
			{
				if (active != next)
					return;
				action.OnEnter();
			}
			if (active == next)
				CheckFinished(next);
		}
		finally
		{
			depth--;
		}
	}

	void CheckFinished(State state)
	{
		foreach (FsmStateAction action in state.actions)
		{
			if (!action.Finished)
				return;
		}
		string toState;
		if (!state.transitions.TryGetValue(FinishedEvent, out toState))
			return;
		State next = FindState(toState);
		if (next != null)
			ChangeState(next);
	}
}

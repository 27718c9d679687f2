using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the editor's and the engine's part for a test: builds objects as the editor would, runs
/// frames, reads what the scene logged, and clears the scene afterwards.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly StringWriter console = new StringWriter();
	readonly TextWriter previous = Console.Out;

	protected SceneTest()
	{
		Host.Clear();
		Console.SetOut(console);
	}

	public virtual void Dispose()
	{
		Host.Clear();
		Console.SetOut(previous);
	}

	protected string Log
	{
		get { return console.ToString(); }
	}

	protected static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T>();
	}

	protected static void Frames(int count, float dt = 1f / 60f)
	{
		for (int i = 0; i < count; i++)
			Host.Frame(dt);
	}

	/// <summary>A beat under its owner, made ready as the editor's tools did.</summary>
	protected static Beat MakeBeat(Component owner, string name)
	{
		Beat beat = Add<Beat>(name, owner.transform);
		beat.EnsureChildrenAreCorrect();
		return beat;
	}

	protected static Entity MakeEntity(string name, params string[] tags)
	{
		Entity entity = Add<Entity>(name);
		entity.tags.AddRange(tags);
		return entity;
	}
}

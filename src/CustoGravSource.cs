/*
 * Abstract base for gravity sources, kept in one static registry shared by every subclass. Each
 * source registers itself in Start and then calls the subclass's Init. Objects ask for the nearest
 * source, measured by the subclass's GetDistanceToThisSource, and receive a fixed-size
 * acceleration toward that source's position. Destroyed sources are pruned from the registry
 * during the search.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CustoGravSource : MonoBehaviour {
	private const float Grav_Constant = 6f;

	private static List<CustoGravSource> sources = new List<CustoGravSource>();

	public Transform MyTransform { get; private set; }
	/// <summary>
	/// The acceleration does not depend on distance, and ForceMode.Acceleration makes it
	/// independent of the body's mass.
	/// </summary>
	public float accelerationDueToGrav = 13;
	
	void Start()
	{
		MyTransform = transform;
		// The Contains check keeps a source from being listed twice.
		if (!sources.Contains(this))
		{
			sources.Add(this);
		}
		Init();
	}

	public abstract void Init();

	public void ApplyGravityToObj(Rigidbody rb, float multiplier)
	{
		// The pull always points at the transform position, although the source is chosen by the
		// subclass's own distance measure.
		Vector3 direction = MyTransform.position - rb.position;
		Vector3 force = accelerationDueToGrav * multiplier * direction.normalized;
		rb.AddForce(force, ForceMode.Acceleration);
	}

	public static CustoGravSource FindNearestGravSource(Vector3 point)
	{
		float closestDistance = 0;
		int closestIndex = -1;
		for (int i = 0; i < sources.Count; i++)
		{
			// Destroyed Unity objects compare equal to null, so they are removed here; the i--
			// rechecks the element that shifts into slot i.
			if (sources[i] == null)
			{
				sources.RemoveAt(i);
				i--;
			}
			else
			{
				float thisDistance = sources[i].GetDistanceToThisSource(point);
				// The first live source is always taken; ties keep the earlier one because the
				// comparison is strict.
				if (closestIndex == -1 || thisDistance < closestDistance)
				{
					closestIndex = i;
					closestDistance = thisDistance;
				}
			}
		}
		if (closestIndex != -1)
		{
			return sources[closestIndex];
		}

		else
		{
			// With no live sources, ApplyGravityAllSources applies nothing.
			return null;
		}
	}

	public static void ApplyGravityAllSources(Rigidbody rb, float multiplier)
	{
		CustoGravSource closest = FindNearestGravSource(rb.position);
		
		if (closest != null)
		{
			closest.ApplyGravityToObj(rb, multiplier);
		}
	}
	
	public abstract float GetDistanceToThisSource(Vector3 point);
}

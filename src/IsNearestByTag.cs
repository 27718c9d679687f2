using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu(GaneshaComponentMenu.ConditionRoot + "Is Nearest by Tag")]
public class IsNearestByTag : Condition {
	/// <summary>
	/// Which actor should be considered to calculate the distance from?
	/// </summary>
	public string roleRelativeTo = "me";
	
	/// <summary>
	/// Which actors (by role) should be considered? They have to be one of the nearest.
	/// </summary>
	public string roleToConsider = "other";
	
	/// <summary>
	/// Which tag should all the other targets of consideration share with the role to consider?
	/// </summary>
	public string expectedTag = "atagsanshash";
	
	protected override bool InternalEvaluate (Dictionary<string, Entity> actors)
	{
		// we must check that the role of consideration has the correct tag in order to move forward
		bool correctTag = false;
		foreach (string tag in actors[roleToConsider].tags) {
			if (tag == expectedTag)
				correctTag = true;
		}
		// Throws rather than returning false when the actor in roleToConsider lacks expectedTag.
		if (!correctTag)
			throw new System.Exception("The actor in that role does not have the indicated tag. This is likely a logic error in your conditions. Check that you know what you're doing, foo'.");
		
		// find the nearest
		float shortestDistance = 0;
		int indexOfNearest = -1;
		List<Entity> candidates = Entity.GetEntitiesByTag(expectedTag);
		for (int a = 0; a < candidates.Count; a++) {
			float dist = (candidates[a].gameObject.transform.position - actors[roleRelativeTo].gameObject.transform.position).magnitude;
			// The comparison is strict, so on a tie the earliest candidate in the list counts as
			// nearest.
			if ((indexOfNearest == -1) || (shortestDistance > dist)) {
				indexOfNearest = a;
				shortestDistance = dist;
			}
		}
		
		// return the result
		return actors[roleToConsider] == candidates[indexOfNearest];
	}
}

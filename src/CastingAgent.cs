using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every assignment of entities to roles, then hands out those with no entity in two roles,
/// one at a time.
/// </summary>
public class CastingAgent
{
	List<string> _actingEntities = new List<string>();
	Entity _owner;
	Beat _callingBeat;
	/// <summary>
	/// One list of candidate guids per role, indexed the same as _actingEntities.
	/// </summary>
	List<List<Guid>> _potentialActorsByRole = new List<List<Guid>>();
	List<List<Guid>> _potentialCastCombinations = new List<List<Guid>>();
	/// <summary>
	/// Index of the next combination to examine; it only grows, so each combination is offered at
	/// most once.
	/// </summary>
	int _nextCast = 0;

	public CastingAgent(List<string> actingEntities, Entity owner, Beat callingBeat)
	{
		_actingEntities = actingEntities;
		_owner = owner;
		_callingBeat = callingBeat;

		Lump.CastingLog("Begin casting call. Owned by " + (owner != null ? owner.name : "(null)") + ", with " + actingEntities.Count + " actors.");
		for (int i = 0; i < _actingEntities.Count; ++i)
		{
			_potentialActorsByRole.Add(GetAllPossibleActors(_actingEntities[i]));
			Lump.CastingLog("Markup " + _actingEntities[i] + " found " + _potentialActorsByRole[i].Count + " results.");
		}
		Lump.CastingLog("Now generating combinations...");
		_potentialCastCombinations = FillOutAllActorCombinations(_potentialCastCombinations, 0);
		Lump.CastingLog("Total combinations generated: " + _potentialCastCombinations.Count);
	}


	/// <summary>
	/// Returns null once all combinations are used up. Each call consumes at least one combination,
	/// skipping ones that repeat an entity.
	/// </summary>
	public List<Guid> GetNextCast()
	{
		if (_nextCast < _potentialCastCombinations.Count)
		{
			Lump.CastingLog("Looking at the next cast... (" + (_nextCast + 1) + " / " + _potentialCastCombinations.Count + ")");

			// We firstly need to check that this cast doesn't depict two actors portraying the same role,
			// for example: same entity being two different roles at the same time.
			for (int i = 0; i < _actingEntities.Count - 1; ++i)
			{
				for (int j = i + 1; j < _actingEntities.Count; ++j)
				{
					// E.g. roles ["owner", "#guard"] where the owner is also tagged guard: the
					// combination [A, A] is skipped.
					if (_potentialCastCombinations[_nextCast][i] == _potentialCastCombinations[_nextCast][j])
					{
						Lump.CastingLog("Actors " + _potentialCastCombinations[_nextCast][i] + " and " + _potentialCastCombinations[_nextCast][j] + " are the same and we won't use this combination.");
						++_nextCast;
						// Recursion goes one level deeper per rejected combination in a row.
						return GetNextCast();
					}
				}
			}

			// Return the list we find!
			++_nextCast;
			string s = "Selected cast by GO name: ";
			for (int i = 0; i < _potentialCastCombinations[_nextCast - 1].Count; ++i)
				s += i + ") " + Entity.GetEntityByGuid(_potentialCastCombinations[_nextCast - 1][i]).gameObject + ", ";
			Lump.CastingLog(s);
			return _potentialCastCombinations[_nextCast - 1];
		}
		else
		{
			Lump.CastingLog("There are no cast combinations left.");
			return null;
		}
	}


	/// <summary>
	/// Markup forms: "owner" means the owning entity; any text containing '#' is a tag once every
	/// '#' is removed; anything else is a unique label. Unknown tags or labels throw.
	/// </summary>
	List<Guid> GetAllPossibleActors(string actingEntityMarkup)
	{
		List<Guid> allPossibleActors = new List<Guid>();

		if (actingEntityMarkup == "owner")
		{
			if (_owner == null)
				throw new Exception("Trying to use owner in a cast but no owner is set: " + _callingBeat.name);
			allPossibleActors.Add(_owner.guid);
		}
		else if (actingEntityMarkup.Contains("#"))
		{
			string tag = actingEntityMarkup.Replace("#", string.Empty);
			List<Guid> allEntitiesWithMarkup = Entity.GetEntityGUIDsByTag(tag);
			allPossibleActors.AddRange(allEntitiesWithMarkup);
		}
		else
		{
			allPossibleActors.Add(Entity.GetEntityGUIDByUniqueLabel(actingEntityMarkup));
		}

		return allPossibleActors;
	}


	/// <summary>
	/// Builds the cross product one role per call. E.g. role candidates [A,B] and [C] give
	/// [[A,C],[B,C]]; a role with no candidates leaves no combinations at all.
	/// </summary>
	List<List<Guid>> FillOutAllActorCombinations(List<List<Guid>> castListSoFar, int currentRole)
	{
		Lump.CastingLog("Adding role " + (currentRole + 1) + " / " + _actingEntities.Count + " to the combination lists.");
		List<List<Guid>> updatedCastList = new List<List<Guid>>();

		// If we don't have any potential actors, then this is the simple case where there is no cast.
		if (_potentialActorsByRole.Count == 0 && currentRole == 0)
		{
			updatedCastList.Add(new List<Guid>());
			return updatedCastList;
		}

		// Otherwise, we need to look at all the potential actors for this role.
		for (int i = 0; i < _potentialActorsByRole[currentRole].Count; ++i)
		{
			Lump.CastingLog("Actor " + (i + 1) + " / " + _potentialActorsByRole[currentRole].Count);

			if (currentRole == 0)
			{
				// Just add a single list with that cast, because this role is the first one we come to.
				List<Guid> startofRole0List = new List<Guid>();
				Lump.CastingLog("Starting list: " + Entity.GetEntityByGuid(_potentialActorsByRole[currentRole][i]).gameObject.name);
				startofRole0List.Add(_potentialActorsByRole[currentRole][i]);
				updatedCastList.Add(startofRole0List);
			}
			else
			{
				// Take an existing list of casts that exist so far, and need to be expanded out.
				List<List<Guid>> castListToExpand = new List<List<Guid>>();
				// Deep copy so appending this actor does not alter the lists shared with the other
				// candidates for this role.
				for (int mainLoop = 0; mainLoop < castListSoFar.Count; ++mainLoop)
				{
					castListToExpand.Add(new List<Guid>());
					for (int subLoop = 0; subLoop < castListSoFar[mainLoop].Count; ++subLoop)
						castListToExpand[mainLoop].Add(castListSoFar[mainLoop][subLoop]);
				}

				// Add to it all the possible actors we have.
				for (int mainLoop = 0; mainLoop < castListToExpand.Count; ++mainLoop)
				{
					castListToExpand[mainLoop].Add(_potentialActorsByRole[currentRole][i]);
				}

				foreach (var castList in castListToExpand)
				{
					string s = "Expanded list: ";
					foreach (var actorGuid in castList)
						s += Entity.GetEntityByGuid(actorGuid).gameObject.name + ", ";
					Lump.CastingLog(s);
				}

				updatedCastList.AddRange(castListToExpand);
			}
		}

		++currentRole;
		if (currentRole != _actingEntities.Count)
			return FillOutAllActorCombinations(updatedCastList, currentRole);
		else
			return updatedCastList;
	}
}

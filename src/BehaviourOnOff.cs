/*
 * Performance that enables or disables a MonoBehaviour, found by type name on a set game object,
 * then ends at once.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Behaviour Enable")]
public class BehaviourOnOff : Performance
{
	public GameObject owningGameObject;
	public string ComponentName;
	public bool Enable;

	public override float LumpUpdate(float timePassed)
	{
		MonoBehaviour b = (MonoBehaviour)owningGameObject.GetComponent(ComponentName);
		b.enabled = Enable;
		return timePassed;
	}
}

/*
 * Each physics step pulls this rigidbody toward the nearest registered CustoGravSource, scaled by
 * gravMultiplier.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CustoGravObject : MonoBehaviour {
	private Rigidbody myRigidbody = null;
	/// <summary>
	/// Zero removes the pull; a negative value pushes away from the source.
	/// </summary>
	public float gravMultiplier = 1;

	void Start() {
		myRigidbody = rigidbody;
	}

	void FixedUpdate()
	{
		CustoGravSource.ApplyGravityAllSources(myRigidbody, gravMultiplier);
	}
}

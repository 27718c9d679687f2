/*
 * Circles this object around centre at radius in its parent's XY plane at rotationSpeed degrees
 * per second, starting straight above centre.
 */
using UnityEngine;

public class MoveInCircle : MonoBehaviour 
{
	Transform myTransform;
	float currentAngle;
	public Vector3 centre = Vector3.zero;
	public float radius = 2F;
	public float rotationSpeed = 60F;
	
	void Start () 
	{
		myTransform = transform;
	}
	
	void Update () 
	{
		currentAngle+= Time.deltaTime * rotationSpeed;
		myTransform.localPosition = Quaternion.Euler(0,0,currentAngle) * (Vector3.up * radius) + centre; 
	}
}

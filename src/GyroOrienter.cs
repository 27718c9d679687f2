/*
 * Turns this object about its z axis to follow the gyro attitude on iPhone and Android, or
 * keyboard and mouse X input on other platforms, and eases the shown angle toward that target each
 * frame.
 */
using UnityEngine;

public class GyroOrienter : MonoBehaviour 
{
	Transform myTransform;
	float targetRot = 90F;
	float actualRot = 90F;
	float keyMouseRotSpeed = 60F;
	
	void Start () 
	{
		myTransform = transform;
		Input.gyro.enabled = true;
	}
	
	void Update () 
	{
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				targetRot = Input.gyro.attitude.eulerAngles.z;
			}
			else
			{
				// Combined input is clamped to -1..1, so full input at 60 fps moves the target
				// about 1 degree per frame, or 5 degrees with Shift held.
				targetRot = actualRot - Mathf.Clamp(Input.GetAxis("Horizontal") + Input.GetAxis("Mouse X"), -1f, 1f) * Time.deltaTime * keyMouseRotSpeed * (Input.GetKey(KeyCode.LeftShift)||Input.GetKey(KeyCode.RightShift)? 5F:1F);
			}
			
			if (float.IsNaN(targetRot))
			{
				targetRot = 0F;
			}
			
			actualRot = Mathf.LerpAngle(actualRot, targetRot, 0.7f);
			
			if (float.IsNaN(actualRot))
			{
				actualRot = 0F;
			}
			
			myTransform.rotation = Quaternion.Euler(0f,0f,actualRot);
		}
}

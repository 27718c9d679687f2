/*
 * On click, broadcasts eventName through PlayMakerFSM.BroadcastEvent, or sends it to the assigned
 * FSM, or logs a warning.
 */
using UnityEngine;

public class ButtonFSMSendEvent : MonoBehaviour {
	
	public bool broadcast = false;
	public PlayMakerFSM fsm;
	public string eventName;
	
	void OnClick () {
		if (broadcast)
		{
			PlayMakerFSM.BroadcastEvent(eventName);
		}
		else if (fsm)
		{
			fsm.SendEvent(eventName);
		}
		else
		{
			Debug.LogWarning ("Cannot send message without a target FSM.");
		}
	}
}

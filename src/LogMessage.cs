/*
 * Writes message to the Unity console at the level chosen by logType. Assert is logged as a
 * warning, and Exception throws, so nothing is returned in that case. Otherwise returns
 * timePassed.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Log Message")]
public class LogMessage : Performance {
	public string message;
	public LogType logType;

	public override float LumpUpdate(float timePassed) {
		switch (logType) {
			case(LogType.Assert) :
				Debug.LogWarning(message);
				break;
			case(LogType.Error) :
				Debug.LogError(message);
				break;
			case(LogType.Exception) :
				throw new System.Exception(message);
			case(LogType.Log) :
				Debug.Log(message);
				break;
			case(LogType.Warning) :
				Debug.LogWarning(message);
				break;
		}
		return timePassed;
	}
}

/*
 * Waits TimeDelay seconds. Init resets the counter, and each LumpUpdate subtracts the elapsed
 * time. It returns -1 while waiting, then the overshoot: TimeDelay 1 with two 0.6 updates returns
 * -1, then 0.2.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Ganesha - Performances/Delay")]
public class Delay : Performance {
	public float TimeDelay;
	private float _timeDelayCounter;

	public Delay(float timeDelay) {
		TimeDelay = timeDelay;
	}

	public override void Init(Dictionary<string, Entity> actors) {
		base.Init(actors);
		_timeDelayCounter = TimeDelay;
	}

	public override float LumpUpdate(float timePassed) {
		_timeDelayCounter -= timePassed;
		if (_timeDelayCounter <= 0.0f) {
			return -_timeDelayCounter;
		} else {
			return -1.0f;
		}
	}
}

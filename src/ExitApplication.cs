/*
 * Calls Application.Quit and returns timePassed unchanged; the editor ignores the quit.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Exit Application")]
public class ExitApplication : Performance {
	public override float LumpUpdate(float timePassed) {
		Application.Quit();
		return timePassed;
	}
}

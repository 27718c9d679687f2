/*
 * Loads SceneName either additively, keeping the current scene's objects, or as a replacement, and
 * either synchronously or asynchronously. The async operation is discarded, so the step returns
 * timePassed before loading ends.
 */
using UnityEngine;

[AddComponentMenu("Ganesha - Performances/Create Destroy Open/Open Scene")]
public class OpenScene : Performance {
	public string SceneName;
	public bool Additive = true;
	public bool Asynchronous = true;

	public override float LumpUpdate(float timePassed) {
		if (Additive) {
			if (Asynchronous) {
				Application.LoadLevelAdditiveAsync(SceneName);
			} else {
				Application.LoadLevelAdditive(SceneName);
			}
		} else {
			if (Asynchronous) {
				Application.LoadLevelAsync(SceneName);
			} else {
				Application.LoadLevel(SceneName);
			}
		}
		
		return timePassed;
	}
}

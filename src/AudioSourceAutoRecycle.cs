using UnityEngine;

/// <summary>
/// Lifetime taken from the clip length plus a small margin, so the sound finishes before recycling.
/// </summary>
public class AudioSourceAutoRecycle : TimedAutoRecycle {
    public AudioSource audioSource;
    public float safetyTime = 0.1f;

    public override void OnStartUp(RecycleableItem ri, int seed) {
        if (audioSource) {
            // Set before the base start-up reads it, so every start-up uses this length.
            lifeTime = audioSource.clip.length + safetyTime;
        }

        base.OnStartUp(ri, seed);
    }
}

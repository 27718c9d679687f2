using UnityEngine;

/// <summary>
/// Lifetime taken from the clip length plus a small margin, so the sound finishes before recycling.
/// </summary>
public class AudioSourceAutoRecycle : TimedAutoRecycle {
    public AudioSource audioSource;
    public float safetyTime = 0.1f;

    public override void Start() {
        if (audioSource) {
            // Set in Start, so only the first startup uses this length.
            lifeTime = audioSource.clip.length + safetyTime;
        }

        base.Start();
    }
}

/*
 * Toggles the renderer forever, starting hidden, for OffPeriod seconds hidden and then OnPeriod
 * seconds shown.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class BlinkRenderer : MonoBehaviour {
    public float OnPeriod = 0.5f;
    public float OffPeriod = 0.5f;

    private float _onTimer;
    private float _offTimer;

    private bool _on = false;

    private Renderer _render;

    private void Start() {
        _render = GetComponent<Renderer>();
        _render.enabled = _on;
    }

    private void Update() {
        if (_on) {
            _onTimer += Time.deltaTime;

            // The timer restarts at zero on each switch, so any overshoot is dropped. With 0.5 s
            // periods and 0.016 s frames, each phase lasts about 32 frames.
            if (_onTimer >= OnPeriod) {
                _on = false;
                _offTimer = 0f;
                _render.enabled = false;
            }
        } else {
            _offTimer += Time.deltaTime;

            if (_offTimer >= OffPeriod) {
                _on = true;
                _onTimer = 0f;
                _render.enabled = true;
            }
        }
    }
}

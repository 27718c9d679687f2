using UnityEngine;

// This component allows the Android video player to use a full screen mode in a more convenient way for us. 
//
// To play video in full screen without window chrome:
//
//  You simply call ImmersiveMode.AddCurrentActivity() from anywhere where the current activity will already exist
//  This is why I have created this wrapper monobehavior.
//
// To end playing in full screen mode:
//
//  Call ImmersiveMode.Clear();

public class UseImmersiveMode : MonoBehaviour {
    /// <summary>
    /// Called in Start because the current activity exists by then. OnDestroy clears it, so full
    /// screen lasts exactly as long as this component.
    /// </summary>
    void Start() {
        ImmersiveMode.AddCurrentActivity();
    }

    void OnDestroy() {
        ImmersiveMode.Clear();
    }
}

using UnityEngine;

// The level's on-screen controls.
public class UX_Manager : MonoBehaviour {
    // the fire button's state: 1 while held
    public int GetFireButton() {
        return Input.GetButton("Fire1") ? 1 : 0;
    }
}

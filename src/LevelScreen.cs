/*
 * Draws a centred Ready label and Start button only while the screen is READY. Pressing Start
 * clears the screen before asking LevelManager to start, so the button acts once.
 */
using UnityEngine;

// The level's screens, drawn from LevelManager.OnGUI.
public class LevelScreen {
    public enum SCREENTYPE {
        NONE = 0,
        READY
    }
    public static LevelScreen inst = new LevelScreen();
    private SCREENTYPE m_screen;
    public void SetScreen(SCREENTYPE type) {
        m_screen = type;
    }
    public void Update() {
    }
    public void Draw() {
        if (m_screen != SCREENTYPE.READY) {
            return;
        }
        // For a 1280x720 screen, x = 540 and y = 300, centring the 200-wide column.
        float x = Screen.width / 2 - 100;
        float y = Screen.height / 2 - 60;
        GUI.Label(new Rect(x, y, 200, 40), "Ready");
        if (GUI.Button(new Rect(x, y + 60, 200, 60), "Start")) {
            m_screen = SCREENTYPE.NONE;
            LevelManager.Instance.StartPlaying();
        }
    }
}

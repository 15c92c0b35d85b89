/*
 * Holds the game's phase and round time on a component that the last one to wake publishes through
 * inst. SetState also logs each change.
 */
using UnityEngine;

public class GameState : MonoBehaviour {
    public enum GAMESTATE {
        CONNECT = 0,
        LOBBY,
        PLAYING
    }
    public static GameState inst;
    public GAMESTATE m_state;
    public float m_fRoundTime;
    void Awake() {
        inst = this;
    }
    public void SetState(GAMESTATE state) {
        m_state = state;
        Debug.Log("GameState = " + state);
    }
    public void SetRoundTime(float seconds) {
        m_fRoundTime = seconds;
    }
}

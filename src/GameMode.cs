// The level's game mode.
public class GameMode {
    public enum GAMEMODE {
        NONE = 0,
        TEAMBATTLE,
        TEAMMISSION,
        SURVIVAL
    }
    public static GameMode inst = new GameMode();
    /// <summary>
    /// Starts at NONE (0) until SetMode is called; the one shared instance holds the mode for
    /// everyone.
    /// </summary>
    private GAMEMODE m_mode;
    public void SetMode(GAMEMODE mode) {
        m_mode = mode;
    }
    public GAMEMODE GetMode() {
        return m_mode;
    }
}

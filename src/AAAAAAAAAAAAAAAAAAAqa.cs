// The level's game mode.
public class AAAAAAAAAAAAAAAAAAAqa {
    public enum GAMEMODE {
        NONE = 0,
        TEAMBATTLE,
        TEAMMISSION,
        SURVIVAL
    }
    public static AAAAAAAAAAAAAAAAAAAqa inst = new AAAAAAAAAAAAAAAAAAAqa();
    private GAMEMODE m_mode;
    public void AAAAAAAAAAAAAAqp(GAMEMODE mode) {
        m_mode = mode;
    }
    public GAMEMODE AAAAAAAAAAAAAAAAAAAqb() {
        return m_mode;
    }
}

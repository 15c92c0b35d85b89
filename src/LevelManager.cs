/*
 * Sets up and describes one game level, chosen by the LEVELTYPE in m_idxLevel, on the object that
 * holds it. Awake and Start attach the helper components, then Initialize sets the game mode,
 * fills the team and battle spawn lists and sets the round time. After that the level is read
 * through getters for spawn points, start positions and camera offsets, each of which switches on
 * the same level value. ResetLevel empties the lists before it calls Initialize again, so spawn
 * points are not added twice. Update and OnGUI hand each frame to LevelScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Code elsewhere reaches one instance through the static Instance property, which finds and caches
/// the object on first use.
/// </summary>
public class LevelManager : MonoBehaviour {
    private NETWORKSTATE m_networkState;
    /// <summary>
    /// Values follow declaration order, so DARK_04 is 3 and DARK_03 is 4. The number matters in
    /// Awake, which tests m_idxLevel &gt; 0, and in GetLevelNumber.
    /// </summary>
    public enum LEVELTYPE {
        VILLAGE = 0,
        DARK_01,
        DARK_02,
        DARK_04,
        DARK_03,
        DARK_05,
        DARK_06,
        DARK_07,
        DARK_08,
        DARK_09,
        DARK_10,
        FIRE_01,
        FIRE_02,
        FIRE_03,
        FIRE_04,
        FIRE_05,
        FIRE_06,
        ICE_01,
        ICE_02,
        ICE_03,
        ICE_04,
        ICE_05,
        INFINITY,
        MAX
    }
    public enum NETWORKSTATE {
        NONE = 0,
        DISCONNECT,
        CONNECT,
        LOBBY,
        JOIN
    }
    /// <summary>
    /// Public, so it can be set per scene. Every per-level switch in this class reads it.
    /// </summary>
    public LEVELTYPE m_idxLevel;
    private float m_fTimer;
    /// <summary>
    /// Searches the scene only while the cache is null, so the first successful lookup is reused.
    /// With no LevelManager present it logs a message and returns null, so callers must handle
    /// null.
    /// </summary>
    public static LevelManager Instance {
        get {
            if (s_instance == null) {
                s_instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
                if (s_instance == null) {
                    Debug.Log("Could not locate a LevelManager object. You have to have exactly one LevelManager in the scene.");
                }
            }
            return s_instance;
        }
    }
    /// <summary>
    /// Initialize only adds to these lists and ResetLevel clears them. Each getter returns
    /// Vector3.zero when its list is empty.
    /// </summary>
    private List<Vector3> m_listRandomSpawn = new List<Vector3>();
    private List<Vector3> m_listTeamSpawn = new List<Vector3>();
    private List<Vector3> m_listBattleSpawn = new List<Vector3>();
    /// <summary>
    /// Awake runs before Start, so these components are already on this object when Start calls
    /// Initialize. PlayerManager is left out only for VILLAGE, the one level with value 0.
    /// </summary>
    private void Awake() {
        gameObject.AddComponent(typeof(GameState));
        if (m_idxLevel > 0) {
            gameObject.AddComponent(typeof(PlayerManager));
        }
        gameObject.AddComponent(typeof(UX_Result));
    }
    private bool m_bActive = true;
    /// <summary>
    /// Initialize runs before the READY screen is set, so the mode and spawn points exist when the
    /// screen changes. RoomManager is added only for ICE_01.
    /// </summary>
    private void Start() {
        gameObject.AddComponent(typeof(UX_Manager));
        Initialize();
        LevelScreen.inst.SetScreen(LevelScreen.SCREENTYPE.READY);
        if (m_idxLevel == LEVELTYPE.ICE_01) {
            gameObject.AddComponent(typeof(RoomManager));
        }
    }
    private string m_strWorldName = "Workd_01";
    /// <summary>
    /// Levels with no case here keep the current mode and get no spawn points; they only get the
    /// 300-unit round time at the end. Because points are appended, calling this twice without
    /// clearing the lists would duplicate every point.
    /// </summary>
    private void Initialize() {
        Debug.Log("LevelManager::initialize = " + m_idxLevel);
        switch (m_idxLevel) {
            case LEVELTYPE.VILLAGE:
                GameMode.inst.SetMode(GameMode.GAMEMODE.NONE);
                // The last scene in the loaded list becomes the active scene. With two scenes
                // loaded, index 1 is used.
                Scene scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
                Debug.Log("Setting scene " + scene.name);
                SceneManager.SetActiveScene(scene);
                break;
            case LEVELTYPE.ICE_01:
                GameMode.inst.SetMode(GameMode.GAMEMODE.TEAMBATTLE);
                m_strWorldName = "Ice_01";
                AddTeamSpawn(new Vector3(100, 0.2f, -100));
                AddBattleSpawn(new Vector3(-100, 0.2f, -100));
                break;
            case LEVELTYPE.DARK_01:
                GameMode.inst.SetMode(GameMode.GAMEMODE.TEAMBATTLE);
                m_strWorldName = "World_01";
                AddTeamSpawn(new Vector3(98.9f, 3, -48.1f));
                AddBattleSpawn(new Vector3(-98.9f, 3, 55.3f));
                break;
            case LEVELTYPE.DARK_02:
                GameMode.inst.SetMode(GameMode.GAMEMODE.TEAMBATTLE);
                m_strWorldName = "World_02";
                AddTeamSpawn(new Vector3(52, 3, -16));
                AddTeamSpawn(new Vector3(50, 3, -14));
                AddTeamSpawn(new Vector3(52, 3, -12));
                AddTeamSpawn(new Vector3(50, 3, -10));
                AddTeamSpawn(new Vector3(72, 3, -8));
                AddBattleSpawn(new Vector3(-59, 3, 20));
                AddBattleSpawn(new Vector3(-57, 3, 18));
                AddBattleSpawn(new Vector3(-59, 3, 16));
                AddBattleSpawn(new Vector3(-57, 3, 14));
                AddBattleSpawn(new Vector3(-59, 3, 12));
                // In DARK_02 and DARK_03 the player is respawned right away, after that level's
                // spawn points have been added.
                PlayerNode player = PlayerManager.inst.GetUserPlayer();
                if (player != null) {
                    player.Respawn();
                }
                break;
            case LEVELTYPE.DARK_03:
                GameMode.inst.SetMode(GameMode.GAMEMODE.TEAMMISSION);
                m_strWorldName = "World_03";
                AddTeamSpawn(new Vector3(84, 3.5f, -27));
                AddTeamSpawn(new Vector3(82, 3.5f, -25));
                AddTeamSpawn(new Vector3(84, 3.5f, -23));
                AddTeamSpawn(new Vector3(82, 3.5f, -21));
                AddTeamSpawn(new Vector3(84, 3.5f, -19));
                AddBattleSpawn(new Vector3(-84, 3.5f, 24));
                AddBattleSpawn(new Vector3(-82, 3.5f, 22));
                AddBattleSpawn(new Vector3(-84, 3.5f, 20));
                AddBattleSpawn(new Vector3(-82, 3.5f, 18));
                AddBattleSpawn(new Vector3(-84, 3.5f, 16));
                player = PlayerManager.inst.GetUserPlayer();
                if (player != null) {
                    player.Respawn();
                }
                break;
            case LEVELTYPE.DARK_04:
                GameMode.inst.SetMode(GameMode.GAMEMODE.SURVIVAL);
                m_strWorldName = "World_04";
                AddTeamSpawn(new Vector3(-65, 2, -93));
                AddTeamSpawn(new Vector3(68, 3, -94));
                AddTeamSpawn(new Vector3(69, 3, 4));
                AddTeamSpawn(new Vector3(11, 1, -73));
                AddTeamSpawn(new Vector3(-66, 2, -94));
                AddBattleSpawn(new Vector3(71, 2.5f, 71.5f));
                AddBattleSpawn(new Vector3(-40, 2, 2));
                AddBattleSpawn(new Vector3(32, 1, 33));
                AddBattleSpawn(new Vector3(1.5f, 1, 76));
                AddBattleSpawn(new Vector3(72, 2.5f, 72.5f));
                // DARK_04 instead respawns after a delay, through the coroutine below.
                StartCoroutine(FocusRespawn());
                break;
        }
        GameState.inst.SetRoundTime(300);
    }
    /// <summary>
    /// Clearing first matters. Otherwise DARK_02 would hold 10 team spawns after one reset instead
    /// of 5. The camera reset comes last, after the new spawns are in place.
    /// </summary>
    public void ResetLevel() {
        m_listRandomSpawn.Clear();
        m_listTeamSpawn.Clear();
        m_listBattleSpawn.Clear();
        Initialize();
        CameraManager.instance.Reset();
    }
    /// <summary>
    /// Waits one second, then needs an object tagged "Respawn". If none is found, nothing happens:
    /// no respawn and no camera change. Otherwise the user's player respawns and its camera, if
    /// any, is aimed at that object.
    /// </summary>
    IEnumerator FocusRespawn() {
        yield return new WaitForSeconds(1.0f);
        GameObject respawn = GameObject.FindWithTag("Respawn");
        if (respawn != null) {
            PlayerNode player = PlayerManager.inst.GetUserPlayer();
            if (player != null) {
                player.Respawn();
                CameraManager camera = player.GetCamera();
                if (camera != null) {
                    camera.SetTarget(respawn.transform);
                }
            }
        }
    }
    /// <summary>
    /// Sets the PLAYING state before the OnStartPlaying hook runs.
    /// </summary>
    public void StartPlaying() {
        GameState.inst.SetState(GameState.GAMESTATE.PLAYING);
        OnStartPlaying();
    }
    void OnStartPlaying() {
    }
    public void NotifyReady() {
    }
    /// <summary>
    /// Levels not listed get the default offset (120, -0.2, 4).
    /// </summary>
    public Vector3 GetCameraStartOffset() {
        Vector3 offset = new Vector3(120.0f, -0.2f, 4.0f);
        switch (m_idxLevel) {
            case LEVELTYPE.DARK_02:
                offset = new Vector3(0.0f, 2.0f, 0.0f);
                break;
            case LEVELTYPE.DARK_03:
                offset = new Vector3(0.0f, 2.0f, 0.0f);
                break;
            case LEVELTYPE.DARK_04:
                offset = new Vector3(0.0f, 2.0f, 0.0f);
                break;
            case LEVELTYPE.DARK_05:
                offset = new Vector3(4, 0.0f, 0);
                break;
            case LEVELTYPE.DARK_07:
                offset = new Vector3(55, 0.0f, 55);
                break;
            case LEVELTYPE.ICE_01:
                offset = new Vector3(0.0f, 1.0f, 0.0f);
                break;
        }
        return offset;
    }
    private void AddRandomSpawn(Vector3 position) {
        m_listRandomSpawn.Add(position);
    }
    private void AddTeamSpawn(Vector3 position) {
        m_listTeamSpawn.Add(position);
    }
    private void AddBattleSpawn(Vector3 position) {
        m_listBattleSpawn.Add(position);
    }
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so with 3 points the index is 0, 1 or
    /// 2.
    /// </summary>
    private Vector3 GetRandPosition() {
        int count = m_listRandomSpawn.Count;
        if (count <= 0) {
            return Vector3.zero;
        }
        Debug.Log("GetRandPosition");
        int index = Random.Range(0, count);
        return m_listRandomSpawn[index];
    }
    private Vector3 GetRandomTeamSpawn() {
        int count = m_listTeamSpawn.Count;
        if (count <= 0) {
            return Vector3.zero;
        }
        int index = Random.Range(0, count);
        return m_listTeamSpawn[index];
    }
    /// <summary>
    /// Out-of-range indexes return Vector3.zero rather than throwing. In DARK_02, which has 5 team
    /// spawns, GetTeamSpawn(5) and GetTeamSpawn(-1) both return zero. A caller cannot tell this
    /// from a real point at the origin.
    /// </summary>
    public Vector3 GetTeamSpawn(int index) {
        int count = m_listTeamSpawn.Count;
        if (count <= 0) {
            return Vector3.zero;
        }
        if (index < 0 || index >= count) {
            return Vector3.zero;
        }
        return m_listTeamSpawn[index];
    }
    private Vector3 GetRandomBattleSpawn() {
        int count = m_listBattleSpawn.Count;
        if (count <= 0) {
            return Vector3.zero;
        }
        int index = Random.Range(0, count);
        return m_listBattleSpawn[index];
    }
    /// <summary>
    /// Same bounds rule as GetTeamSpawn, applied to the battle list.
    /// </summary>
    public Vector3 GetBattleSpawn(int index) {
        int count = m_listBattleSpawn.Count;
        if (count <= 0) {
            return Vector3.zero;
        }
        if (index < 0 || index >= count) {
            return Vector3.zero;
        }
        return m_listBattleSpawn[index];
    }
    /// <summary>
    /// ResetNetwork runs before the state changes to CONNECT.
    /// </summary>
    private void OnConnected() {
        ResetNetwork();
        GameState.inst.SetState(GameState.GAMESTATE.CONNECT);
    }
    public void OnLobby() {
        Debug.Log("OnLobby");
        GameState.inst.SetState(GameState.GAMESTATE.LOBBY);
    }
    public void OnRoomUpdate() {
    }
    public void OnRoomClosed() {
    }
    public void OnMessageReceived(string message) {
    }
    void OnJoined() {
    }
    void ResetNetwork() {
    }
    /// <summary>
    /// C# % keeps the sign of the dividend, so -3 % 2 is -1. Testing != 0 still reports -3 as odd.
    /// </summary>
    public bool IsOdd(int value) {
        return value % 2 != 0;
    }
    /// <summary>
    /// Returns 1 for every odd value, negative ones included. For -3 the remainder is -1, which is
    /// not 0, so the result is 1.
    /// </summary>
    public int GetParity(int value) {
        return value % 2 == 0 ? 0 : 1;
    }
    public bool CanSpawn(int index) {
        return false;
    }
    /// <summary>
    /// Compares oddness, so 2 and -4 match, and 3 and -5 match.
    /// </summary>
    public bool HaveSameParity(int first, int second) {
        if (IsOdd(first) == IsOdd(second)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Picks one of six base points. Choice 0 keeps the initial (155, 9.6, 100). A jitter of 0 to
    /// 10 is then added to x and z; float Random.Range can return either bound. Example: choice 3
    /// gives (61, 11.3, 218), which becomes at most (71, 11.3, 228). In DARK_03 the height rises to
    /// 111.3.
    /// </summary>
    Vector3 GetRandomFieldPosition() {
        int choice = Random.Range(0, 6);
        Vector3 position = new Vector3(155.0f, 9.6f, 100.0f);
        switch (choice) {
            case 1:
                position = new Vector3(110.0f, 9.63f, 150.0f);
                break;
            case 2:
                position = new Vector3(100.0f, 10.3f, 197.0f);
                break;
            case 3:
                position = new Vector3(61.0f, 11.3f, 218.0f);
                break;
            case 4:
                position = new Vector3(136.0f, 10.3f, 147.0f);
                break;
            case 5:
                position = new Vector3(169.0f, 10.7f, 88.0f);
                break;
        }
        position += new Vector3(Random.Range(0.0f, 10.0f), 0, Random.Range(0.0f, 10.0f));
        if (m_idxLevel == LEVELTYPE.DARK_03) {
            position.y += 100.0f;
        }
        return position;
    }
    /// <summary>
    /// In TEAMBATTLE, TEAMMISSION and SURVIVAL, the PlayerManager test on playerIndex picks a random
    /// team spawn or a random battle spawn. Every other mode draws from the random-spawn list, and
    /// Initialize adds nothing to that list.
    /// </summary>
    public Vector3 GetSpawnPosition(int playerIndex) {
        // Only the mode is read here, not m_idxLevel, so the result depends on what Initialize set
        // through GameMode.
        GameMode.GAMEMODE mode = GameMode.inst.GetMode();
        switch (mode) {
            case GameMode.GAMEMODE.TEAMBATTLE:
            case GameMode.GAMEMODE.TEAMMISSION:
            case GameMode.GAMEMODE.SURVIVAL:
                return PlayerManager.inst.IsOdd(playerIndex) ? GetRandomTeamSpawn() : GetRandomBattleSpawn();
            default:
                return GetRandPosition();
        }
    }
    /// <summary>
    /// isFirst picks between the level's two starting points. Levels not listed, such as DARK_10,
    /// FIRE_06, ICE_05 and INFINITY, get (0, 0.1, 0) either way. VILLAGE returns the same point for
    /// both.
    /// </summary>
    public Vector3 GetPlayerStartPosition(bool isFirst = true) {
        Vector3 position = new Vector3(0, 0.1f, 0);
        switch (m_idxLevel) {
            case LEVELTYPE.VILLAGE:
                position = isFirst ? new Vector3(3, -0.5f, 3) : new Vector3(3, -0.5f, 3);
                break;
            case LEVELTYPE.DARK_01:
                position = isFirst ? new Vector3(3, 0.1f, -37) : new Vector3(-2.5f, 0, 37.5f);
                break;
            case LEVELTYPE.DARK_02:
                position = isFirst ? new Vector3(30.6f, 2.31f, 5) : new Vector3(-12.0f, 2.0f, 42.5f);
                break;
            case LEVELTYPE.DARK_03:
                position = isFirst ? new Vector3(0, 0.1f, -32) : new Vector3(0, 0, 32);
                break;
            case LEVELTYPE.DARK_04:
                position = isFirst ? new Vector3(29.5f, 2.4f, 43.5f) : new Vector3(-15, 1, -35);
                break;
            case LEVELTYPE.DARK_05:
                position = isFirst ? new Vector3(0, 0.1f, -32) : new Vector3(0, 0, 32);
                break;
            case LEVELTYPE.DARK_06:
                position = isFirst ? new Vector3(-2.5f, 0.0f, -7.5f) : new Vector3(7.52f, 0.1f, -2.16f);
                break;
            case LEVELTYPE.DARK_07:
                position = isFirst ? new Vector3(-10, 0.0f, -8) : new Vector3(0, 0.1f, 19.5f);
                break;
            case LEVELTYPE.DARK_08:
                position = isFirst ? new Vector3(-2.8f, 0.1f, -12) : new Vector3(17.6f, 0.1f, -19.6f);
                break;
            case LEVELTYPE.DARK_09:
                position = isFirst ? new Vector3(0, 0.1f, -35) : new Vector3(0, 0.1f, 34);
                break;
            case LEVELTYPE.FIRE_01:
                position = isFirst ? new Vector3(36, 0.1f, 0) : new Vector3(-36, 0.1f, 0);
                break;
            case LEVELTYPE.FIRE_02:
                position = isFirst ? new Vector3(12, 0.1f, -36) : new Vector3(-8.4f, 1.3f, 49.38f);
                break;
            case LEVELTYPE.FIRE_03:
                position = isFirst ? new Vector3(22, 0.1f, -3.5f) : new Vector3(-34, 1.1f, -24.7f);
                break;
            case LEVELTYPE.FIRE_04:
                position = isFirst ? new Vector3(0.0f, 0.1f, -25) : new Vector3(0, 0.1f, 32.5f);
                break;
            case LEVELTYPE.FIRE_05:
                position = isFirst ? new Vector3(0.6f, 0.1f, -27.5f) : new Vector3(0, 0.1f, 0);
                break;
            case LEVELTYPE.ICE_01:
                position = isFirst ? new Vector3(-17, 0.1f, -32) : new Vector3(-2, 1.9f, 28.3f);
                break;
            case LEVELTYPE.ICE_02:
                position = isFirst ? new Vector3(-23, 2.1f, 19.6f) : new Vector3(23, 2.1f, 19.4f);
                break;
            case LEVELTYPE.ICE_03:
                position = isFirst ? new Vector3(19, 1.0f, -4) : new Vector3(-13.38f, 0.5f, 10.4f);
                break;
            case LEVELTYPE.ICE_04:
                position = isFirst ? new Vector3(0.0f, 0.1f, -15.0f) : new Vector3(0, 0.1f, 14.0f);
                break;
        }
        return position;
    }
    /// <summary>
    /// Starts from the second start position and replaces it only for the five levels listed. For
    /// DARK_02 the result becomes (-12, 0.1, 32) instead of (-12, 2, 42.5).
    /// </summary>
    public Vector3 GetAlternateStartPosition() {
        Vector3 position = GetPlayerStartPosition(false);
        switch (m_idxLevel) {
            case LEVELTYPE.DARK_02:
                position = new Vector3(-12.0f, 0.1f, 32);
                break;
            case LEVELTYPE.DARK_04:
                position = new Vector3(-10.8f, 0.1f, -34.0f);
                break;
            case LEVELTYPE.DARK_03:
                position = new Vector3(0, 0.0f, 27.0f);
                break;
            case LEVELTYPE.FIRE_03:
                position = new Vector3(-24.5f, 0.1f, -19.5f);
                break;
            case LEVELTYPE.DARK_10:
                position = new Vector3(0, 0.1f, 0);
                break;
        }
        return position;
    }
    /// <summary>
    /// Zero for every level except DARK_05, FIRE_06 and ICE_05.
    /// </summary>
    public Vector3 GetExtraSpawnOffset() {
        Vector3 offset = new Vector3(0, 0, 0);
        switch (m_idxLevel) {
            case LEVELTYPE.DARK_05:
                offset = new Vector3(0, 0.1f, 22.0f);
                break;
            case LEVELTYPE.FIRE_06:
                offset = new Vector3(0, 0, 5);
                break;
            case LEVELTYPE.ICE_05:
                offset = new Vector3(0, 0, 3);
                break;
        }
        return offset;
    }
    public LEVELTYPE GetLevelType() {
        return m_idxLevel;
    }
    /// <summary>
    /// One-based number taken from the enum value. VILLAGE gives 1, DARK_01 gives 2, DARK_04 (value
    /// 3) gives 4, and DARK_03 (value 4) gives 5.
    /// </summary>
    public int GetLevelNumber() {
        return (int)m_idxLevel + 1;
    }
    /// <summary>
    /// Each frame's update and drawing are passed to LevelScreen.inst; this class does no per-frame
    /// work of its own.
    /// </summary>
    void Update() {
        LevelScreen.inst.Update();
    }
    void OnGUI() {
        LevelScreen.inst.Draw();
    }
    /// <summary>
    /// Cache behind Instance. It stays null until a lookup finds an object.
    /// </summary>
    static LevelManager s_instance = null;
}

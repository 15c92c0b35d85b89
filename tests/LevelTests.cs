/*
 * Drives LevelManager in a headless Engine, where each level is built with its type set before
 * Awake. Frames, clicks and direct calls then check the components it adds, the game mode, the
 * round time, the spawn and start positions, the camera offset and the state changes. The helpers
 * create the level object and a user soldier with a camera. Both are held inactive while their
 * fields are set, so wake-up sees those fields. Engine.Reset starts each test, or each part of
 * one, from an empty scene, and Debug.Lines and Engine.Drawn record what was logged and drawn.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using L = LevelManager.LEVELTYPE;

public class LevelTests
{
	// The level object as a loaded scene holds it: m_idxLevel set before Awake.
	static LevelManager Level(L type)
	{
		var g = new GameObject("LevelManager");
		// An inactive object holds back Awake in AddComponent, so m_idxLevel is in place when
		// SetActive(true) wakes the manager; if it were set after activation, Awake would already
		// have seen the default type.
		g.SetActive(false);
		var level = g.AddComponent<LevelManager>();
		level.m_idxLevel = type;
		g.SetActive(true);
		return level;
	}

	// The level camera and the user's soldier (actor 1: the team side).
	static PlayerNode User(out CameraManager cam)
	{
		cam = new GameObject("Camera").AddComponent<CameraManager>();
		var g = new GameObject("User");
		// The object is held inactive for the same reason, so the user flag and actor number are
		// set before PlayerNode wakes.
		g.SetActive(false);
		g.AddComponent<Animator>();
		g.AddComponent<GearManager>();
		var node = g.AddComponent<PlayerNode>();
		node.m_bUser = true;
		node.actorNr = 1;
		g.SetActive(true);
		return node;
	}

	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

	[Fact]
	public void LevelSetsUpAndStartButtonPlays()
	{
		Engine.Reset();
		CameraManager cam;
		PlayerNode user = User(out cam);
		LevelManager level = Level(L.DARK_02);
		Assert.NotNull(level.GetComponent<GameState>());
		Assert.NotNull(level.GetComponent<UX_Result>());
		Assert.NotNull(level.GetComponent<PlayerManager>());
		// UX_Manager and the game mode are checked only after a frame, while the three components
		// above exist right after wake-up.
		Engine.Frame();
		Assert.NotNull(level.GetComponent<UX_Manager>());
		Assert.Null(level.GetComponent<RoomManager>());
		Assert.Equal(GameMode.GAMEMODE.TEAMBATTLE, GameMode.inst.GetMode());
		Assert.Equal(300f, GameState.inst.m_fRoundTime);
		Assert.Contains("LevelManager::initialize = DARK_02", Debug.Lines);
		// actor 1 is odd: a DARK_02 team spawn
		Assert.Contains(user.transform.position, new[] { V(52, 3, -16), V(50, 3, -14), V(52, 3, -12), V(50, 3, -10), V(72, 3, -8) });

		Engine.DrawnItem start = Engine.Drawn.Single(d => d.Kind == "Button");
		Assert.Contains(Engine.Drawn, d => d.Kind == "Label");
		Engine.Click(start.Rect.x + start.Rect.width / 2, start.Rect.y + start.Rect.height / 2);
		Engine.Frame();
		Assert.Equal(GameState.GAMESTATE.PLAYING, GameState.inst.m_state);
		Assert.Contains("GameState = PLAYING", Debug.Lines);
		// The state turns to PLAYING in the frame after the click, and the button is expected to
		// be gone only after one more frame.
		Engine.Frame();
		Assert.DoesNotContain(Engine.Drawn, d => d.Kind == "Button");

		cam.m_vOffset = Vector3.one;
		level.ResetLevel();
		// Index 4 is the fifth and last team spawn listed above, and index 5 is past the end, so
		// it gives zero; the camera offset returns from (1, 1, 1) to (0, 2, 0).
		Assert.Equal(V(72, 3, -8), level.GetTeamSpawn(4));
		Assert.Equal(Vector3.zero, level.GetTeamSpawn(5));
		Assert.Equal(V(0, 2, 0), cam.m_vOffset);
		level.OnLobby();
		Assert.Equal(GameState.GAMESTATE.LOBBY, GameState.inst.m_state);
	}

	[Fact]
	public void OtherLevelsSetUpTheirOwnWay()
	{
		Engine.Reset();
		Engine.AddScene("Lobby");
		Engine.AddScene("Village");
		LevelManager village = Level(L.VILLAGE);
		Assert.Null(village.GetComponent<PlayerManager>());
		Engine.Frame();
		Assert.Contains("Setting scene Village", Debug.Lines);
		Assert.Equal(GameMode.GAMEMODE.NONE, GameMode.inst.GetMode());

		Engine.Reset();
		LevelManager ice = Level(L.ICE_01);
		Engine.Frame();
		Assert.NotNull(ice.GetComponent<RoomManager>());
		// TEAMBATTLE: odd (also negative odd) players take the team spawn, even ones the battle spawn
		Assert.Equal(V(100, 0.2f, -100), ice.GetSpawnPosition(1));
		Assert.Equal(V(100, 0.2f, -100), ice.GetSpawnPosition(-3));
		Assert.Equal(V(-100, 0.2f, -100), ice.GetSpawnPosition(2));
		Assert.Equal(Vector3.zero, ice.GetBattleSpawn(1));
		Assert.Equal(Vector3.zero, ice.GetTeamSpawn(-1));

		Engine.Reset();
		CameraManager cam;
		PlayerNode user = User(out cam);
		user.transform.position = V(5, 5, 5);
		var respawn = new GameObject("Spawn") { tag = "Respawn" };
		LevelManager dark = Level(L.DARK_04);
		// The camera is expected on the Respawn-tagged object after 60 frames but not yet after
		// 40.
		Engine.Run(40);
		Assert.NotSame(respawn.transform, cam.m_target);
		Engine.Run(20);
		Assert.Same(respawn.transform, cam.m_target);
		// SURVIVAL, like TEAMBATTLE: actor 1 takes a DARK_04 team spawn
		Assert.Contains(user.transform.position, new[] { V(-65, 2, -93), V(68, 3, -94), V(69, 3, 4), V(11, 1, -73), V(-66, 2, -94) });
		Assert.Equal(GameMode.GAMEMODE.SURVIVAL, GameMode.inst.GetMode());
	}

	[Fact]
	public void LevelQueriesFollowTheLevelType()
	{
		Engine.Reset();
		LevelManager dark2 = Level(L.DARK_02), dark4 = Level(L.DARK_04), dark3 = Level(L.DARK_03);
		LevelManager village = Level(L.VILLAGE), ice = Level(L.ICE_01), dark5 = Level(L.DARK_05), dark10 = Level(L.DARK_10);
		Assert.Equal(V(30.6f, 2.31f, 5), dark2.GetPlayerStartPosition());
		Assert.Equal(V(-12, 2, 42.5f), dark2.GetPlayerStartPosition(false));
		Assert.Equal(village.GetPlayerStartPosition(true), village.GetPlayerStartPosition(false));
		Assert.Equal(V(0, 0.1f, 0), dark10.GetPlayerStartPosition());
		Assert.Equal(V(-12, 0.1f, 32), dark2.GetAlternateStartPosition());
		Assert.Equal(V(-2, 1.9f, 28.3f), ice.GetAlternateStartPosition());
		Assert.Equal(V(0, 0.1f, 0), dark10.GetAlternateStartPosition());
		Assert.Equal(V(0, 2, 0), dark4.GetCameraStartOffset());
		Assert.Equal(V(120, -0.2f, 4), village.GetCameraStartOffset());
		Assert.Equal(V(0, 0.1f, 22), dark5.GetExtraSpawnOffset());
		Assert.Equal(Vector3.zero, dark2.GetExtraSpawnOffset());
		Assert.Equal(1, village.GetLevelNumber());
		Assert.Equal(4, dark4.GetLevelNumber());
		// DARK_03 reports level number 5, so level numbers do not follow the names.
		Assert.Equal(5, dark3.GetLevelNumber());
		Assert.Equal(Vector3.zero, dark2.GetTeamSpawn(0)); // before Start: no spawns yet
	}

	[Fact]
	public void ParityCountsNegativeOddValues()
	{
		Engine.Reset();
		LevelManager level = Level(L.DARK_01);
		// In C#, -3 % 2 is -1, so these cases pin that negative odd values count as odd, have
		// parity 1 and share parity with 5.
		Assert.True(level.IsOdd(-3));
		Assert.False(level.IsOdd(-4));
		Assert.Equal(1, level.GetParity(-3));
		Assert.Equal(0, level.GetParity(0));
		Assert.True(level.HaveSameParity(-3, 5));
		Assert.False(level.HaveSameParity(-3, 4));
	}
}

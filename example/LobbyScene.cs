// The `lobby` scene, built as the engine loads a scene: objects created inactive, components added, their public
// fields set, then activated.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

static class LobbyScene
{
	static List<GameObject> made = new List<GameObject>();

	static GameObject Make(string name, Transform parent = null)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		g.transform.parent = parent;
		made.Add(g);
		return g;
	}

	public static void Build(string[] args)
	{
		made.Clear();
		// The login before the lobby has loaded the account already.
		IEnumerator login = MatchmakingService.inst.UpdateUserInventory();
		while (login.MoveNext()) { }

		GameObject lobby = Make("LobbyManager");
		LobbyManager lm = lobby.AddComponent<LobbyManager>();

		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 1.2f, -4f);
		lm.m_mainCamera = cam.AddComponent<Camera>();
		lm.m_RenderCamera = Make("Render Camera", cam.transform).AddComponent<Camera>();
		lm.m_Light = Make("Light").AddComponent<Light>();
		lm.m_SkillNode = Make("SkillNode").AddComponent<SkillNode>();

		GameObject player = Make("Player");
		lm.m_transPlayer = player.transform;
		GameObject platform = Make("Platform", player.transform);
		platform.AddComponent<MeshFilter>();
		lm.m_PlatformRender = platform.AddComponent<MeshRenderer>();

		// one character per slot, each with its two weapon mounts (hand and back)
		lm.m_listChar = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject character = Make("Character" + i, player.transform);
			character.AddComponent<EquipNode>().m_transNode = new[] { Make("Mount0", character.transform).transform, Make("Mount1", character.transform).transform };
			lm.m_listChar[i] = character;
		}

		foreach (GameObject g in made)
			g.SetActive(true);
	}
}

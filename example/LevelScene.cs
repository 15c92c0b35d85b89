// The `level` scene, built as the engine loads a scene: objects created inactive, components added, their public
// fields set, then activated.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

static class LevelScene
{
	static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

	static GameObject Make(string name, Vector3 position, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.SetActive(false);
		g.transform.position = position;
		return g;
	}

	// A soldier: body capsule, a body part collider "soldier_1", two weapon bones and the gun's aim object.
	internal static GameObject Soldier(string name, Vector3 position, float yaw, bool user, int viewID, int actorNr)
	{
		GameObject g = Make(name, position);
		g.transform.eulerAngles = new Vector3(0f, yaw, 0f);
		CapsuleCollider body = Add<CapsuleCollider>(g);
		body.center = new Vector3(0f, 0.85f, 0f);
		body.radius = 0.3f;
		body.height = 1.7f;
		Add<Animator>(g);
		Add<ShaderManager>(g);
		Add<AudioSource>(g);
		Add<SoundNode>(g);
		PhotonView view = Add<PhotonView>(g);
		view.viewID = viewID;
		view.isMine = user;
		GearManager gear = Add<GearManager>(g);
		gear.m_transBone = new[] { Child(g, "hand_R", new Vector3(0.3f, 1.1f, 0.2f)).transform, Child(g, "spine", new Vector3(0f, 1.3f, -0.2f)).transform };
		BoxCollider part = Add<BoxCollider>(Child(g, "soldier_1", Vector3.zero));
		part.center = new Vector3(0f, 0.9f, 0f);
		part.size = new Vector3(0.8f, 1.8f, 0.8f);
		PlayerNode node = Add<PlayerNode>(g);
		node.m_bUser = user;
		node.actorNr = actorNr;
		node.FSM_Gun = Child(g, "FSM_Gun", new Vector3(0.2f, 1.3f, 0.3f));
		return g;
	}

	static GameObject Child(GameObject parent, string name, Vector3 local)
	{
		var c = new GameObject(name);
		c.transform.SetParent(parent.transform, false);
		c.transform.localPosition = local;
		return c;
	}

	public static void Build(string[] args)
	{
		// The login before the level has loaded the account.
		IEnumerator login = MatchmakingService.inst.UpdateUserInventory();
		while (login.MoveNext()) { }

		GameObject grid = Make("Pathfinder", Vector3.zero);
		Pathfinder pf = Add<Pathfinder>(grid);
		pf.Width = 12;
		pf.Length = 8;
		pf.Tilesize = 1f;

		GameObject box = Make("Obstacle", new Vector3(4f, 1f, 4f));
		box.transform.localScale = new Vector3(2f, 2f, 2f);
		Add<MeshFilter>(box);
		Add<MeshRenderer>(box);
		DynamicTDGridObject obstacle = Add<DynamicTDGridObject>(box);
		obstacle.lowestY = 0f;

		GameObject paths = Make("Waypoints", Vector3.zero);
		WaypointPathfinder wp = Add<WaypointPathfinder>(paths);
		wp.DisallowedTags = new List<string> { "Enemy" };
		var nodes = new List<WaypointNode>();
		Vector3[] at = { new Vector3(1, 0, 1), new Vector3(1, 0, 6), new Vector3(10, 0, 6), new Vector3(10, 0, 1) };
		for (int i = 0; i < at.Length; i++)
			nodes.Add(Add<WaypointNode>(Make("Waypoint" + i, at[i], "Waypoint")));
		for (int i = 0; i < nodes.Count; i++)
			nodes[i].neighbors = new List<WaypointNode> { nodes[(i + 1) % nodes.Count], nodes[(i + nodes.Count - 1) % nodes.Count] };

		foreach (GameObject g in new[] { grid, box, paths }) g.SetActive(true);
		foreach (WaypointNode n in nodes) n.gameObject.SetActive(true);

		// the user's soldier facing +z and an enemy 4 ahead facing it (actor numbers of other parity: other side)
		GameObject user = Soldier("User", new Vector3(0f, 0f, -5f), 0f, true, 1001, 1);
		GameObject enemy = Soldier("Enemy", new Vector3(0f, 0f, -1f), 180f, false, 2001, 2);
		GameObject cam = Make("Camera", new Vector3(0f, 2f, -8f), "MainCamera");
		Add<Camera>(cam);
		Add<CameraManager>(cam);
		foreach (GameObject g in new[] { user, enemy, cam }) g.SetActive(true);

		// the level: `level DARK_04` etc. (default DARK_02); it adds the PlayerManager itself (levels above VILLAGE)
		var type = args.Length > 0 ? System.Enum.Parse<LevelManager.LEVELTYPE>(args[0], true) : LevelManager.LEVELTYPE.DARK_02;
		Engine.AddScene("Lobby");
		Engine.AddScene(type.ToString());
		if (type == LevelManager.LEVELTYPE.DARK_04) Make("Respawn", new Vector3(6f, 0f, 6f), "Respawn").SetActive(true);
		GameObject level = Make("LevelManager", Vector3.zero);
		Add<LevelManager>(level).m_idxLevel = type;
		level.SetActive(true);
	}
}

// The `level` scene, built as the engine loads a scene: objects created inactive, components added, their public
// fields set, then activated.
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

	public static void Build(string[] args)
	{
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
	}
}

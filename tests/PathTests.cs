/*
 * Checks the grid and waypoint pathfinders in a scene that each test rebuilds from scratch. A test
 * resets the Engine, creates objects inactive through Make, sets their fields, activates them and
 * then advances time with Engine.Frame or Engine.Run. The grid tests read the blocked cells back
 * through Blocked, so their expected lists run x-fastest within each y. The waypoint tests join
 * WaypointNode neighbour lists by index. They then check the routes that FindPath returns at once
 * and that RequestPath hands to its callback on a later frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PathTests
{
	static GameObject Make(string name, Vector3 at, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		// Left inactive so the caller can add components and set fields before SetActive(true)
		// starts them.
		g.SetActive(false);
		g.transform.position = at;
		return g;
	}

	static Pathfinder Grid()
	{
		GameObject g = Make("grid", Vector3.zero);
		Pathfinder pf = g.AddComponent<Pathfinder>();
		// The size is set before activation, and Blocked indexes Map up to these same bounds.
		pf.Width = 10;
		pf.Length = 10;
		g.SetActive(true);
		return pf;
	}

	static DynamicTDGridObject Obstacle(Vector3 at, bool timer = false, float lowestY = 0f)
	{
		GameObject g = Make("box", at);
		// A scale of 2 makes the box cover two cells on each axis. Centred at (4,1,4) it blocks
		// cells 3 and 4 in both x and z, as the first test expects.
		g.transform.localScale = new Vector3(2, 2, 2);
		g.AddComponent<MeshFilter>();
		g.AddComponent<MeshRenderer>();
		DynamicTDGridObject o = g.AddComponent<DynamicTDGridObject>();
		o.SetTimer = timer;
		o.lowestY = lowestY;
		g.SetActive(true);
		return o;
	}

	static List<string> Blocked(Pathfinder pf)
	{
		var cells = new List<string>();
		// Rows are the outer loop and columns the inner, so cells come out ordered by y and then
		// x, the order the expected arrays use.
		for (int y = 0; y < pf.Length; y++)
			for (int x = 0; x < pf.Width; x++)
				if (!pf.Map[x, y].isWalkable) cells.Add(x + "," + y);
		return cells;
	}

	[Fact]
	public void ObstacleBlocksItsCellsAndFollowsItsMoves()
	{
		Engine.Reset();
		Pathfinder pf = Grid();
		DynamicTDGridObject o = Obstacle(new Vector3(4, 1, 4));
		// No cell is marked until a frame has run with the obstacle active.
		Assert.Empty(Blocked(pf));
		Engine.Frame();
		Assert.Equal(new[] { "3,3", "4,3", "3,4", "4,4" }, Blocked(pf));
		o.transform.position = new Vector3(7, 1, 2);
		Engine.Frame();
		Assert.Equal(new[] { "6,1", "7,1", "6,2", "7,2" }, Blocked(pf));
		// Destroying the obstacle clears its cells straight away, with no further frame.
		Object.Destroy(o.gameObject);
		Assert.Empty(Blocked(pf));
	}

	[Fact]
	public void TimerObstacleRefreshesEveryFifthOfASecond()
	{
		Engine.Reset();
		Pathfinder pf = Grid();
		DynamicTDGridObject o = Obstacle(new Vector3(4, 1, 4), timer: true);
		// With the timer on, the cells follow the box only when the timer elapses. After 0.2 s of
		// frames the old cell 3,3 is still blocked, and by 0.3 s only the new cells are.
		o.timer = 0.2f;
		Engine.Frame(0.05f);
		o.transform.position = new Vector3(7, 1, 2);
		Engine.Run(3, 0.05f);
		Assert.Contains("3,3", Blocked(pf));
		Engine.Run(2, 0.05f);
		Assert.Equal(new[] { "6,1", "7,1", "6,2", "7,2" }, Blocked(pf));
	}

	[Fact]
	public void SamplesAtOrBelowLowestYMarkNothing()
	{
		Engine.Reset();
		Pathfinder pf = Grid();
		// The box spans y 0 to 2 around its centre at 1, so with lowestY at 2 no sample lies above
		// it and nothing is marked.
		Obstacle(new Vector3(4, 1, 4), lowestY: 2f);
		Engine.Frame();
		Assert.Empty(Blocked(pf));
	}

	static WaypointPathfinder Waypoints(Vector3[] at, int[][] links, string enemyAt = null)
	{
		GameObject g = Make("paths", Vector3.zero);
		WaypointPathfinder wp = g.AddComponent<WaypointPathfinder>();
		// Objects tagged Enemy that cover the end point stop the exact end from being added.
		wp.DisallowedTags = new List<string> { "Enemy" };
		// Node i is object "w"+i at at[i], tagged Waypoint, and links[i] holds the indexes of its
		// neighbours.
		var nodes = at.Select((p, i) => Make("w" + i, p, "Waypoint").AddComponent<WaypointNode>()).ToList();
		for (int i = 0; i < links.Length; i++)
			nodes[i].neighbors = links[i].Select(j => nodes[j]).ToList();
		g.SetActive(true);
		nodes.ForEach(n => n.gameObject.SetActive(true));
		Engine.Frame();
		return wp;
	}

	[Fact]
	public void RequestedRouteIsTheShortestWithTheExactEnd()
	{
		Engine.Reset();
		Vector3 a = new Vector3(0, 0, 0), b = new Vector3(5, 0, 5), c = new Vector3(10, 0, 0), d = new Vector3(5, 0, -20);
		// The edges are a-d, a-b, b-c and c-d. Going from a to c through b costs about 7.07 + 7.07
		// = 14.1, while going through d costs about 20.6 + 20.6 = 41.2, so b is chosen and the
		// exact end (11,0,0) follows c.
		WaypointPathfinder wp = Waypoints(new[] { a, b, c, d }, new[] { new[] { 3, 1 }, new[] { 0, 2 }, new[] { 1, 3 }, new[] { 0, 2 } });
		List<Vector3> route = null;
		wp.RequestPath(a, new Vector3(11, 0, 0), r => route = r);
		// RequestPath does not answer within the call; the route arrives during the next frame.
		Assert.Null(route);
		Engine.Frame();
		Assert.Equal(new[] { a, b, c, new Vector3(11, 0, 0) }, route);
	}

	[Fact]
	public void RouteDropsTheWaypointsThatTheExactEndsMakeNeedless()
	{
		Engine.Reset();
		Vector3 a = Vector3.zero, b = new Vector3(10, 0, 0);
		WaypointPathfinder wp = Waypoints(new[] { a, b }, new[] { new[] { 1 }, new[] { 0 } });
		// The end is nearest b, but closer to a than b is.
		Assert.Equal(new[] { a, new Vector3(6, 0, 5) }, wp.FindPath(a, new Vector3(6, 0, 5)));
		// The start is nearer to b than a is.
		Assert.Equal(new[] { b, new Vector3(12, 0, 0) }, wp.FindPath(new Vector3(4, 0, 0), new Vector3(12, 0, 0)));
	}

	[Fact]
	public void EndCoveredByADisallowedTagGetsNoExactEnd()
	{
		Engine.Reset();
		Vector3 a = Vector3.zero, b = new Vector3(10, 0, 0);
		WaypointPathfinder wp = Waypoints(new[] { a, b }, new[] { new[] { 1 }, new[] { 0 } });
		// The enemy's box sits over the end point (12,0,0), so the route stops at b. Untagging it
		// brings the exact end back with nothing else changed.
		GameObject enemy = Make("enemy", new Vector3(12, 0.5f, 0), "Enemy");
		enemy.AddComponent<BoxCollider>();
		enemy.SetActive(true);
		Assert.Equal(new[] { a, b }, wp.FindPath(a, new Vector3(12, 0, 0)));
		enemy.tag = "Untagged";
		Assert.Equal(new[] { a, b, new Vector3(12, 0, 0) }, wp.FindPath(a, new Vector3(12, 0, 0)));
	}

	[Fact]
	public void NoRouteIsEmptyAndNoWaypointsIsNull()
	{
		Engine.Reset();
		// The nodes have no links, so no route joins them and the result is empty. With no nodes
		// at all, FindPath returns null instead.
		WaypointPathfinder wp = Waypoints(new[] { Vector3.zero, new Vector3(10, 0, 0) }, new[] { new int[0], new int[0] });
		Assert.Empty(wp.FindPath(Vector3.zero, new Vector3(10, 0, 0)));
		Engine.Reset();
		wp = Waypoints(new Vector3[0], new int[0][]);
		Assert.Null(wp.FindPath(Vector3.zero, Vector3.one));
	}
}

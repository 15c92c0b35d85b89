// The start: does the engine's part for the game's scripts. It builds the named scene in code as the engine loads
// one, runs frames, prints each logged line, and takes commands from standard input until it ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Invariant culture makes "1.5" parse the same under any system locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	/// <summary>
	/// Reads three consecutive words, i to i + 2, as x, y and z.
	/// </summary>
	static Vector3 V(string[] w, int i) => new Vector3(F(w[i]), F(w[i + 1]), F(w[i + 2]));

	static void Main(string[] args)
	{
		// The --prefs flag and the path after it are removed wherever they appear, so the scene
		// name stays args[0]. A trailing --prefs with no path throws.
		int p = Array.IndexOf(args, "--prefs");
		if (p >= 0)
		{
			PlayerPrefs.FilePath = args[p + 1];
			args = args.Where((a, i) => i != p && i != p + 1).ToArray();
		}
		// Reset runs before any scene object is created.
		Engine.Reset();
		string scene = args.Length > 0 ? args[0] : "level";
		string[] rest = args.Skip(1).ToArray();
		if (scene == "level") LevelScene.Build(rest);
		else if (scene == "lobby") LobbyScene.Build(rest);
		else { Console.WriteLine("unknown scene: " + scene); return; }
		// One frame runs before any command, so Awake and Start have happened.
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped without being echoed.
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			switch (w[0])
			{
				case "frames": Engine.Run(int.Parse(w[1])); break;
				// Each input command is followed by one frame so that its effect shows up.
				case "click": Engine.Click(F(w[1]), F(w[2])); Engine.Frame(); break;
				case "press": Engine.Press(w[1]); Engine.Frame(); break;
				case "scroll": Engine.Scroll(F(w[1]), F(w[2]), F(w[3])); Engine.Frame(); break;
				case "gui": foreach (Engine.DrawnItem d in Engine.Drawn) Console.WriteLine(d); break;
				case "objects": foreach (GameObject g in Engine.Objects.Where(g => g.transform.parent == null)) Print(g, ""); break;
				// GameObject.Find returns null for an unknown name, and the move then throws.
				case "move": GameObject.Find(w[1]).transform.position = V(w, 2); break;
				case "destroy": UnityEngine.Object.Destroy(GameObject.Find(w[1])); break;
				case "grid": PrintGrid(); break;
				case "deliver":
					// Iterates over a copy. Calls sent during delivery are not in the copy, and
					// the Clear below removes them as well.
					foreach (PhotonView.SentCall c in PhotonView.Sent.ToList()) c.Deliver();
					PhotonView.Sent.Clear();
					break;
				case "path":
					// The start point is words 1 to 3 and the goal is words 4 to 6. The callback
					// prints the points, or null when no path is given.
					WaypointPathfinder.Instance.RequestPath(V(w, 1), V(w, 4), r => Console.WriteLine("path: " + (r == null ? "null" : string.Join(" ", r))));
					break;
				default: Console.WriteLine("commands: frames N | click X Y | press BUTTON | scroll X Y DY | gui | objects | move NAME X Y Z | destroy NAME | grid | path X Y Z X Y Z | deliver"); break;
			}
		}
	}

	/// <summary>
	/// Prints depth first, indented two spaces per level. Transform is left out of the component
	/// list, and shown or hidden appears only when there is a Renderer.
	/// </summary>
	static void Print(GameObject g, string indent)
	{
		Renderer r = g.GetComponent<Renderer>();
		string parts = string.Join(",", g.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
		Console.WriteLine(indent + g.name + (g.activeSelf ? "" : " (inactive)") + (g.tag != "Untagged" ? " [" + g.tag + "]" : "") + " at " + g.transform.position
			+ (r != null ? (r.enabled ? " shown" : " hidden") : "") + " {" + parts + "}");
		foreach (Transform c in g.transform) Print(c.gameObject, indent + "  ");
	}

	// Rows from the far side down, '#' a blocked cell.
	static void PrintGrid()
	{
		Pathfinder pf = Pathfinder.Instance;
		// The last row printed is y = 0. Map is indexed [x, y], and x runs left to right.
		for (int y = pf.Length - 1; y >= 0; y--)
			Console.WriteLine(string.Concat(Enumerable.Range(0, pf.Width).Select(x => pf.Map[x, y].isWalkable ? '.' : '#')));
	}
}

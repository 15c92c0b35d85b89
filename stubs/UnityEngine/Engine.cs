// Stand-in for the game engine's runtime: the frame loop a host drives, time, input, screen, log, settings,
// resources and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static int frame;
		internal static HashSet<string> pendingButtons = new HashSet<string>(), buttons = new HashSet<string>();
		internal static Vector2? pendingClick;
		internal static (Vector2 at, float by)? pendingScroll;
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		public class DrawnItem
		{
			public string Kind, Text;
			public Rect Rect;
			public override string ToString() => Kind + " \"" + Text + "\" " + Rect;
		}
		public static List<DrawnItem> Drawn = new List<DrawnItem>();
		public static IEnumerable<GameObject> Objects => objects;

		public static void Reset()
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent is null).ToList()) Object.Destroy(g);
			objects.Clear();
			routines.Clear();
			frame = 0;
			Time.time = Time.deltaTime = 0;
			pendingButtons.Clear();
			buttons.Clear();
			pendingClick = null;
			pendingScroll = null;
			Drawn = new List<DrawnItem>();
			Debug.Lines.Clear();
			Screen.width = 1920;
			Screen.height = 1080;
			SceneManagement.SceneManager.scenes.Clear();
			Random.InitState(1);
		}

		public static void Click(float x, float y) { pendingClick = new Vector2(x, y); }
		public static void Press(string button) { pendingButtons.Add(button); }
		public static void Scroll(float x, float y, float by) { pendingScroll = (new Vector2(x, y), by); }
		public static void AddScene(string name) => SceneManagement.SceneManager.scenes.Add(name);
		public static void Run(int frames, float dt = 0.02f) { for (int i = 0; i < frames; i++) Frame(dt); }

		public static void Frame(float dt = 0.02f)
		{
			frame++;
			Time.deltaTime = dt;
			Time.time += dt;
			buttons = pendingButtons;
			pendingButtons = new HashSet<string>();
			foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e); }
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update");
			Resume(false);
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "LateUpdate");
			GUI.Begin();
			// OnGUI runs once per frame here, while the engine calls it several times per frame,
			// once per GUI event.
			foreach (MonoBehaviour b in Live()) if (b.started) { GUI.color = Color.white; GUI.enabled = true; Send(b, "OnGUI"); }
			Drawn = GUI.drawing;
			pendingClick = null;
			pendingScroll = null;
			Resume(true);
			buttons.Clear();
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToList())
			{
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
				if (!c.done && c.Ready(endOfFrame)) c.Step();
			}
			routines.RemoveAll(c => c.done);
		}

		static List<MonoBehaviour> Live() => objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList()
			.Where(b => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy).ToList();

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		// Calls a message method (private ones too) by name; an exception is logged as the engine does.
		internal static object Send(Component target, string message)
		{
			if (target.destroyed && message != "OnDestroy") return null;
			Type type = target.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, message)] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}

	public static partial class Time
	{
		public static float time, deltaTime;
	}

	public static partial class Input
	{
		/// <summary>
		/// Both read one set, which holds a pressed button for a single frame, so GetButton does
		/// not stay true while the button is held; an unknown name gives false where the engine
		/// throws.
		/// </summary>
		public static bool GetButtonDown(string name) => Engine.buttons.Contains(name);
		public static bool GetButton(string name) => Engine.buttons.Contains(name);
	}

	public static partial class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public static partial class Debug
	{
		public static List<string> Lines = new List<string>();
		public static void Log(object message)
		{
			string s = message?.ToString() ?? "Null";
			Lines.Add(s);
			Console.WriteLine(s);
		}
		public static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
	}

	// Settings kept as key=value lines in a plain file.
	public static partial class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path = "PlayerPrefs.prefs";
		public static string FilePath { get { return path; } set { path = value; values = null; } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int i = line.IndexOf('=');
							if (i > 0) values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
						}
				}
				return values;
			}
		}
		public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		/// <summary>
		/// Every set writes the file at once, while the engine writes on Save or quit.
		/// </summary>
		public static void SetInt(string key, int v) { Values[key] = v.ToString(); Save(); }
		public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out string s) && int.TryParse(s, out int v) ? v : def;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out string s) ? s : def;
	}

	public enum SystemLanguage { Chinese, English, German, Japanese, Korean }

	public static partial class Application
	{
		/// <summary>
		/// A fixed value, not read from the system as in the engine.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
	}

	public partial struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Only these built-in names resolve; layers named in project settings give -1, unlike in
		/// the engine.
		/// </summary>
		public static int NameToLayer(string name) => Array.IndexOf(builtIn, name) is int i && i >= 0 && name != "" ? i : -1;
	}

	public partial class Texture : Object { }

	public partial class Texture2D : Texture { }

	public partial class TextAsset : Object
	{
		public string text;
	}

	public static partial class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		// Reads Resources/<path>.png, .txt or .prefab; a missing file gives null.
		public static Object Load(string path)
		{
			string full = Path.Combine(Engine.ResourcesRoot, path);
			if (loaded.TryGetValue(full, out Object o)) return o;
			string name = Path.GetFileName(path);
			// File contents are not used for textures or prefabs: a texture has only its name, and
			// a prefab has only a MeshFilter and a MeshRenderer.
			if (File.Exists(full + ".png")) o = new Texture2D { name = name };
			else if (File.Exists(full + ".txt")) o = new TextAsset { name = name, text = File.ReadAllText(full + ".txt") };
			else if (File.Exists(full + ".prefab"))
			{
				var g = new GameObject(name, true);
				g.AddComponent<MeshFilter>();
				g.AddComponent<MeshRenderer>();
				o = g;
			}
			else return null;
			return loaded[full] = o;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public partial struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool IsValid() => name != null;
	}

	public static partial class SceneManager
	{
		internal static List<string> scenes = new List<string>();
		public static int sceneCount => scenes.Count;
		public static Scene GetSceneAt(int i) => new Scene { name = scenes[i], buildIndex = i };
		/// <summary>
		/// Only checks the scene; unlike in the engine, nothing becomes active.
		/// </summary>
		public static bool SetActiveScene(Scene s) => s.IsValid() && s.buildIndex < scenes.Count;
	}
}

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class ExecuteInEditMode : Attribute { }
}

// Stand-in for the game engine's immediate-mode GUI: each OnGUI pass records what it draws (text, textures,
// buttons with their screen rects) for the host, and a button returns true when the host clicked inside it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class GUIStyle
	{
		public string name = "";
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		public static GUIStyle none => new GUIStyle();
	}

	public partial class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle verticalScrollbarThumb = new GUIStyle("verticalScrollbarThumb");
		public GUIStyle GetStyle(string name) => customStyles.FirstOrDefault(s => s.name == name) ?? GUIStyle.none;
	}

	public static partial class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		internal static List<Engine.DrawnItem> drawing = new List<Engine.DrawnItem>();
		static Stack<Vector2> origins = new Stack<Vector2>();
		static Vector2 origin;

		internal static void Begin()
		{
			drawing = new List<Engine.DrawnItem>();
			origins.Clear();
			origin = Vector2.zero;
		}
		static Rect Screen(Rect r) => new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
		static void Draw(string kind, Rect r, string text) => drawing.Add(new Engine.DrawnItem { Kind = kind, Rect = Screen(r), Text = text });

		public static void Label(Rect r, string text) => Draw("Label", r, text);
		public static void Label(Rect r, string text, GUIStyle style) => Draw("Label", r, text);
		public static void DrawTexture(Rect r, Texture tex) => Draw("Texture", r, tex == null ? "" : tex.name);
		public static bool Button(Rect r, string text) => Button(r, text, GUIStyle.none);
		// The first button drawn under the host's click takes it.
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Draw("Button", r, text);
			Vector2? click = Engine.pendingClick;
			if (!enabled || click == null || !Screen(r).Contains(click.Value)) return false;
			Engine.pendingClick = null;
			return true;
		}

		public static void BeginGroup(Rect r)
		{
			origins.Push(origin);
			origin += r.position;
		}
		public static void EndGroup() { origin = origins.Pop(); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view, bool alwaysH, bool alwaysV, GUIStyle h, GUIStyle v)
		{
			// The host's scroll over the view moves it down by that much, within the content.
			if (Engine.pendingScroll.HasValue && Screen(position).Contains(Engine.pendingScroll.Value.at))
			{
				scroll.y = Mathf.Clamp(scroll.y + Engine.pendingScroll.Value.by, 0f, Mathf.Max(0f, view.height - position.height));
				Engine.pendingScroll = null;
			}
			origins.Push(origin);
			origin += position.position - scroll;
			return scroll;
		}
		public static void EndScrollView() => EndGroup();
	}
}

namespace UnityEngine.UI
{
	// The UI namespace that the scripts import; they use nothing from it.
	public partial class Graphic : Behaviour { }
}

// Stand-in for the game engine's object model: objects, components, transforms, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object Copy() => (Object)MemberwiseClone();

		/// <summary>
		/// Destruction happens at once here, unlike Unity, which only marks the object and destroys
		/// it after the current frame's update loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject go) go.DestroyTree();
			else if (o is Component c) c.DestroyComponent();
			else o.destroyed = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return go.Clone(null, true);
			if (original is Component c) return c.gameObject.Clone(null, true).components[c.gameObject.components.IndexOf(c)];
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy)
			.SelectMany(g => type.IsInstanceOfType(g) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).Cast<Object>()).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	public sealed partial class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		bool _active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types) : this(name, false)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (!asset) Engine.objects.Add(this);
		}

		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !isAsset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (!was && activeInHierarchy) Wake();
			else if (was && !activeInHierarchy) ForTree(g => g.components.OfType<Behaviour>().ToList().ForEach(b => { if (b.awoken && b.enabled) Engine.Send(b, "OnDisable"); }));
		}
		// Awake for every component not yet awake in this active subtree, then OnEnable.
		internal void Wake()
		{
			var list = new List<Behaviour>();
			ForTree(g => { if (g.activeInHierarchy) list.AddRange(g.components.OfType<Behaviour>()); });
			foreach (Behaviour b in list) if (!b.awoken && !b.destroyed) { b.awoken = true; Engine.Send(b, "Awake"); if (b.enabled && !b.destroyed) Engine.Send(b, "OnEnable"); }
				else if (b.enabled && !b.destroyed) Engine.Send(b, "OnEnable");
		}
		internal void ForTree(Action<GameObject> a)
		{
			a(this);
			foreach (Transform c in transform.children.ToList()) c.gameObject.ForTree(a);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b && activeInHierarchy) { b.awoken = true; Engine.Send(b, "Awake"); if (b.enabled && !b.destroyed) Engine.Send(b, "OnEnable"); }
			return c;
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.Where(c => c is T).Cast<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			ForTree(g => { if (includeInactive || g.activeInHierarchy || g.isAsset) list.AddRange(g.components.Where(c => c is T).Cast<T>()); });
			return list.ToArray();
		}

		/// <summary>
		/// A tag that was never defined just matches nothing here, unlike Unity, which throws
		/// UnityException for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// Only an exact name matches here, while Unity's Find also accepts a hierarchy path of
		/// names joined by '/'.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);

		internal void DestroyTree()
		{
			var all = new List<GameObject>();
			ForTree(all.Add);
			transform.SetParent(null, true);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				Engine.objects.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
			}
			// Only OnDestroy is sent here, while Unity first sends OnDisable to the enabled
			// behaviours of an active object that is being destroyed.
			foreach (GameObject g in all)
				foreach (Behaviour b in g.components.OfType<Behaviour>()) if (b.awoken) Engine.Send(b, "OnDestroy");
		}

		// A copy with its components and children; awake at once when active.
		internal GameObject Clone(Transform parent, bool top)
		{
			var g = new GameObject(top ? name + "(Clone)" : name, false) { tag = tag, layer = layer, _active = _active };
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			g.transform.localScale = transform.localScale;
			if (parent != null) g.transform.SetParent(parent, false);
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies fields shallowly, so a field that points into the
				// original hierarchy still points there, unlike Unity's Instantiate, which remaps
				// such references to the matching cloned objects.
				var copy = (Component)c.Copy();
				copy.gameObject = g;
				if (copy is Behaviour b) { b.awoken = false; b.started = false; }
				g.components.Add(copy);
			}
			foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(g.transform, false);
			if (top && g.activeInHierarchy) g.Wake();
			return g;
		}
	}

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		internal void DestroyComponent()
		{
			destroyed = true;
			gameObject.components.Remove(this);
			if (this is Behaviour b && b.awoken) Engine.Send(b, "OnDestroy");
		}
	}

	public partial class Behaviour : Component
	{
		internal bool awoken, started;
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// The routine starts even on an inactive object here, unlike Unity, which logs an error
		/// and starts no coroutine on an inactive GameObject.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Engine.routines.Add(c);
			c.Step();
			return c;
		}
		public static void print(object message) => Debug.Log(message);
	}

	public partial class YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float wakeTime;
		internal int yieldFrame;
		internal bool done;

		// Runs the routine up to its next yield; a nested routine runs at once.
		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { stack.Push(nested); continue; }
				waitFor = cur;
				yieldFrame = Engine.frame;
				if (cur is WaitForSeconds w) wakeTime = Time.time + w.seconds;
				return;
			}
		}

		internal bool Ready(bool endOfFrame)
		{
			if (waitFor is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (waitFor is Coroutine other) return other.done;
			if (Engine.frame <= yieldFrame) return false;
			return !(waitFor is WaitForSeconds) || Time.time >= wakeTime;
		}
	}

	public partial class Transform : Component, IEnumerable
	{
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return _parent is null ? lp : _parent.TransformPoint(lp); }
			set { lp = _parent is null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent is null ? lr : _parent.rotation * lr; }
			set { lr = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		// Setting the parent keeps the world pose.
		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position, sc = lossyScale;
			Quaternion wr = rotation;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (!worldPositionStays) return;
			position = wp;
			rotation = wr;
			Vector3 ps = p is null ? Vector3.one : p.lossyScale;
			ls = new Vector3(sc.x / ps.x, sc.y / ps.y, sc.z / ps.z);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = lp + lr * Vector3.Scale(ls, p);
			return _parent is null ? local : _parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(lr) * ((_parent is null ? p : _parent.InverseTransformPoint(p)) - lp);
			return new Vector3(q.x / ls.x, q.y / ls.y, q.z / ls.z);
		}
	}
}

// Stand-in for the game engine's built-in components: meshes and renderers, box-shaped colliders with ray and
// sphere casts, animator parameters, audio, cameras and lights.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Mesh : Object
	{
		// A blank mesh is the unit cube.
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public partial class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		// World bounds of the mesh's local bounds carried through the transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				if (f == null || f.mesh == null) return new Bounds(transform.position, Vector3.zero);
				return Box.World(transform, f.mesh.bounds);
			}
		}
	}

	public partial class MeshRenderer : Renderer { }

	static class Box
	{
		internal static Bounds World(Transform t, Bounds local)
		{
			Vector3 mn = local.min, mx = local.max;
			var b = new Bounds(t.TransformPoint(mn), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
			return b;
		}
	}

	public partial class Collider : Component
	{
		public bool enabled = true;
		internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

		// Distance along the ray to this collider's box grown by radius, 0 when the start is inside, -1 on a miss.
		internal float Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance)
		{
			Bounds box = LocalBox;
			Vector3 s = transform.lossyScale;
			// A sphere cast grows the box by the radius on each axis, so it hits at corners
			// earlier than the engine's true sphere sweep, or where that sweep would miss.
			box.extents += new Vector3(radius / Math.Abs(s.x), radius / Math.Abs(s.y), radius / Math.Abs(s.z));
			Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + dir) - o;
			float tmin = 0f, tmax = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < box.min[i] || o[i] > box.max[i]) return -1f;
					continue;
				}
				float t1 = (box.min[i] - o[i]) / d[i], t2 = (box.max[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return -1f;
			}
			return tmin;
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds LocalBox => new Bounds(center, size);
	}

	public partial class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		/// <summary>
		/// The capsule is cast as its bounding box with square ends, unlike the engine's rounded
		/// capsule.
		/// </summary>
		internal override Bounds LocalBox
		{
			get
			{
				Vector3 size = Vector3.one * radius * 2f;
				size[direction] = Math.Max(height, radius * 2f);
				return new Bounds(center, size);
			}
		}
	}

	public partial struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider?.transform;
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool startInside)
		{
			Vector3 dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!startInside && c.Cast(origin, dir, 0f, 0f) == 0f) continue;
				float t = c.Cast(origin, dir, radius, maxDistance);
				// The point is the sphere's centre along the ray, not a contact on the collider;
				// for hits at the start, the engine gives the zero vector.
				if (t >= 0f) hits.Add(new RaycastHit { collider = c, distance = t, point = origin + dir * t });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		// A ray starting inside a collider does not hit it, as in the engine.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, 0f, maxDistance, layerMask, false);
			hit = hits.FirstOrDefault();
			return hits.Count > 0;
		}
		// Colliders the sphere already touches at the start are hit at distance 0.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();
	}

	public partial class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		/// <summary>
		/// The trigger stays set until it is overwritten, since nothing consumes it as the engine's
		/// transitions do.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	public partial class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public partial class Camera : Behaviour { }

	public partial class Light : Behaviour { }
}

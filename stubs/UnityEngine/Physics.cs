// Part of the plain stand-in of the Unity engine: 2D bodies move by their velocity at the fixed step;
// box and circle colliders report trigger and collision messages by overlap (no solver); raycasts
// and overlap queries use the same shapes. Also the Camera and its view, for OnBecameInvisible.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0 }
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool freezeRotation;
		public bool simulated = true;
		public RigidbodyType2D bodyType;

		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.eulerAngles = new Vector3(0, 0, value); }
		}

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		/// <summary>
		/// Tests the shapes' overlap at the moment of the call, whereas Unity answers from the
		/// contacts found at the last physics step, so results can differ between steps.
		/// </summary>
		public bool IsTouching(Collider2D other) { return other != null && isActiveAndEnabled && other.isActiveAndEnabled && Physics2D.Overlap(this, other); }
		internal Vector2 Center { get { return transform.TransformPoint(offset); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal Vector2 HalfSize { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
	}

	/// <summary>3D collider: only its enabled flag is used by the scripts.</summary>
	public class Collider : Behaviour { }
	public class ControllerColliderHit { }

	public struct ContactPoint2D { public Vector2 point { get; internal set; } public Collider2D collider { get; internal set; } public Collider2D otherCollider { get; internal set; } }

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public GameObject gameObject { get { var body = collider.attachedRigidbody; return body != null ? body.gameObject : collider.gameObject; } }
		public Vector2 relativeVelocity { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { foreach (var p in Physics2D.layerNames) if (p.Value == layerName) return p.Key; return -1; }
	}

	public static class Physics2D
	{
		public const int AllLayers = -1;
		public static bool queriesStartInColliders = true;
		internal static Dictionary<int, string> layerNames = new Dictionary<int, string>();
		static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		internal static void Reset()
		{
			layerNames = new Dictionary<int, string> { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" } };
			ignoredLayers = new HashSet<(int, int)>();
			contacts = new Dictionary<(Collider2D, Collider2D), bool>();
		}

		static Physics2D() { Reset(); }

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		static List<Collider2D> Colliders(int layerMask)
		{
			return Engine.SceneObjects().Where(g => (layerMask & 1 << g.layer) != 0)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		internal static bool Contains(Collider2D c, Vector2 p)
		{
			var center = c.Center;
			if (c is CircleCollider2D circle) return (p - center).magnitude <= circle.WorldRadius;
			// Boxes are treated as axis-aligned: the transform's rotation is ignored here and in
			// Overlap and Enter, while Unity's BoxCollider2D turns with its object.
			var h = ((BoxCollider2D)c).HalfSize;
			return Mathf.Abs(p.x - center.x) <= h.x && Mathf.Abs(p.y - center.y) <= h.y;
		}

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (ca.Center - cb.Center).magnitude < ca.WorldRadius + cb.WorldRadius;
			if (a is BoxCollider2D ba && b is BoxCollider2D bb)
			{
				Vector2 d = ba.Center - bb.Center, ha = ba.HalfSize, hb = bb.HalfSize;
				return Mathf.Abs(d.x) < ha.x + hb.x && Mathf.Abs(d.y) < ha.y + hb.y;
			}
			var box = (a as BoxCollider2D) ?? (BoxCollider2D)b;
			var circle = (a as CircleCollider2D) ?? (CircleCollider2D)b;
			if (box == null || circle == null) return false;
			Vector2 bc = box.Center, half = box.HalfSize, cc = circle.Center;
			var closest = new Vector2(Mathf.Clamp(cc.x, bc.x - half.x, bc.x + half.x), Mathf.Clamp(cc.y, bc.y - half.y, bc.y + half.y));
			return (closest - cc).magnitude < circle.WorldRadius;
		}

		/// <summary>One fixed step: bodies move by velocity, then contacts are compared with the last step's.</summary>
		internal static void Step(float dt)
		{
			foreach (var body in Engine.SceneObjects().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
			{
				if (!body.simulated || body.bodyType == RigidbodyType2D.Static) continue;
				if (body.drag > 0) body.velocity *= 1f / (1f + body.drag * dt);
				// No gravity is applied, whereas Unity also pulls dynamic bodies by
				// Physics2D.gravity times their gravity scale.
				body.position += body.velocity * dt;
				if (!body.freezeRotation && body.angularVelocity != 0) body.rotation += body.angularVelocity * dt;
			}
			var all = Colliders(AllLayers);
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject) continue;
					if (ignoredLayers.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))) continue;
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra != null && ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !(ra != null && ra.bodyType == RigidbodyType2D.Dynamic) && !(rb != null && rb.bodyType == RigidbodyType2D.Dynamic)) continue;
					if (Overlap(a, b)) now[(a, b)] = trigger;
				}
			var before = contacts;
			contacts = now;
			foreach (var pair in now)
				Report(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key)) Report(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
		}

		static void Report(Collider2D a, Collider2D b, bool trigger, string phase)
		{
			if (trigger)
			{
				if (a) Engine.Send(Receivers(a), "OnTrigger" + phase, b, SendMessageOptions.DontRequireReceiver);
				if (b) Engine.Send(Receivers(b), "OnTrigger" + phase, a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Vector2 va = a && a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector2.zero;
			Vector2 vb = b && b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector2.zero;
			if (a && b) Engine.Send(Receivers(a), "OnCollision" + phase, Collision(b, a, vb - va), SendMessageOptions.DontRequireReceiver);
			if (a && b) Engine.Send(Receivers(b), "OnCollision" + phase, Collision(a, b, va - vb), SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A contact is told to the collider's object and to its body's, when that is another one.</summary>
		static GameObject[] Receivers(Collider2D c)
		{
			var body = c.attachedRigidbody;
			return body == null || body.gameObject == c.gameObject ? new[] { c.gameObject } : new[] { c.gameObject, body.gameObject };
		}

		static Collision2D Collision(Collider2D other, Collider2D self, Vector2 relative)
		{
			var point = (other.Center + self.Center) * 0.5f;
			return new Collision2D { collider = other, otherCollider = self, relativeVelocity = relative, contacts = new[] { new ContactPoint2D { point = point, collider = other, otherCollider = self } } };
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var dir = direction.normalized;
			var best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			foreach (var c in Colliders(layerMask))
			{
				float t = Enter(c, origin, dir);
				if (t < 0 || t > distance || t >= bestT) continue;
				if (t == 0 && !queriesStartInColliders) continue;
				bestT = t;
				var point = origin + dir * t;
				// The normal points from the collider's center to the hit point, so for a box it
				// matches a face normal only when the ray meets the middle of a face; Unity
				// returns the surface normal.
				best = new RaycastHit2D { collider = c, point = point, distance = t, fraction = float.IsInfinity(distance) ? 0 : t / distance, normal = (point - c.Center).normalized };
			}
			return best;
		}

		/// <summary>The distance along the ray where it enters the collider; 0 from inside; -1 for a miss.</summary>
		static float Enter(Collider2D c, Vector2 o, Vector2 d)
		{
			if (Contains(c, o)) return 0f;
			var center = c.Center;
			if (c is CircleCollider2D circle)
			{
				var m = o - center;
				float b = Vector2.Dot(m, d), cc = Vector2.Dot(m, m) - circle.WorldRadius * circle.WorldRadius;
				float disc = b * b - cc;
				if (disc < 0) return -1f;
				float t = -b - Mathf.Sqrt(disc);
				return t >= 0 ? t : -1f;
			}
			var h = ((BoxCollider2D)c).HalfSize;
			float tmin = 0f, tmax = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, lo = (axis == 0 ? center.x - h.x : center.y - h.y), hi = (axis == 0 ? center.x + h.x : center.y + h.y);
				if (Mathf.Abs(da) < 1e-8f) { if (oa < lo || oa > hi) return -1f; continue; }
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			return tmin <= tmax ? tmin : -1f;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, AllLayers); }

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var probe = new GameObject("[probe]");
			Engine.objects.Remove(probe);
			probe.transform.position = point;
			var shape = new CircleCollider2D { radius = radius };
			shape.owner = probe;
			probe.components.Add(shape);
			var hits = Colliders(layerMask).Where(c => Overlap(shape, c)).ToArray();
			probe.destroyed = true;
			return hits;
		}
	}

	public class Camera : Behaviour
	{
		internal static readonly Dictionary<Renderer, bool> visibility = new Dictionary<Renderer, bool>();
		public float orthographicSize = 5f;

		public static Camera main { get { return Engine.SceneObjects().Where(g => g.tag == "MainCamera").SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled); } }
		public static Camera[] allCameras { get { return Engine.SceneObjects().SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToArray(); } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, pixelWidth, pixelHeight); } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		Vector2 HalfView { get { return new Vector2(orthographicSize * aspect, orthographicSize); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var p = transform.position;
			var h = HalfView;
			return new Vector3(p.x + (v.x * 2 - 1) * h.x, p.y + (v.y * 2 - 1) * h.y, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var p = transform.position;
			var h = HalfView;
			return new Vector3((w.x - p.x) / h.x * 0.5f + 0.5f, (w.y - p.y) / h.y * 0.5f + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }

		bool Sees(Renderer r)
		{
			// Visibility is judged from the object's position and lossy scale, as a rectangle of
			// that size, not from the renderer's bounds that Unity culls by.
			var v = WorldToViewportPoint(r.transform.position);
			var s = r.transform.lossyScale;
			float mx = 0.5f * Mathf.Abs(s.x) / (2 * HalfView.x), my = 0.5f * Mathf.Abs(s.y) / (2 * HalfView.y);
			return v.x >= -mx && v.x <= 1 + mx && v.y >= -my && v.y <= 1 + my;
		}

		/// <summary>Sends OnBecameVisible and OnBecameInvisible when a renderer enters or leaves every camera's view.</summary>
		internal static void CheckVisibility()
		{
			var cameras = allCameras;
			foreach (var r in Engine.SceneObjects().SelectMany(g => g.components.OfType<Renderer>()).ToList())
			{
				if (r.destroyed || !r.enabled) continue;
				bool seen = cameras.Any(c => c.Sees(r));
				visibility.TryGetValue(r, out var was);
				if (seen == was) continue;
				visibility[r] = seen;
				Engine.Send(new[] { r.gameObject }, seen ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
			foreach (var gone in visibility.Keys.Where(r => r.destroyed).ToList()) visibility.Remove(gone);
		}
	}
}

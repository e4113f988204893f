// Stand-in for the Unity engine's 2D physics, boxes only: gravity and velocity in fixed steps,
// landing on solid boxes, trigger and collision messages, and ray and line casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		internal static readonly List<string> names = new List<string>();
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;

		/// <summary>
		/// An unknown name gets a new layer numbered from 8, in the order names are first asked
		/// for, unlike Unity, which returns -1 for a name not set up in its layer settings.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int index = Array.IndexOf(builtIn, layerName);
			if (index >= 0) return index;
			if (!names.Contains(layerName)) names.Add(layerName);
			return 8 + names.IndexOf(layerName);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		public Vector2 offset { get; set; }

		internal (float x0, float y0, float x1, float y1) Box
		{
			get
			{
				Vector3 s = transform.lossyScale, p = transform.position;
				float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
				float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
				return (cx - hx, cy - hy, cx + hx, cy + hy);
			}
		}

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
				return null;
			}
		}
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1;
		/// <summary>
		/// Adds force times 0.02 to the velocity, as if mass were one and the fixed step 0.02
		/// seconds; Unity divides by the body's mass.
		/// </summary>
		public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		internal float distance;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		const int DefaultMask = ~(1 << 2);

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
			else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
		}

		internal static void Step(float dt)
		{
			BoxCollider2D[] boxes = Engine.LiveComponents<BoxCollider2D>().ToArray();
			Dictionary<BoxCollider2D, Rigidbody2D> bodyOf = boxes.ToDictionary(b => b, b => b.Body);
			// Contacts are found from the positions at which the step begins, before bodies move.
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			var begun = new List<(BoxCollider2D, Rigidbody2D, BoxCollider2D, Rigidbody2D, bool)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					Rigidbody2D bodyA = bodyOf[a], bodyB = bodyOf[b];
					if ((bodyA == null && bodyB == null) || bodyA == bodyB || ignored.Contains((a, b))) continue;
					var (p, q) = (a.Box, b.Box);
					if (p.x0 > q.x1 || q.x0 > p.x1 || p.y0 > q.y1 || q.y0 > p.y1) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					begun.Add((a, bodyA, b, bodyB, a.isTrigger || b.isTrigger));
				}
			foreach (Rigidbody2D body in Engine.LiveComponents<Rigidbody2D>())
			{
				if (!body.isKinematic) body.velocity = new Vector2(body.velocity.x, body.velocity.y - 9.81f * body.gravityScale * dt);
				BoxCollider2D[] own = boxes.Where(b => bodyOf[b] == body && !b.isTrigger).ToArray();
				float[] bottoms = own.Select(b => b.Box.y0).ToArray();
				body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt);
				// Only landing on top of another box is resolved, so unlike Unity's solver a body
				// here passes through walls and ceilings.
				if (body.isKinematic || body.velocity.y > 0) continue;
				for (int i = 0; i < own.Length; i++)
					foreach (BoxCollider2D other in boxes.Where(b => !b.isTrigger && bodyOf[b] != body && !ignored.Contains((own[i], b))))
					{
						var (a, o) = (own[i].Box, other.Box);
						if (a.x0 < o.x1 && a.x1 > o.x0 && bottoms[i] >= o.y1 - 1e-3f && a.y0 < o.y1)
						{
							// Set on top; ground friction (0.4) slows a body that nothing drives.
							body.transform.position += new Vector3(0, o.y1 - a.y0);
							float slowed = Math.Max(0, Math.Abs(body.velocity.x) - 0.4f * 9.81f * body.gravityScale * dt);
							body.velocity = new Vector2(Math.Sign(body.velocity.x) * slowed, 0);
						}
					}
			}
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, bodyA, b, bodyB, trigger) in begun) { Contact(a, bodyA, b, trigger); Contact(b, bodyB, a, trigger); }
		}

		/// <summary>
		/// Only enter messages are sent; Unity also sends stay and exit messages for triggers and
		/// collisions.
		/// </summary>
		static void Contact(BoxCollider2D self, Rigidbody2D body, BoxCollider2D other, bool trigger)
		{
			object arg = trigger ? other : new Collision2D { collider = other };
			foreach (GameObject g in new[] { self.gameObject, body ? body.gameObject : null }.Where(g => g).Distinct())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
					if (b.awoken && g.activeInHierarchy && Engine.Find(b.GetType(), trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D") != null)
						Engine.Call(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultMask) =>
			RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) =>
			Raycast(start, new Vector2(end.x - start.x, end.y - start.y), ((Vector3)end - start).magnitude, layerMask);

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (BoxCollider2D box in Engine.LiveComponents<BoxCollider2D>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
			{
				var (x0, y0, x1, y1) = box.Box;
				float near = 0, far = distance;
				bool inside = origin.x >= x0 && origin.x <= x1 && origin.y >= y0 && origin.y <= y1;
				if (!inside && (d.x == 0 && d.y == 0 || !Slab(origin.x, d.x, x0, x1, ref near, ref far) || !Slab(origin.y, d.y, y0, y1, ref near, ref far)))
					continue;
				hits.Add(new RaycastHit2D { collider = box, distance = near, point = new Vector2(origin.x + d.x * near, origin.y + d.y * near) });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (d == 0) return o >= min && o <= max;
			float t0 = (min - o) / d, t1 = (max - o) / d;
			near = Math.Max(near, Math.Min(t0, t1));
			far = Math.Min(far, Math.Max(t0, t1));
			return near <= far;
		}
	}
}

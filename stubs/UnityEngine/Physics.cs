// Stand-in for the Unity engine: plain physics. Rigidbodies integrate gravity in fixed steps; colliders only raise trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }

		internal void integrate(float dt) {
			if (isKinematic) return;
			velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal virtual bool overlaps(Collider other) => false;
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 min = Vector3.one * float.MaxValue, max = -min;
				for (int i = 0; i < 8; i++) {
					Vector3 p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
		// The point of the box nearest to p, in world space.
		internal Vector3 closestPoint(Vector3 p) {
			Vector3 l = transform.InverseTransformPoint(p) - center, e = size * 0.5f;
			return transform.TransformPoint(center + new Vector3(Mathf.Clamp(l.x, -e.x, e.x), Mathf.Clamp(l.y, -e.y, e.y), Mathf.Clamp(l.z, -e.z, e.z)));
		}
		internal override bool overlaps(Collider other) => other is SphereCollider s ? s.overlaps(this) : other is BoxCollider && bounds.Intersects(other.bounds);
	}

	public class SphereCollider : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal Vector3 worldCenter => transform.TransformPoint(center);
		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds => new Bounds(worldCenter, Vector3.one * 2 * worldRadius);
		internal override bool overlaps(Collider other) => overlapsAt(other, worldCenter);
		internal bool overlapsAt(Collider other, Vector3 c) {
			float r = worldRadius;
			if (other is SphereCollider s) return (s.worldCenter - c).sqrMagnitude <= (r + s.worldRadius) * (r + s.worldRadius);
			return other is BoxCollider b && (b.closestPoint(c) - c).sqrMagnitude <= r * r;
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void reset() { gravity = new Vector3(0, -9.81f, 0); touching.Clear(); }

		static bool live(Collider c) => c && c.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy;

		// Moves the bodies, then sends OnTriggerEnter/OnTriggerExit to both sides of each pair of a body's collider and a
		// collider that begin or end to overlap, one of them a trigger; a sphere is tested along its whole move.
		internal static void step(float dt) {
			Collider[] colliders = EngineHost.objects.ToArray().SelectMany(g => g.components.OfType<Collider>()).Where(live).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody rb in EngineHost.objects.ToArray().SelectMany(g => g.components.OfType<Rigidbody>()).ToArray()) {
				if (!rb || !rb.gameObject.activeInHierarchy) continue;
				Vector3 from = rb.position;
				rb.integrate(dt);
				Vector3 move = rb.position - from;
				foreach (Collider mine in rb.GetComponentsInChildren<Collider>().Where(live))
					foreach (Collider other in colliders) {
						if ((!mine.isTrigger && !other.isTrigger) || other.attachedRigidbody == rb || other.transform.IsChildOf(rb.transform)) continue;
						if (now.Contains((other, mine)) || !overlapsAlong(mine, other, move)) continue;
						now.Add((mine, other));
					}
			}
			// No OnTriggerStay is ever sent here, while Unity sends it on each physics step that a
			// pair keeps overlapping.
			foreach (var pair in now) if (!touching.Contains(pair)) notify(pair, "OnTriggerEnter");
			foreach (var pair in touching) if (!now.Contains(pair) && live(pair.Item1) && live(pair.Item2)) notify(pair, "OnTriggerExit");
			touching = now;
		}

		static bool overlapsAlong(Collider mine, Collider other, Vector3 move) {
			if (!(mine is SphereCollider s) || s.worldRadius <= 0) return mine.overlaps(other);
			// Unity's default discrete detection tests only where the body ends up, so a fast body
			// can pass through a thin trigger there. Here up to 100 samples along the move catch
			// it: a 0.5 radius moving 2 units is tested at 5 points.
			int n = Math.Min(100, (int)Math.Ceiling(move.magnitude / s.worldRadius));
			Vector3 end = s.worldCenter;
			for (int i = n; i >= 0; i--) if (s.overlapsAt(other, end - move * ((float)i / Math.Max(n, 1)))) return true;
			return false;
		}

		static void notify((Collider a, Collider b) pair, string message) {
			// Messages go only to each collider's own GameObject. Unity also sends them to the
			// attached Rigidbody's GameObject when the collider sits on a child.
			foreach (MonoBehaviour mb in pair.a.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (mb.isOn) EngineHost.send(mb, message, pair.b);
			foreach (MonoBehaviour mb in pair.b.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (mb.isOn) EngineHost.send(mb, message, pair.a);
		}
	}
}

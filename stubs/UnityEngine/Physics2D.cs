// Stand-in for the Unity engine's 2D physics (not available here), kept plain: Rigidbody2D
// integrates with gravity each fixed step; box colliders are axis-aligned boxes; overlaps send
// OnTriggerEnter2D once and OnTriggerStay2D while they last, and two solid boxes send
// OnCollisionEnter2D on first contact, the moving body being pushed out and stopped on that axis;
// IgnoreLayerCollision; Raycast returns the nearest box on the mask's layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public bool isKinematic;
		[NonSerialized] internal Vector2 force;

		public void AddForce (Vector2 f) {
			force += f;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D rb = t.gameObject.rigidbody2D;
					if (rb != null) { return rb; }
				}
				return null;
			}
		}

		internal virtual Rect box () { return new Rect (); }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		public Vector2 center { get { return offset; } set { offset = value; } }

		/// <summary>
		/// Rotation and scale of the transform are ignored, so the box stays axis-aligned at its
		/// set size; Unity's BoxCollider2D turns and scales with its transform.
		/// </summary>
		internal override Rect box () {
			Vector3 p = transform.position;
			return new Rect (p.x + offset.x - size.x / 2f, p.y + offset.y - size.y / 2f, size.x, size.y);
		}
	}

	public class Collision2D {
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit2D {
		public Vector2 point;
		public float distance;
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool (RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2 (0f, -9.81f);
		static bool[,] ignored = new bool[32, 32];
		static HashSet<long> triggering = new HashSet<long> ();
		static HashSet<long> touching = new HashSet<long> ();
		static Dictionary<Collider2D, int> ids = new Dictionary<Collider2D, int> ();
		static int nextId;

		internal static void Reset () {
			ignored = new bool[32, 32];
			triggering.Clear ();
			touching.Clear ();
			ids.Clear ();
		}

		public static void IgnoreLayerCollision (int layer1, int layer2) { IgnoreLayerCollision (layer1, layer2, true); }

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore) {
			if (layer1 < 0 || layer2 < 0) { return; }
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		static List<Collider2D> colliders () {
			List<Collider2D> list = new List<Collider2D> ();
			foreach (GameObject go in Engine.Scene ()) {
				if (!go.activeInHierarchy || go.destroyPending) { continue; }
				foreach (Component c in go.components) {
					Collider2D col = c as Collider2D;
					if (col != null && col.enabled && !col.destroyed) { list.Add (col); }
				}
			}
			return list;
		}

		static int id (Collider2D c) {
			int i;
			if (!ids.TryGetValue (c, out i)) {
				i = nextId++;
				ids[c] = i;
			}
			return i;
		}

		static long key (Collider2D a, Collider2D b) {
			long x = id (a), y = id (b);
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		static bool overlap (Rect a, Rect b, float skin) {
			return a.x < b.x + b.width + skin && b.x < a.x + a.width + skin && a.y < b.y + b.height + skin && b.y < a.y + a.height + skin;
		}

		/// <summary>One fixed step: integrate, push solid boxes apart, send the contact messages.</summary>
		internal static void Step (float dt) {
			List<Rigidbody2D> bodies = new List<Rigidbody2D> ();
			foreach (GameObject go in Engine.Scene ()) {
				if (!go.activeInHierarchy || go.destroyPending) { continue; }
				Rigidbody2D rb = go.rigidbody2D;
				if (rb != null) { bodies.Add (rb); }
			}
			List<Collider2D> all = colliders ();
			int n = all.Count;
			Rigidbody2D[] owner = new Rigidbody2D[n];
			int[] layers = new int[n];
			Rect[] boxes = new Rect[n];
			List<int> solids = new List<int> ();
			for (int i = 0; i < n; i++) {
				owner[i] = all[i].attachedRigidbody;
				layers[i] = all[i].gameObject.layer;
				if (!all[i].isTrigger) { solids.Add (i); }
			}
			List<KeyValuePair<Collider2D, Collider2D>> enters = new List<KeyValuePair<Collider2D, Collider2D>> ();
			HashSet<long> nowTouching = new HashSet<long> ();
			// Two substeps keep falling bodies from passing through thin boxes.
			for (int sub = 0; sub < 2; sub++) {
				integrate (bodies, dt / 2f, sub == 0);
				{
					foreach (int i in solids) { boxes[i] = all[i].box (); }
					foreach (KeyValuePair<int, int> p in pairs (solids, boxes, false, 0.01f)) {
						int i = p.Key, j = p.Value;
						if (ignored[layers[i], layers[j]] || ReferenceEquals (owner[i], owner[j])) { continue; }
						bool dynamicI = owner[i] != null && !owner[i].isKinematic;
						bool dynamicJ = owner[j] != null && !owner[j].isKinematic;
						if (!dynamicI && !dynamicJ) { continue; }
						if (!dynamicI) {
							int t = i;
							i = j;
							j = t;
						}
						Rect ba = all[i].box (), bb = all[j].box ();
						if (!overlap (ba, bb, 0.01f)) { continue; }
						long k = key (all[i], all[j]);
						if (nowTouching.Add (k) && !touching.Contains (k)) { enters.Add (new KeyValuePair<Collider2D, Collider2D> (all[i], all[j])); }
						separate (owner[i], ba, dynamicI && dynamicJ ? owner[j] : null, bb);
						boxes[i] = all[i].box ();
						boxes[j] = all[j].box ();
					}
				}
			}
			touching = nowTouching;

			HashSet<long> nowTriggering = new HashSet<long> ();
			List<KeyValuePair<Collider2D, Collider2D>> stays = new List<KeyValuePair<Collider2D, Collider2D>> ();
			List<KeyValuePair<Collider2D, Collider2D>> triggerEnters = new List<KeyValuePair<Collider2D, Collider2D>> ();
			List<int> everyone = new List<int> ();
			for (int i = 0; i < n; i++) {
				boxes[i] = all[i].box ();
				everyone.Add (i);
			}
			foreach (KeyValuePair<int, int> p in pairs (everyone, boxes, true, 0f)) {
				int i = p.Key, j = p.Value;
				if (!(all[i].isTrigger || all[j].isTrigger) || ignored[layers[i], layers[j]]) { continue; }
				if (ReferenceEquals (owner[i], owner[j]) || (owner[i] == null && owner[j] == null)) { continue; }
				if (!overlap (boxes[i], boxes[j], 0f)) { continue; }
				long k = key (all[i], all[j]);
				if (!nowTriggering.Add (k)) { continue; }
				if (!triggering.Contains (k)) { triggerEnters.Add (new KeyValuePair<Collider2D, Collider2D> (all[i], all[j])); }
				stays.Add (new KeyValuePair<Collider2D, Collider2D> (all[i], all[j]));
			}
			triggering = nowTriggering;

			// Only enter and stay messages are sent here; Unity also sends OnCollisionStay2D,
			// OnCollisionExit2D and OnTriggerExit2D.
			foreach (KeyValuePair<Collider2D, Collider2D> p in enters) {
				send (p.Key, "OnCollisionEnter2D", new Collision2D { collider = p.Value });
				send (p.Value, "OnCollisionEnter2D", new Collision2D { collider = p.Key });
			}
			foreach (KeyValuePair<Collider2D, Collider2D> p in triggerEnters) {
				send (p.Key, "OnTriggerEnter2D", p.Value);
				send (p.Value, "OnTriggerEnter2D", p.Key);
			}
			foreach (KeyValuePair<Collider2D, Collider2D> p in stays) {
				send (p.Key, "OnTriggerStay2D", p.Value);
				send (p.Value, "OnTriggerStay2D", p.Key);
			}
		}

		/// <summary>Pairs whose boxes meet along one axis (sweep and prune), lower index first.</summary>
		static List<KeyValuePair<int, int>> pairs (List<int> set, Rect[] boxes, bool alongX, float skin) {
			int[] order = set.OrderBy (i => alongX ? boxes[i].x : boxes[i].y).ToArray ();
			List<KeyValuePair<int, int>> found = new List<KeyValuePair<int, int>> ();
			for (int a = 0; a < order.Length; a++) {
				Rect ra = boxes[order[a]];
				float end = (alongX ? ra.x + ra.width : ra.y + ra.height) + skin;
				for (int b = a + 1; b < order.Length; b++) {
					Rect rb = boxes[order[b]];
					if ((alongX ? rb.x : rb.y) > end) { break; }
					int i = Math.Min (order[a], order[b]), j = Math.Max (order[a], order[b]);
					found.Add (new KeyValuePair<int, int> (i, j));
				}
			}
			return found;
		}

		static void integrate (List<Rigidbody2D> bodies, float dt, bool applyForce) {
			foreach (Rigidbody2D rb in bodies) {
				if (!rb.isKinematic) {
					rb.velocity += gravity * rb.gravityScale * dt;
					if (applyForce) { rb.velocity += rb.force / rb.mass * (dt * 2f); }
				}
				if (applyForce) { rb.force = Vector2.zero; }
				Vector3 p = rb.transform.position;
				p.x += rb.velocity.x * dt;
				p.y += rb.velocity.y * dt;
				rb.transform.position = p;
				if (rb.angularVelocity != 0f) {
					Vector3 e = rb.transform.eulerAngles;
					e.z += rb.angularVelocity * dt;
					rb.transform.eulerAngles = e;
				}
			}
		}

		static void send (Collider2D to, string message, object other) {
			Collider2D o = other as Collider2D ?? ((Collision2D)other).collider;
			if (to.destroyed || to.destroyPending || to.gameObject.destroyPending || o.destroyed || o.gameObject.destroyPending) { return; }
			if (!to.gameObject.activeInHierarchy) { return; }
			foreach (Component c in to.gameObject.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				// Only enabled behaviours get the message, while Unity also sends collision and
				// trigger messages to disabled MonoBehaviours.
				if (mb != null && mb.enabled && mb.awoken && !mb.destroyed) { Engine.Call (mb, message, other, true); }
			}
		}

		/// <summary>Pushes a out of b along the shallower axis (shared with b when b moves too) and
		/// stops the approach on that axis. A body standing on another keeps the lower one in place.</summary>
		static void separate (Rigidbody2D a, Rect ba, Rigidbody2D b, Rect bb) {
			float ax = ba.x + ba.width / 2f, ay = ba.y + ba.height / 2f;
			float bx = bb.x + bb.width / 2f, by = bb.y + bb.height / 2f;
			float px = (ba.width + bb.width) / 2f - Math.Abs (ax - bx);
			float py = (ba.height + bb.height) / 2f - Math.Abs (ay - by);
			if (px <= 0f || py <= 0f) { return; }
			if (py <= px) {
				float dir = ay >= by ? 1f : -1f;
				Rigidbody2D upper = (b != null && dir < 0f) ? b : a;
				Rigidbody2D lower = upper == a ? b : a;
				if (b == null && dir < 0f) {
					upper = null;
				}
				if (upper != null) {
					Vector3 p = upper.transform.position;
					p.y += py;
					upper.transform.position = p;
					if (upper.velocity.y < 0f) { upper.velocity = new Vector2 (upper.velocity.x, lower != null ? Math.Min (0f, lower.velocity.y) : 0f); }
				} else {
					Vector3 p = a.transform.position;
					p.y -= py;
					a.transform.position = p;
					if (a.velocity.y > 0f) { a.velocity = new Vector2 (a.velocity.x, 0f); }
				}
			} else {
				float dir = ax >= bx ? 1f : -1f;
				// Two moving bodies each take half the overlap whatever their mass; in Unity the
				// heavier body gives way less.
				float share = b != null ? px / 2f : px;
				Vector3 p = a.transform.position;
				p.x += dir * share;
				a.transform.position = p;
				if (a.velocity.x * dir < 0f) { a.velocity = new Vector2 (0f, a.velocity.y); }
				if (b != null) {
					Vector3 q = b.transform.position;
					q.x -= dir * share;
					b.transform.position = q;
					if (b.velocity.x * dir > 0f) { b.velocity = new Vector2 (0f, b.velocity.y); }
				}
			}
		}

		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) { return Raycast (origin, direction, float.PositiveInfinity, -5); }
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance) { return Raycast (origin, direction, distance, -5); }

		/// <summary>The nearest box on the mask's layers along the ray; a default hit (point 0,0) when none.</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D best = new RaycastHit2D ();
			float bestT = float.PositiveInfinity;
			Vector2 d = direction.normalized;
			foreach (Collider2D c in colliders ()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) { continue; }
				Rect r = c.box ();
				float t0 = 0f, t1 = distance;
				if (!slab (origin.x, d.x, r.x, r.x + r.width, ref t0, ref t1)) { continue; }
				if (!slab (origin.y, d.y, r.y, r.y + r.height, ref t0, ref t1)) { continue; }
				if (t0 < bestT) {
					bestT = t0;
					best = new RaycastHit2D { point = origin + d * t0, distance = t0, collider = c };
				}
			}
			return best;
		}

		static bool slab (float o, float d, float min, float max, ref float t0, ref float t1) {
			if (Math.Abs (d) < 1e-8f) { return o >= min && o <= max; }
			float a = (min - o) / d, b = (max - o) / d;
			if (a > b) { float s = a; a = b; b = s; }
			t0 = Math.Max (t0, a);
			t1 = Math.Min (t1, b);
			return t0 <= t1;
		}
	}
}

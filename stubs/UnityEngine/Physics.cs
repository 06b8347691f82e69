// Stand-in for the Unity engine: rigid bodies, box overlaps and rays; no collision response.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		/// <summary>
		/// angularVelocity is stored but never turns the body in this stub; Unity rotates a
		/// non-kinematic body by it each physics step.
		/// </summary>
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic, detectCollisions = true, useGravity = true;
		internal Vector3 force;

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 f) {
			force += f;
		}
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;

		/// <summary>
		/// A unit box placed and scaled by the transform.
		/// </summary>
		public Bounds bounds {
			// Rotation and the collider's own size and centre are ignored here, whereas Unity's
			// bounds is the world-space box around the actual, rotated collider.
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal bool Solid {
			get {
				Rigidbody rb = GetComponent<Rigidbody>();
				return !destroyed && enabled && gameObject.activeInHierarchy && (rb == null || rb.detectCollisions);
			}
		}
	}

	public class BoxCollider : Collider {
	}

	public class MeshCollider : Collider {
	}

	public class Collision {
		public Collider collider;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

		internal static void Reset() {
			gravity = new Vector3(0, -9.81f, 0);
			_contacts.Clear();
		}

		static List<Collider> Colliders() {
			var list = new List<Collider>();
			foreach (GameObject g in Engine.objects) {
				foreach (Component c in g.components) {
					if (c is Collider col && col.Solid) list.Add(col);
				}
			}
			return list;
		}

		/// <summary>
		/// Integrates the non-kinematic bodies, then sends trigger and collision messages for new
		/// overlaps of two boxes of which one has a Rigidbody, and trigger exits for ended ones.
		/// </summary>
		internal static void Step(float dt) {
			foreach (GameObject g in Engine.objects.ToArray()) {
				Rigidbody rb = g.GetComponent<Rigidbody>();
				if (rb == null || !g.activeInHierarchy) continue;
				if (!rb.isKinematic) {
					rb.velocity += (rb.force / rb.mass + (rb.useGravity ? gravity : Vector3.zero)) * dt;
					rb.position += rb.velocity * dt;
				}
				rb.force = Vector3.zero;
			}
			List<Collider> cols = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (_contacts.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						Send(a, "OnTriggerEnter", b);
						Send(b, "OnTriggerEnter", a);
					} else {
						Send(a, "OnCollisionEnter", new Collision { collider = b });
						Send(b, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			}
			// Unity also sends OnCollisionExit and the Stay messages; this stub never does, so
			// only these exits and the enter messages above arrive.
			foreach (var (a, b) in _contacts) {
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && !a.destroyed && !b.destroyed) {
					Send(a, "OnTriggerExit", b);
					Send(b, "OnTriggerExit", a);
				}
			}
			_contacts = now;
		}

		static void Send(Collider to, string message, object arg) {
			foreach (Component c in to.gameObject.components.ToArray()) {
				if (c is MonoBehaviour b) Engine.Send(b, message, arg);
			}
		}

		/// <summary>
		/// Every box the ray enters, nearest first; a box holding the origin is not hit.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) {
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders()) {
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3; axis++) {
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float dir = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
					float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
					float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
					if (Mathf.Abs(dir) < 1e-8f) {
						if (o < lo || o > hi) miss = true;
						continue;
					}
					float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > near) near = t1;
					if (t2 < far) far = t2;
				}
				if (miss || near > far || near < 0) continue;
				hits.Add(new RaycastHit { collider = c, point = origin + d * near, distance = near });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
	}
}

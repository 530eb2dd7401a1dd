// Plain stand-in for the Unity engine: axis-aligned boxes, rigidbodies under gravity, contact
// messages and line casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
	}

	/// <summary>
	/// An axis-aligned box of this size centred on its transform.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// The box is centred on the transform with no center offset, scale or rotation, all of
		/// which Unity's BoxCollider applies.
		/// </summary>
		internal Vector3 min { get { return transform.position - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + size * 0.5f; } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public static class Physics {
		internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		static List<BoxCollider> Boxes() {
			return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider>()).Where(b => b != null).ToList();
		}

		static Rigidbody Body(Component c) {
			for (Transform t = c.transform; t != null; t = t.parent) {
				if (t.rigidbody != null) return t.rigidbody;
			}
			return null;
		}

		/// <summary>
		/// Moves each rigidbody, stops its box at the faces of the solid boxes it runs into, then
		/// sends the enter and exit messages of the pairs that came to touch or parted.
		/// </summary>
		internal static void Step() {
			List<BoxCollider> boxes = Boxes();
			foreach (BoxCollider own in boxes) {
				Rigidbody body = own.rigidbody;
				if (body == null) continue;
				// Every rigidbody falls at a fixed 9.81, with no useGravity, isKinematic or
				// Physics.gravity as in Unity.
				body.velocity.y -= 9.81f * Time.deltaTime;
				own.transform.position = own.transform.position + body.velocity * Time.deltaTime;
				if (own.isTrigger) continue;
				foreach (BoxCollider other in boxes) {
					if (!other.isTrigger && Body(other) != body) PushOut(own, other, body);
				}
			}
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if (Body(a) == Body(b) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !Touch(a, b)) continue;
					now.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					} else {
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			}
			// Only solid pairs get an exit message. Triggers never get OnTriggerExit here, unlike
			// Unity.
			foreach ((BoxCollider a, BoxCollider b) in contacts) {
				if (now.Contains((a, b)) || a.isTrigger || b.isTrigger || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				a.gameObject.SendMessage("OnCollisionExit", new Collision { gameObject = b.gameObject });
				b.gameObject.SendMessage("OnCollisionExit", new Collision { gameObject = a.gameObject });
			}
			contacts = now;
		}

		static bool Touch(BoxCollider a, BoxCollider b) {
			for (int i = 0; i < 3; i++) {
				if (a.min[i] > b.max[i] + 0.001f || b.min[i] > a.max[i] + 0.001f) return false;
			}
			return true;
		}

		static void PushOut(BoxCollider own, BoxCollider other, Rigidbody body) {
			int axis = 0;
			float depth = float.MaxValue, shift = 0;
			for (int i = 0; i < 3; i++) {
				float up = other.max[i] - own.min[i], down = own.max[i] - other.min[i];
				if (up <= 0 || down <= 0) return;
				if (up < depth) { depth = up; axis = i; shift = up; }
				if (down < depth) { depth = down; axis = i; shift = -down; }
			}
			Vector3 position = own.transform.position;
			position[axis] += shift;
			own.transform.position = position;
			if (body.velocity[axis] * shift < 0) body.velocity[axis] = 0;
		}

		/// <summary>
		/// True when the segment crosses a solid box that does not hold its start.
		/// </summary>
		public static bool Linecast(Vector3 start, Vector3 end) {
			foreach (BoxCollider box in Boxes()) {
				// Triggers are skipped, whereas Unity's Linecast hits triggers by default.
				if (box.isTrigger) continue;
				float enter = 0, exit = 1;
				bool inside = true;
				for (int i = 0; i < 3; i++) {
					inside &= start[i] >= box.min[i] && start[i] <= box.max[i];
					float d = end[i] - start[i];
					if (d == 0) {
						if (start[i] < box.min[i] || start[i] > box.max[i]) exit = -1;
						continue;
					}
					float a = (box.min[i] - start[i]) / d, b = (box.max[i] - start[i]) / d;
					enter = Math.Max(enter, Math.Min(a, b));
					exit = Math.Min(exit, Math.Max(a, b));
				}
				if (!inside && enter <= exit) return true;
			}
			return false;
		}
	}
}

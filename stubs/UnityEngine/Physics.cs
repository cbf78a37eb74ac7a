// Stand-in for the Unity engine (UnityEngine): plain physics with box-shaped colliders, written
// from how the game's scripts use it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Force modes other than Force, Acceleration and Impulse are treated as VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
		internal bool Solid { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return Bounds.Around(transform.localToWorldMatrix, center, size); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * radius * 2;
				size[direction] = Math.Max(height, radius * 2);
				return Bounds.Around(transform.localToWorldMatrix, center, size);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		internal Vector3 pending;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			if (mode == ForceMode.Force) pending += force / mass * dt;
			else if (mode == ForceMode.Acceleration) pending += force * dt;
			else if (mode == ForceMode.Impulse) pending += force / mass;
			else pending += force;
		}
		/// <summary>
		/// Torque is dropped in this stub, so bodies never spin, unlike Unity, where AddTorque
		/// turns the body.
		/// </summary>
		public void AddTorque(Vector3 torque) { }
	}

	public struct JointSpring { public float spring, damper, targetPosition; }

	/// <summary>
	/// Joints in this stub only hold their settings. They pull no bodies together, their springs do
	/// nothing, and breakForce never breaks them, unlike Unity.
	/// </summary>
	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
	}

	public class HingeJoint : Joint
	{
		public bool useSpring;
		public JointSpring spring;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	/// <summary>
	/// Collision here carries only the other collider, while Unity's also gives contact points and
	/// relative velocity.
	/// </summary>
	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static bool[,] ignored = new bool[32, 32];
		internal static Dictionary<KeyValuePair<Collider, Collider>, bool> contacts = new Dictionary<KeyValuePair<Collider, Collider>, bool>();

		internal static void Clear() { ignored = new bool[32, 32]; contacts.Clear(); }

		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { ignored[a, b] = ignored[b, a] = ignore; }

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (Component c in Engine.AllComponents())
				if (c is Collider && ((Collider)c).Solid) all.Add((Collider)c);
			return all;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = new RaycastHit();
			foreach (RaycastHit h in hits) if (!hitInfo.collider || h.distance < hitInfo.distance) hitInfo = h;
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// A ray that starts inside a collider does not hit it.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f) { miss = origin[i] < b.min[i] || origin[i] > b.max[i]; continue; }
					float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					near = Math.Max(near, t1);
					far = Math.Min(far, t2);
					miss = near > far;
				}
				if (miss || near < 0 || near > distance) continue;
				hits.Add(new RaycastHit { point = origin + d * near, distance = near, collider = c });
			}
			return hits.ToArray();
		}

		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			Vector3 d = a.center - b.center, r = a.extents + b.extents;
			return Math.Abs(d.x) <= r.x + margin && Math.Abs(d.y) <= r.y + margin && Math.Abs(d.z) <= r.z + margin;
		}

		/// <summary>
		/// Bodies move as world-aligned boxes that ignore rotation. They are pushed only out of
		/// colliders without a rigidbody, so two rigidbodies pass through each other, unlike Unity,
		/// which keeps them apart.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = Colliders();
			List<Collider> statics = new List<Collider>();
			List<Bounds> staticBoxes = new List<Bounds>();
			foreach (Collider c in colliders)
				if (!c.isTrigger && !c.attachedRigidbody) { statics.Add(c); staticBoxes.Add(c.bounds); }
			foreach (Component c in Engine.AllComponents())
			{
				Rigidbody rb = c as Rigidbody;
				if (rb == null || rb.destroyed || rb.isKinematic) { if (rb != null) rb.pending = Vector3.zero; continue; }
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity += rb.pending;
				rb.pending = Vector3.zero;
				rb.velocity *= 1 / (1 + rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
				Collider own = rb.collider;
				if (!own || !own.Solid || own.isTrigger) continue;
				Bounds box = own.bounds;
				for (int i = 0; i < statics.Count; i++)
					if (!ignored[own.gameObject.layer, statics[i].gameObject.layer])
						box.center += PushOut(rb, box, staticBoxes[i]);
			}
			Dictionary<KeyValuePair<Collider, Collider>, bool> now = new Dictionary<KeyValuePair<Collider, Collider>, bool>();
			Bounds[] boxes = new Bounds[colliders.Count];
			Rigidbody[] bodies = new Rigidbody[colliders.Count];
			for (int i = 0; i < colliders.Count; i++) { boxes[i] = colliders[i].bounds; bodies[i] = colliders[i].attachedRigidbody; }
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j]) || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
					if (Overlap(boxes[i], boxes[j], 0.01f)) now[new KeyValuePair<Collider, Collider>(a, b)] = true;
				}
			foreach (KeyValuePair<Collider, Collider> pair in now.Keys)
			{
				bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
				string message = trigger ? (contacts.ContainsKey(pair) ? "OnTriggerStay" : "OnTriggerEnter") : (contacts.ContainsKey(pair) ? "OnCollisionStay" : "OnCollisionEnter");
				Notify(pair.Key, pair.Value, message, trigger);
				Notify(pair.Value, pair.Key, message, trigger);
			}
			// Only pairs with a trigger get an exit message, so an ended collision sends no
			// OnCollisionExit, unlike Unity, which sends it.
			foreach (KeyValuePair<Collider, Collider> pair in contacts.Keys)
				if (!now.ContainsKey(pair) && pair.Key && pair.Value && (pair.Key.isTrigger || pair.Value.isTrigger))
				{
					Notify(pair.Key, pair.Value, "OnTriggerExit", true);
					Notify(pair.Value, pair.Key, "OnTriggerExit", true);
				}
			contacts = now;
		}

		// The message goes to the collider's object and to its rigidbody's object.
		static void Notify(Collider self, Collider other, string message, bool trigger)
		{
			if (!self || !other) return;
			object argument = trigger ? (object)other : new Collision { collider = other };
			Engine.Send(self.gameObject, message, argument);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, argument);
		}

		static Vector3 PushOut(Rigidbody rb, Bounds a, Bounds b)
		{
			Vector3 move = Vector3.zero;
			if (!Overlap(a, b, 0)) return move;
			int axis = -1;
			float best = float.PositiveInfinity, sign = 0;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				if (up < best) { best = up; axis = i; sign = 1; }
				if (down < best) { best = down; axis = i; sign = -1; }
			}
			move[axis] = best * sign;
			rb.transform.position += move;
			Vector3 v = rb.velocity;
			if (v[axis] * sign < 0) v[axis] = 0;
			rb.velocity = v;
			return move;
		}
	}
}

// Stand-in for the Unity engine: plain physics (box-shaped colliders, rigidbodies, raycasts, contact messages).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// The rigidbody on this object or the nearest parent, as in the engine's compound bodies.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		/// The world box the collider stands for.
		public Bounds bounds { get { Vector3 min, max; Box(out min, out max); return new Bounds((min + max) / 2, max - min); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		/// World box (min, max): the centre turned and scaled with the transform, the size scaled only.
		internal void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 c = transform.position + transform.rotation * Vector3.Scale(LocalCenter, scale);
			scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
			// A sphere is the box of its diameter times the largest scale.
			if (this is SphereCollider) scale = Vector3.one * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
			Vector3 h = Vector3.Scale(LocalSize, scale) / 2;
			min = c - h; max = c + h;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * (2 * radius); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag = 0, angularDrag = 0.05f, maxAngularVelocity = 7;
		public bool isKinematic, useGravity = true;
		// Forces queued by mode until the next fixed step.
		Vector3 force, acceleration, impulse, change, torque, angularAcceleration, angularImpulse, angularChange;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force) force += f;
			else if (mode == ForceMode.Acceleration) acceleration += f;
			else if (mode == ForceMode.Impulse) impulse += f;
			else change += f;
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		/// Torque turns the body as if its inertia were its mass around every axis.
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force) torque += t;
			else if (mode == ForceMode.Acceleration) angularAcceleration += t;
			else if (mode == ForceMode.Impulse) angularImpulse += t;
			else angularChange += t;
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				float m = mass > 0 ? mass : 1;
				velocity += (force / m + acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt + impulse / m + change;
				velocity *= Mathf.Clamp01(1 - drag * dt);
				angularVelocity += (torque / m + angularAcceleration) * dt + angularImpulse / m + angularChange;
				angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
				angularVelocity = Vector3.ClampMagnitude(angularVelocity, maxAngularVelocity);
				transform.position += velocity * dt;
				float w = angularVelocity.magnitude;
				if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			force = acceleration = impulse = change = torque = angularAcceleration = angularImpulse = angularChange = Vector3.zero;
		}
	}

	/// What one side of a contact is told about the other side.
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { Rigidbody r = rigidbody; return r != null ? r.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		const float Touch = 0.001f;
		// Pairs in contact after the last step, once per pair, and whether it is a trigger pair.
		static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

		static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.active; }

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in new List<GameObject>(Engine.SceneObjects))
				if (go != null && go.active)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled) list.Add(c);
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		/// The nearest box the ray enters within distance, among colliders on the mask's layers; a box
		/// holding the origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			Vector3 o = ray.origin, d = ray.direction;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				c.Box(out min, out max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-9f) { miss = o[i] < min[i] || o[i] > max[i]; continue; }
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = i; }
					if (t2 < far) far = t2;
					miss = near > far;
				}
				if (miss || axis < 0 || near < 0 || near > distance || (found && near >= hitInfo.distance)) continue;
				Vector3 n = Vector3.zero;
				n[axis] = d[axis] > 0 ? -1 : 1;
				hitInfo.collider = c; hitInfo.distance = near; hitInfo.point = ray.GetPoint(near); hitInfo.normal = n;
				found = true;
			}
			return found;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float margin)
		{
			for (int i = 0; i < 3; i++)
				if (amin[i] > bmax[i] + margin || bmin[i] > amax[i] + margin) return false;
			return true;
		}

		/// One fixed step: moves the free bodies, pushes them out of solid colliders, then sends the
		/// Enter and Exit messages of the contacts that began and ended.
		public static void Simulate(float step)
		{
			foreach (GameObject go in new List<GameObject>(Engine.SceneObjects))
				if (go != null && go.active)
				{
					Rigidbody r = go.GetComponent<Rigidbody>();
					if (r != null) r.Step(step);
				}
			Collider[] all = Colliders().ToArray();
			int n = all.Length;
			var owner = new Rigidbody[n];
			var min = new Vector3[n];
			var max = new Vector3[n];
			for (int i = 0; i < n; i++) { owner[i] = all[i].attachedRigidbody; all[i].Box(out min[i], out max[i]); }

			// Push each free body's solid colliders out of the solid colliders of anything else.
			for (int i = 0; i < n; i++)
			{
				Rigidbody body = owner[i];
				if (body == null || body.isKinematic || all[i].isTrigger) continue;
				all[i].Box(out min[i], out max[i]);
				for (int j = 0; j < n; j++)
				{
					if (all[j].isTrigger || owner[j] == body) continue;
					if (!Overlap(min[i], max[i], min[j], max[j], 0)) continue;
					int axis = 0; float best = float.PositiveInfinity, sign = 1;
					for (int k = 0; k < 3; k++)
					{
						float up = max[j][k] - min[i][k], down = max[i][k] - min[j][k];
						if (up < best) { best = up; axis = k; sign = 1; }
						if (down < best) { best = down; axis = k; sign = -1; }
					}
					Vector3 normal = Vector3.zero;
					normal[axis] = sign;
					body.transform.position += normal * best;
					float into = Vector3.Dot(body.velocity, normal);
					if (into < 0) body.velocity -= normal * into;
					all[i].Box(out min[i], out max[i]);
				}
			}
			for (int i = 0; i < n; i++) if (owner[i] != null) all[i].Box(out min[i], out max[i]);

			// Contacts: pairs touching now where one side has a rigidbody (a solid pair needs a free one).
			var now = new Dictionary<Pair, bool>();
			for (int i = 0; i < n; i++)
			{
				if (owner[i] == null) continue;
				for (int j = 0; j < n; j++)
				{
					Rigidbody ra = owner[i], rb = owner[j];
					if (ra == rb || (rb != null && j < i)) continue;
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (!trigger && ra.isKinematic && (rb == null || rb.isKinematic)) continue;
					if (!Overlap(min[i], max[i], min[j], max[j], Touch)) continue;
					Pair key = new Pair(all[i], all[j]);
					if (contacts.ContainsKey(new Pair(all[j], all[i]))) key = new Pair(all[j], all[i]);
					now[key] = trigger;
				}
			}
			var old = contacts;
			contacts = now;
			foreach (var p in old)
				// A pair whose collider was turned off, destroyed or deactivated ends without a message.
				if (!now.ContainsKey(p.Key) && Live(p.Key.a) && Live(p.Key.b))
					Send(p.Key.a, p.Key.b, p.Value, "Exit");
			foreach (var p in now)
				if (!old.ContainsKey(p.Key)) Send(p.Key.a, p.Key.b, p.Value, "Enter");
		}

		struct Pair : System.IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		static void Send(Collider a, Collider b, bool trigger, string phase)
		{
			Tell(a, b, trigger, phase);
			if (Live(a) && Live(b)) Tell(b, a, trigger, phase);
		}

		// Tells the object of `self` (and its rigidbody's object) about `other`.
		static void Tell(Collider self, Collider other, bool trigger, string phase)
		{
			object arg = trigger ? (object)other : new Collision { collider = other };
			string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
			GameObject go = self.gameObject;
			go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != go && go != null) r.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}

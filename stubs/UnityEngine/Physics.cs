// Stand-in for the Unity engine's physics: colliders as boxes (world bounds), rigidbodies that move by their
// velocity, forces and drag in fixed steps, OnTriggerEnter/Exit and OnCollisionEnter/Exit when colliders come
// to overlap or part, Raycast and OverlapSphere over the colliders' bounds, layers and masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Physics.Step moves every rigidbody on an active object, then checks each pair of live,
	/// non-wheel colliders on different bodies for box overlap. It compares those pairs with the
	/// last step's set to send Enter or Exit. Colliders join the shared list when woken and leave
	/// it only on Reset, with Live filtering out destroyed, disabled or inactive ones.
	/// </summary>
	public struct Ray
	{
		Vector3 dir;
		public Vector3 origin { get; set; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public bool Intersects(Bounds o) { Vector3 a = min, b = max, c = o.min, d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tMin = 0f, tMax = float.MaxValue;
			Vector3 a = min, b = max;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Mathf.Abs(d) < 1E-8f) { if (o < a[i] || o > b[i]) { distance = 0f; return false; } continue; }
				float t1 = (a[i] - o) / d, t2 = (b[i] - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tMin = Mathf.Max(tMin, t1);
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) { distance = 0f; return false; }
			}
			distance = tMin;
			return true;
		}
	}

	public struct LayerMask
	{
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger { get; set; }
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		/// <summary>
		/// Every collider type, mesh, sphere and capsule included, is this box from center and
		/// size, scaled by lossyScale but never rotated. Unity uses the real shape and grows the
		/// bounds with rotation.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, size))); } }
		static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
		internal bool Live { get { return on && !destroyed && go.activeInHierarchy; } }
		internal override void Wake() { base.Wake(); if (!Physics.colliders.Contains(this)) Physics.colliders.Add(this); }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Physics.Hit(this, ray, distance, out hitInfo); }
	}
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }
	public class CapsuleCollider : Collider { }
	public class SphereCollider : Collider
	{
		public float radius { get { return size.x / 2f; } set { size = Vector3.one * value * 2f; } }
	}
	public struct WheelHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider collider { get; set; }
	}
	/// <summary>A wheel is a ray, not a box: it touches the ground when a ray down from its centre meets another
	/// body's solid collider within its radius and suspension, and it takes part in no contacts.</summary>
	public class WheelCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float suspensionDistance { get; set; } = 0.3f;
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!Live) return false;
			var ray = new Ray(transform.position, -transform.up);
			Rigidbody own = attachedRigidbody;
			IEnumerable<Collider> ground = Physics.Live(Physics.AllLayers).Where(c => !c.isTrigger && !(c is WheelCollider) && (c.attachedRigidbody == null || c.attachedRigidbody != own));
			if (!Physics.Nearest(ray, radius + suspensionDistance, ground, out RaycastHit h)) return false;
			hit = new WheelHit { point = h.point, normal = h.normal, collider = h.collider };
			return true;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		Vector3 force, torque;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f; break;
				case ForceMode.Acceleration: force += f * mass; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode mode) { if (mode == ForceMode.Force || mode == ForceMode.Acceleration) torque += t; else angularVelocity += t; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }

		internal void Integrate(float dt)
		{
			if (isKinematic) { force = torque = Vector3.zero; return; }
			Vector3 v = velocity + (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			v *= Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			// Torque is divided by mass, and a torque impulse adds straight to angularVelocity,
			// while Unity uses the inertia tensor.
			Vector3 w = (angularVelocity + torque / mass * dt) * Mathf.Clamp01(1f - angularDrag * dt);
			// Rotation stops only when all three axes are frozen. Freezing one or two axes does
			// nothing here, unlike Unity.
			if ((constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation) w = Vector3.zero;
			angularVelocity = w;
			force = torque = Vector3.zero;
			transform.position += v * dt;
			if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		internal static readonly List<Collider> colliders = new List<Collider>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static IEnumerable<Collider> Live(int layerMask)
		{
			return colliders.ToArray().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		internal static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// As in Unity, a ray that starts inside a collider does not hit it.
			Bounds b = c.bounds;
			if (!b.IntersectRay(ray, out float d) || d > maxDistance || d <= 0f) return false;
			Vector3 point = ray.GetPoint(d), normal = Vector3.zero;
			float nearest = float.MaxValue;
			// The normal is that of the box face the ray comes in through.
			for (int i = 0; i < 3; i++)
				foreach (float side in new[] { -1f, 1f })
				{
					float gap = Mathf.Abs(point[i] - (side < 0f ? b.min[i] : b.max[i]));
					if (gap < nearest) { nearest = gap; normal = Vector3.zero; normal[i] = side; }
				}
			hit = new RaycastHit { collider = c, distance = d, point = point, normal = normal };
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Nearest(ray, maxDistance, Live(layerMask), out hitInfo); }

		/// <summary>The nearest of the candidates that the ray hits within the distance.</summary>
		internal static bool Nearest(Ray ray, float maxDistance, IEnumerable<Collider> candidates, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in candidates)
				if (Hit(c, ray, maxDistance, out RaycastHit h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, layerMask); }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Live(layerMask).Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
				return (closest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
			else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
		}

		// One fixed step: bodies move, then the pairs that came to overlap or part are told.
		internal static void Step(float dt)
		{
			// Bodies move straight through one another and overlaps only raise messages, while
			// Unity pushes colliding solid bodies apart.
			foreach (Rigidbody body in World.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray())
				body.Integrate(dt);
			Collider[] live = Live(AllLayers).Where(c => !(c is WheelCollider)).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Any pair on different bodies with a rigidbody reports, kinematic ones
					// included. Unity sends no collision message for a kinematic body against a
					// static or kinematic one.
					if ((ra == null && rb == null) || ra == rb) continue;
					if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
				}
			// Only Enter and Exit are sent here. The Stay messages Unity sends every step while a
			// pair keeps touching never come.
			foreach (var pair in now) if (!touching.Contains(pair)) Contact(pair.Item1, pair.Item2, "Enter");
			foreach (var pair in touching) if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Contact(pair.Item1, pair.Item2, "Exit");
			touching = now;
		}

		static void Contact(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				if (self == null || other == null || self.destroyed || other.destroyed) continue;
				object arg = other;
				if (!trigger)
				{
					Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
					Vector3 rel = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero);
					// The contact point is the centre of the other collider's box, not a point on
					// the touching surfaces as in Unity.
					Vector3 point = other.bounds.center;
					arg = new Collision { collider = other, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - point).normalized, thisCollider = self, otherCollider = other } } };
				}
				string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
				self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
				Rigidbody body = self.attachedRigidbody;
				if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void Reset()
		{
			colliders.Clear();
			touching.Clear();
			ignoredLayers.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}
	}
}

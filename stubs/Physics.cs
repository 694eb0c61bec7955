// Stand-in for Unity's physics, written from src/'s callers: every collider is an axis-aligned box at
// its object's position; bodies fall, move by their velocity and are pushed out of solid boxes; rays,
// sphere overlaps, and trigger and collision messages. Not a physics engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual Vector3 half => Vector3.one / 2;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
		internal float Gap(int axis, Collider o) => System.Math.Abs((transform.position - o.transform.position)[axis]) - (half + o.half)[axis];
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 half => size / 2;
	}

	public enum ForceMode { Force, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode) =>
			velocity += mode == ForceMode.VelocityChange ? force : force * (Engine.Step / mass);
		/// <summary>
		/// The position is ignored, so no torque results; Unity's AddForceAtPosition also adds the
		/// torque from the offset to the centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
		/// <summary>
		/// Moves at once; Unity moves the body to the position during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => position = p;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Transform transform => collider?.transform;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static List<Collider> Colliders() => Engine.Scene.SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed).ToList();

		internal static void Simulate()
		{
			float dt = Time.deltaTime;
			var cols = Colliders();
			// Touching boxes under different roots, one of them held by a body, send their messages; then
			// the bodies move.
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.transform.root == b.transform.root || (!a.attachedRigidbody && !b.attachedRigidbody)) continue;
					if (Enumerable.Range(0, 3).Any(x => a.Gap(x, b) > 1e-3f)) continue;
					now.Add((a, b));
					var stage = contacts.Contains((a, b)) ? "Stay" : "Enter";
					if (a.isTrigger || b.isTrigger) { Send(a, "OnTrigger" + stage, b); Send(b, "OnTrigger" + stage, a); }
					else { Send(a, "OnCollision" + stage, new Collision { collider = b }); Send(b, "OnCollision" + stage, new Collision { collider = a }); }
				}
			// Pairs that stop touching are dropped without any message; Unity sends OnTriggerExit
			// or OnCollisionExit when a contact ends.
			contacts = now;
			foreach (var rb in Engine.Scene.SelectMany(g => g.components).OfType<Rigidbody>().Where(r => !r.isKinematic).ToList())
			{
				if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
				rb.position += rb.velocity * dt;
				var box = rb.collider;
				if (!box || box.isTrigger) continue;
				foreach (var s in cols)
				{
					var holder = s.attachedRigidbody;
					if (s.isTrigger || s.transform.root == rb.transform.root || (holder && !holder.isKinematic)) continue;
					if (Enumerable.Range(0, 3).Any(a => box.Gap(a, s) >= 0)) continue;
					int axis = Enumerable.Range(0, 3).OrderBy(a => -box.Gap(a, s)).First();
					float side = (rb.position - s.transform.position)[axis] >= 0 ? 1 : -1;
					var p = rb.position;
					p[axis] -= side * box.Gap(axis, s);
					rb.position = p;
					if (rb.velocity[axis] * side < 0) rb.velocity[axis] = 0;
				}
			}
		}

		static void Send(Collider to, string message, object arg) => to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask = DefaultRaycastLayers)
		{
			hit = default;
			var dir = direction.normalized;
			float best = float.MaxValue;
			foreach (var c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min = c.transform.position - c.half, max = c.transform.position + c.half;
				float near = 0, far = float.MaxValue; int entry = -1; bool miss = false, inside = true;
				for (int a = 0; a < 3; a++)
				{
					float o = origin[a], d = dir[a], lo = min[a], hi = max[a];
					inside &= o >= lo && o <= hi;
					if (System.Math.Abs(d) < 1e-8f) { miss |= o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (System.Math.Min(t1, t2) > near) { near = System.Math.Min(t1, t2); entry = a; }
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (inside || miss || near > far || near > distance || near >= best) continue;
				best = near;
				var n = Vector3.zero;
				if (entry >= 0) n[entry] = -System.Math.Sign(dir[entry]);
				hit = new RaycastHit { point = origin + dir * near, normal = n, distance = near, collider = c };
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 centre, float radius, int layerMask) =>
			Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 &&
				Enumerable.Range(0, 3).Sum(a => System.Math.Pow(System.Math.Max(0, System.Math.Abs((centre - c.transform.position)[a]) - c.half[a]), 2)) <= radius * radius).ToArray();
	}
}

// Stand-in for the Unity engine's physics: Rigidbody (velocity integrated with drag each fixed step),
// Collider/BoxCollider, and OnTriggerEnter when a body's box starts overlapping a trigger box.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public bool isKinematic;
		public bool freezeRotation;

		/// <summary>
		/// Unity applies the torque over the physics step through the inertia tensor; this stub
		/// adds it, divided by mass, straight to angularVelocity.
		/// </summary>
		public void AddTorque(float x, float y, float z)
		{
			angularVelocity += new Vector3(x, y, z) / mass;
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool enabledValue = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return enabledValue; }
			set { enabledValue = value; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 c = transform.position + transform.rotation * Vector3.Scale(center, scale);
			Vector3 half = Vector3.Scale(size, scale) * 0.5f;
			half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
			min = c - half;
			max = c + half;
		}
	}

	internal static class Physics
	{
		static HashSet<long> touching = new HashSet<long>();

		internal static void Reset()
		{
			touching.Clear();
		}

		/// <summary>
		/// Unlike Unity, this stub applies no gravity, never turns a body by its angularVelocity,
		/// never sends OnTriggerStay or OnTriggerExit, and keeps boxes axis-aligned however the
		/// object is rotated.
		/// </summary>
		internal static void Step(float dt)
		{
			List<BoxCollider> bodies = new List<BoxCollider>();
			List<BoxCollider> triggers = new List<BoxCollider>();
			foreach (Object o in Engine.FindSceneObjects(typeof(Rigidbody)))
			{
				Rigidbody rb = (Rigidbody)o;
				if (!rb.isKinematic)
				{
					rb.transform.position += rb.velocity * dt;
					rb.velocity *= 1f / (1f + rb.drag * dt);
					rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
				}
				BoxCollider box = rb.GetComponent<BoxCollider>();
				if (box != null && box.enabled)
					bodies.Add(box);
			}
			foreach (Object o in Engine.FindSceneObjects(typeof(BoxCollider)))
			{
				BoxCollider box = (BoxCollider)o;
				if (box.enabled && box.isTrigger)
					triggers.Add(box);
			}
			HashSet<long> now = new HashSet<long>();
			foreach (BoxCollider body in bodies)
			{
				foreach (BoxCollider trigger in triggers)
				{
					if (body.gameObject == trigger.gameObject || body.destroyed || trigger.destroyed)
						continue;
					int a = body.GetInstanceID(), b = trigger.GetInstanceID();
					long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
					if (!Overlap(body, trigger) || !now.Add(key) || touching.Contains(key))
						continue;
					SendTrigger(body.gameObject, trigger);
					SendTrigger(trigger.gameObject, body);
				}
			}
			touching = now;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.WorldBox(out amin, out amax);
			b.WorldBox(out bmin, out bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		static void SendTrigger(GameObject go, Collider other)
		{
			if (go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				System.Reflection.MethodInfo m = Engine.FindMethod(c.GetType(), "OnTriggerEnter", 1);
				if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(other))
					Engine.Call(c, m, new object[] { other });
			}
		}
	}
}

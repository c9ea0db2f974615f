// Stand-in of the Unity engine: box colliders, a plain rigidbody step, contact messages and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear()
		{
			ignored.Clear();
			touching.Clear();
		}

		static List<Collider> Colliders() { return Scene.Live().SelectMany(g => g.components.OfType<Collider>()).ToList(); }

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add((collider1, collider2));
			ignored.Add((collider2, collider1));
		}

		// How far box a reaches into box b along each of b's axes (a's extents taken along them too);
		// local is a's centre in b's frame.
		static Vector3 Overlap(Collider a, Collider b, out Vector3 local)
		{
			local = b.transform.rotation.inverse.Rotate(a.transform.position - b.transform.position);
			Vector3 h = a.half + b.half;
			return new Vector3(h.x - Math.Abs(local.x), h.y - Math.Abs(local.y), h.z - Math.Abs(local.z));
		}

		// Gravity and velocity move each free body, which is then pushed out of the solid colliders of
		// objects without a rigidbody; then the pairs that start to touch hear of it.
		internal static void Step(float dt)
		{
			List<Collider> all = Colliders();
			foreach (Rigidbody body in Scene.Live().Select(g => g.rigidbody).Where(r => r && !r.isKinematic).ToList())
			{
				if (body.useGravity)
					body.velocity = body.velocity + new Vector3(0, -9.81f * dt, 0);
				Transform t = body.transform;
				t.position = t.position + body.velocity * dt;
				Collider own = body.gameObject.components.OfType<Collider>().FirstOrDefault(c => !c.isTrigger);
				if (own == null)
					continue;
				foreach (Collider solid in all.Where(c => !c.isTrigger && !c.rigidbody))
				{
					Vector3 local, o = Overlap(own, solid, out local);
					if (o.x <= 0 || o.y <= 0 || o.z <= 0)
						continue;
					int i = o.x < o.y ? (o.x < o.z ? 0 : 2) : (o.y < o.z ? 1 : 2);
					Vector3 n = solid.transform.rotation.Rotate(Vector3.Axis(i, local[i] < 0 ? -1 : 1));
					t.position = t.position + n * o[i];
					Vector3 v = body.velocity - n * Math.Min(0, Vector3.Dot(body.velocity, n));
					// The sliding part is damped like friction.
					body.velocity = v - (v - n * Vector3.Dot(v, n)) * Math.Min(1, 8 * dt);
				}
			}
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all.Where(c => c.rigidbody))
				foreach (Collider b in all)
				{
					Vector3 local, o;
					if (a.gameObject == b.gameObject || ignored.Contains((a, b)) || now.Contains((b, a)))
						continue;
					o = Overlap(a, b, out local);
					if (o.x < -0.01f || o.y < -0.01f || o.z < -0.01f)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)) || touching.Contains((b, a)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						Scene.Send(a.gameObject, "OnTriggerEnter", b);
						Scene.Send(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Scene.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						Scene.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			touching = now;
		}

		static float Snap(float f) { return Math.Abs(f) < 1e-5f ? 0 : f; }

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, -1);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, -1);
		}

		// The nearest box on the mask's layers within the distance, triggers included; a box the ray
		// starts in is not hit. On a miss hitInfo is left empty.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				Quaternion back = c.transform.rotation.inverse;
				Vector3 o = back.Rotate(origin - c.transform.position), d = back.Rotate(dir), h = c.half;
				// A ray from within 1e-4 of a box counts as starting in it.
				float near = 1e-4f, far = best;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-7f)
					{
						if (Math.Abs(o[i]) > h[i])
							far = -1;
						continue;
					}
					float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					if (Math.Min(t1, t2) > near)
					{
						near = Math.Min(t1, t2);
						axis = i;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (axis < 0 || near > far)
					continue;
				best = near;
				hitInfo.collider = c;
				hitInfo.point = origin + dir * near;
				Vector3 n = c.transform.rotation.Rotate(Vector3.Axis(axis, d[axis] > 0 ? -1 : 1));
				// A face turned by whole quarter turns keeps exact zeros.
				hitInfo.normal = new Vector3(Snap(n.x), Snap(n.y), Snap(n.z));
			}
			return hitInfo.collider != null;
		}
	}
}

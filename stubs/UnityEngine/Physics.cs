// Stand-in for the Unity 3 engine: a small physics (Rigidbody velocity and gravity, box colliders, trigger and collision messages on first overlap, Physics.Raycast against boxes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}

		/// <summary>The world box: min and max corners.</summary>
		internal virtual void WorldBox(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>Centre at transform position + center * scale; extent size * scale (no rotation).</summary>
		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 c = transform.TransformPoint(center);
			Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
			min = c - half;
			max = c + half;
		}
	}

	public class Collision
	{
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		static readonly HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<Collider, int> ids = new Dictionary<Collider, int>(new RefComparer());
		static int nextId;

		internal static void Reset()
		{
			touching.Clear();
			ids.Clear();
			nextId = 0;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.m_active || go.m_destroyed) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && !col.m_destroyed) list.Add(col);
				}
			}
			return list;
		}

		/// <summary>One fixed step: move bodies, then report pairs that have just started to overlap.</summary>
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (!go.m_active || go.m_destroyed) continue;
				Rigidbody body = go.rigidbody;
				if (body == null) continue;
				// Every active body falls under gravity in this stub, while Unity's Rigidbody has
				// useGravity and isKinematic, which can stop it from moving this way.
				body.velocity += gravity * dt;
				go.transform.position += body.velocity * dt;
			}

			List<Collider> cols = LiveColliders();
			int n = cols.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				cols[i].WorldBox(out mins[i], out maxs[i]);
				bodies[i] = cols[i].attachedRigidbody;
			}
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
					if (!Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
					long key = Key(cols[i], cols[j]);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(cols[i], cols[j]));
				}
			touching.Clear();
			touching.UnionWith(now);

			// Only enter messages are sent here, and overlapping bodies pass through each other,
			// while Unity also sends stay and exit messages and pushes solid bodies apart.
			foreach (KeyValuePair<Collider, Collider> pair in entered)
			{
				Collider a = pair.Key, b = pair.Value;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
				}
				else
				{
					Send(a, "OnCollisionEnter", new Collision { collider = b });
					Send(b, "OnCollisionEnter", new Collision { collider = a });
				}
			}
		}

		static void Send(Collider receiver, string message, object arg)
		{
			if (IsGone(receiver)) return;
			receiver.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static bool IsGone(Collider c) { return Object.IsNull(c) || Object.IsNull(c.gameObject); }

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		static long Key(Collider a, Collider b)
		{
			long ia = Id(a), ib = Id(b);
			return ia < ib ? (ia << 32) | ib : (ib << 32) | ia;
		}

		static int Id(Collider c)
		{
			int id;
			if (!ids.TryGetValue(c, out id)) { id = ++nextId; ids[c] = id; }
			return id;
		}

		/// <summary>The nearest box the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in LiveColliders())
			{
				Vector3 min, max;
				c.WorldBox(out min, out max);
				float t;
				if (!Slab(ray, min, max, out t) || t > best) continue;
				best = t;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}

		static bool Slab(Ray ray, Vector3 min, Vector3 max, out float tHit)
		{
			float tMin = 0f, tMax = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			tHit = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			tHit = tMin;
			return true;
		}

		sealed class RefComparer : IEqualityComparer<Collider>
		{
			public bool Equals(Collider a, Collider b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Collider c) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(c); }
		}
	}
}

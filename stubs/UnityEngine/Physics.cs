// Stand-in for the Unity engine's Physics: ray and overlap queries against the live colliders, and the per-frame step that moves rigidbodies, sends collision and trigger messages and walks navigation agents.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		const float c_ContactSkin = 0.01f;	//< a stopped body still touches what it rests on within this gap

		struct Pair
		{
			public Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public override bool Equals(object o) { return o is Pair && ReferenceEquals(((Pair)o).a, a) && ReferenceEquals(((Pair)o).b, b); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<Pair> s_Triggers = new HashSet<Pair>();		//< (trigger, other) pairs overlapping at the last step
		static readonly HashSet<Pair> s_Contacts = new HashSet<Pair>();	//< (body collider, obstacle) pairs touching

		public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }

		internal static void ResetState()
		{
			s_Triggers.Clear();
			s_Contacts.Clear();
		}

		/// The enabled colliders of active objects, in creation order.
		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in Engine.ActiveComponents())
			{
				Collider col = c as Collider;
				if ((object)col != null && col.enabled)
					list.Add(col);
			}
			return list;
		}

		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		/// Every collider the ray enters within maxDistance, nearest first. A ray starting inside a collider does not hit it.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return hits;
			foreach (Collider c in LiveColliders())
			{
				float t;
				Vector3 n;
				if (InMask(c, layerMask) && c.GetShape().Raycast(origin, dir, out t, out n) && t >= 0f && t <= maxDistance)
					hits.Add(new RaycastHit(c, origin + dir * t, n, t));
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, distance, layerMask).ToArray();
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}

		/// The colliders touching or inside the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			PhysicsShape sphere = PhysicsShape.Sphere(position, radius);
			return LiveColliders().Where(c => InMask(c, layerMask) && c.GetShape().Overlaps(sphere)).ToArray();
		}

		/// Entry distance of a ray into an oriented box (negative when the origin is inside) and the normal of the face entered.
		internal static bool RayBox(Vector3 origin, Vector3 dir, Vector3 center, Quaternion rot, Vector3 half, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Quaternion inv = Quaternion.Inverse(rot);
			Vector3 o = inv * (origin - center), d = inv * dir;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 n = -d;
			for (int k = 0; k < 3; k++)
			{
				if (Mathf.Abs(d[k]) < 1e-8f)
				{
					if (o[k] < -half[k] || o[k] > half[k])
						return false;
					continue;
				}
				float t1 = (-half[k] - o[k]) / d[k], t2 = (half[k] - o[k]) / d[k];
				float sign = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
				if (t1 > tmin) { tmin = t1; n = Vector3.zero; n[k] = sign; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax)
					return false;
			}
			if (tmax < 0f)
				return false;
			t = tmin;
			normal = (rot * n).normalized;
			return true;
		}

		/// One physics frame, called by the frame loop after FixedUpdate: rigidbodies, then navigation agents, then triggers.
		internal static void Step(float deltaTime)
		{
			List<Component> comps = new List<Component>(Engine.ActiveComponents());
			List<Collider> live = LiveColliders();
			HashSet<Collider> liveSet = new HashSet<Collider>(live);
			s_Contacts.RemoveWhere(p => !liveSet.Contains(p.a) || !liveSet.Contains(p.b)
				|| !p.a.GetShape().Inflated(c_ContactSkin).Overlaps(p.b.GetShape()));

			foreach (Component c in comps)
			{
				Rigidbody rb = c as Rigidbody;
				if ((object)rb != null && rb.gameObject.activeInHierarchy && !rb.isKinematic)
					MoveBody(rb, deltaTime, live);
			}

			foreach (Component c in comps)
			{
				NavMeshAgent agent = c as NavMeshAgent;
				if ((object)agent != null && agent && agent.enabled && agent.gameObject.activeInHierarchy)
					agent.Step(deltaTime);
			}

			StepTriggers(LiveColliders());
		}

		static void MoveBody(Rigidbody rb, float dt, List<Collider> live)
		{
			Vector3 v = rb.velocity;
			if (rb.useGravity)
				v += s_Gravity * dt;
			v *= Mathf.Clamp01(1f - rb.drag * dt);
			rb.velocity = v;

			Transform tr = rb.transform;
			Vector3 move = v * dt;
			if (move == Vector3.zero)
				return;

			List<Collider> own = live.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
			if (own.Count == 0)
			{
				tr.position += move;
				return;
			}
			List<Collider> obstacles = live.Where(c => !c.isTrigger && c.attachedRigidbody != rb).ToList();
			PhysicsShape[] shapes = own.Select(c => c.GetShape()).ToArray();
			PhysicsShape[] obstacleShapes = obstacles.Select(c => c.GetShape()).ToArray();

			// The move is sampled at steps no longer than the body's thinnest half size, so it cannot pass through anything.
			float step = float.MaxValue;
			foreach (PhysicsShape s in shapes)
				step = Mathf.Min(step, s.isSphere ? s.radius : Mathf.Min(s.half.x, s.half.y, s.half.z));
			int n = Mathf.Clamp(Mathf.CeilToInt(move.magnitude / Mathf.Max(step, 0.005f)), 1, 1000);
			float lo = 0f, hi = -1f;
			for (int i = 1; i <= n; i++)
			{
				float frac = (float)i / n;
				if (Blocked(own, shapes, obstacles, obstacleShapes, move * frac, null)) { hi = frac; break; }
				lo = frac;
			}
			if (hi < 0f)
			{
				tr.position += move;
				return;
			}
			for (int i = 0; i < 12; i++)
			{
				float mid = (lo + hi) * 0.5f;
				if (Blocked(own, shapes, obstacles, obstacleShapes, move * mid, null)) hi = mid;
				else lo = mid;
			}
			tr.position += move * lo;
			// The blocked body stops dead, keeping no part of its velocity. Unity resolves the
			// contact instead, so the body there can slide or bounce.
			rb.velocity = Vector3.zero;

			List<Pair> hits = new List<Pair>();
			Blocked(own, shapes, obstacles, obstacleShapes, move * hi, hits);
			foreach (Pair p in hits)
			{
				if (!s_Contacts.Add(p))
					continue;
				// OnCollisionEnter is sent once per pair until the pair drops out of s_Contacts.
				// This stub never sends OnCollisionStay or OnCollisionExit, which Unity does send.
				Send(p.a, "OnCollisionEnter", new Collision());
				Send(p.b, "OnCollisionEnter", new Collision());
			}
		}

		/// Whether the body's shapes moved by delta overlap an obstacle; collects the overlapping pairs when asked.
		static bool Blocked(List<Collider> own, PhysicsShape[] shapes, List<Collider> obstacles, PhysicsShape[] obstacleShapes, Vector3 delta, List<Pair> hits)
		{
			bool blocked = false;
			for (int i = 0; i < shapes.Length; i++)
			{
				PhysicsShape moved = shapes[i].Moved(delta);
				Bounds mb = moved.bounds;
				for (int j = 0; j < obstacleShapes.Length; j++)
				{
					if (!mb.Intersects(obstacleShapes[j].bounds) || !moved.Overlaps(obstacleShapes[j]))
						continue;
					if (hits == null)
						return true;
					blocked = true;
					hits.Add(new Pair(own[i], obstacles[j]));
				}
			}
			return blocked;
		}

		/// Sends the message to the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider target, string message, object arg)
		{
			GameObject go = target.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = target.attachedRigidbody;
			if (rb != null && rb.gameObject != go)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// OnTriggerEnter to both sides when a collider comes to overlap a trigger, OnTriggerExit when it stops overlapping it.
		static void StepTriggers(List<Collider> live)
		{
			int count = live.Count;
			PhysicsShape[] shapes = new PhysicsShape[count];
			Bounds[] bounds = new Bounds[count];
			Rigidbody[] bodies = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				shapes[i] = live[i].GetShape();
				bounds[i] = shapes[i].bounds;
				bodies[i] = live[i].attachedRigidbody;
			}
			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < count; i++)
			{
				if (!live[i].isTrigger)
					continue;
				for (int j = 0; j < count; j++)
				{
					// Trigger messages go out even when neither collider has a rigidbody. Unity
					// sends none unless at least one side has a rigidbody. No OnTriggerStay is
					// sent either.
					if (j == i || (live[j].isTrigger && j < i) || live[j].gameObject == live[i].gameObject
						|| (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))
						|| !bounds[i].Intersects(bounds[j]) || !shapes[i].Overlaps(shapes[j]))
						continue;
					Pair p = new Pair(live[i], live[j]);
					now.Add(p);
					if (!s_Triggers.Contains(p))
						entered.Add(p);
				}
			}
			HashSet<Collider> liveSet = new HashSet<Collider>(live);
			List<Pair> exited = s_Triggers.Where(p => !now.Contains(p) && liveSet.Contains(p.a) && liveSet.Contains(p.b)).ToList();
			s_Triggers = now;
			foreach (Pair p in entered)
			{
				Send(p.a, "OnTriggerEnter", p.b);
				Send(p.b, "OnTriggerEnter", p.a);
			}
			foreach (Pair p in exited)
			{
				Send(p.a, "OnTriggerExit", p.b);
				Send(p.b, "OnTriggerExit", p.a);
			}
		}
	}
}

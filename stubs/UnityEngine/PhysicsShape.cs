// Stand-in for the Unity engine's collision geometry: a world-space sphere or oriented box with ray and overlap tests.
namespace UnityEngine
{
	internal struct PhysicsShape
	{
		public bool isSphere;
		public Vector3 center;
		public Quaternion rotation;
		public Vector3 half;
		public float radius;

		public static PhysicsShape Sphere(Vector3 center, float radius)
		{
			PhysicsShape s = new PhysicsShape();
			s.isSphere = true; s.center = center; s.rotation = Quaternion.identity; s.radius = radius;
			s.half = new Vector3(radius, radius, radius);
			return s;
		}

		public static PhysicsShape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			PhysicsShape s = new PhysicsShape();
			s.center = center; s.rotation = rotation; s.half = half;
			return s;
		}

		public PhysicsShape Moved(Vector3 delta) { PhysicsShape s = this; s.center += delta; return s; }

		public PhysicsShape Inflated(float skin)
		{
			PhysicsShape s = this;
			s.radius += skin;
			s.half += new Vector3(skin, skin, skin);
			return s;
		}

		Vector3 Axis(int i) { return rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward); }

		public Bounds bounds
		{
			get
			{
				if (isSphere)
					return new Bounds(center, new Vector3(radius, radius, radius) * 2f);
				Vector3 ext = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					Vector3 a = Axis(i) * half[i];
					ext += new Vector3(Mathf.Abs(a.x), Mathf.Abs(a.y), Mathf.Abs(a.z));
				}
				return new Bounds(center, ext * 2f);
			}
		}

		/// Entry distance along the normalized direction (negative when the origin is inside) and the surface normal there.
		public bool Raycast(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			if (!isSphere)
				return Physics.RayBox(origin, dir, center, rotation, half, out t, out normal);
			normal = Vector3.zero;
			t = 0f;
			Vector3 oc = origin - center;
			float b = Vector3.Dot(oc, dir);
			float c = Vector3.Dot(oc, oc) - radius * radius;
			float disc = b * b - c;
			if (disc < 0f)
				return false;
			float sq = Mathf.Sqrt(disc);
			if (-b + sq < 0f)
				return false;
			t = -b - sq;
			normal = (origin + dir * t - center).normalized;
			return true;
		}

		public Vector3 ClosestPoint(Vector3 p)
		{
			if (isSphere)
			{
				Vector3 d = p - center;
				return d.magnitude <= radius ? p : center + d.normalized * radius;
			}
			Vector3 local = Quaternion.Inverse(rotation) * (p - center);
			local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
			return center + rotation * local;
		}

		/// Touching counts as overlapping.
		public bool Overlaps(PhysicsShape o)
		{
			if (isSphere && o.isSphere)
				return (center - o.center).sqrMagnitude <= (radius + o.radius) * (radius + o.radius);
			if (isSphere)
				return (o.ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
			if (o.isSphere)
				return (ClosestPoint(o.center) - o.center).sqrMagnitude <= o.radius * o.radius;
			// separating axis test of two oriented boxes: 3 + 3 face axes and 9 edge cross products
			Vector3[] a = { Axis(0), Axis(1), Axis(2) };
			Vector3[] b = { o.Axis(0), o.Axis(1), o.Axis(2) };
			Vector3 d = o.center - center;
			for (int i = 0; i < 15; i++)
			{
				Vector3 l = i < 3 ? a[i] : i < 6 ? b[i - 3] : Vector3.Cross(a[(i - 6) / 3], b[(i - 6) % 3]);
				if (l.sqrMagnitude < 1e-8f)
					continue;
				float ra = 0f, rb = 0f;
				for (int k = 0; k < 3; k++)
				{
					ra += Mathf.Abs(Vector3.Dot(a[k], l)) * half[k];
					rb += Mathf.Abs(Vector3.Dot(b[k], l)) * o.half[k];
				}
				if (Mathf.Abs(Vector3.Dot(d, l)) > ra + rb)
					return false;
			}
			return true;
		}
	}
}

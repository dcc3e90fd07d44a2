// Ray tests for the stand-in's Physics and colliders (the Unity engine is not available here).
namespace UnityEngine
{
	internal static class Geometry
	{
		// Slab test of the line o + t*d against the box [min, max]; normal is the outward face where the line enters.
		public static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tNear, out float tFar, out Vector3 normal)
		{
			tNear = float.NegativeInfinity;
			tFar = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < min[i] || o[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				float sign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1f;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					normal = Vector3.zero;
					normal[i] = sign;
				}
				if (t2 < tFar)
					tFar = t2;
				if (tNear > tFar)
					return false;
			}
			return true;
		}

		// First entry of the ray (unit d) into the sphere; false when the origin is inside.
		public static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
		{
			t = 0f;
			Vector3 oc = o - c;
			float cc = Vector3.Dot(oc, oc) - r * r;
			if (cc <= 0f)
				return false;
			float b = Vector3.Dot(oc, d);
			if (b > 0f)
				return false;
			float h = b * b - cc;
			if (h < 0f)
				return false;
			t = -b - Mathf.Sqrt(h);
			return true;
		}

		// First entry of the ray (unit d) into the capsule of segment a-b; false when the origin is inside.
		public static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			if ((o - ClosestOnSegment(a, b, o)).sqrMagnitude <= r * r)
				return false;
			float best = float.PositiveInfinity;
			Vector3 ba = b - a;
			Vector3 oa = o - a;
			float baba = Vector3.Dot(ba, ba);
			float bard = Vector3.Dot(ba, d);
			float baoa = Vector3.Dot(ba, oa);
			float rdoa = Vector3.Dot(d, oa);
			float oaoa = Vector3.Dot(oa, oa);
			float qa = baba - bard * bard;
			if (baba > 1E-12f && qa > 1E-12f)
			{
				float qb = baba * rdoa - baoa * bard;
				float qc = baba * oaoa - baoa * baoa - r * r * baba;
				float h = qb * qb - qa * qc;
				if (h >= 0f)
				{
					float tc = (-qb - Mathf.Sqrt(h)) / qa;
					float y = baoa + tc * bard;
					if (tc >= 0f && y > 0f && y < baba)
						best = tc;
				}
			}
			float ts;
			if (RaySphere(o, d, a, r, out ts) && ts < best)
				best = ts;
			if (RaySphere(o, d, b, r, out ts) && ts < best)
				best = ts;
			if (float.IsPositiveInfinity(best))
				return false;
			t = best;
			Vector3 p = o + d * t;
			normal = (p - ClosestOnSegment(a, b, p)).normalized;
			return true;
		}

		public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = Vector3.Dot(ab, ab);
			if (len < 1E-12f)
				return a;
			float s = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
			return a + ab * s;
		}
	}
}

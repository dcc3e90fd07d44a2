// Stand-in for UnityEngine.Bounds (the Unity engine is not available here).
namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public void Expand(float amount)
		{
			amount *= 0.5f;
			m_Extents += new Vector3(amount, amount, amount);
		}

		public void Expand(Vector3 amount)
		{
			m_Extents += amount * 0.5f;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		// Distance along the ray to the box (0 from inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tNear;
			float tFar;
			Vector3 normal;
			if (Geometry.RayBox(ray.origin, ray.direction, min, max, out tNear, out tFar, out normal) && tFar >= 0f)
			{
				distance = Mathf.Max(tNear, 0f);
				return true;
			}
			distance = 0f;
			return false;
		}

		// The world box around this box moved by a matrix.
		internal Bounds Transformed(Matrix4x4 m)
		{
			Vector3 c = m.MultiplyPoint3x4(m_Center);
			Vector3 e = new Vector3(
				Mathf.Abs(m.m00) * m_Extents.x + Mathf.Abs(m.m01) * m_Extents.y + Mathf.Abs(m.m02) * m_Extents.z,
				Mathf.Abs(m.m10) * m_Extents.x + Mathf.Abs(m.m11) * m_Extents.y + Mathf.Abs(m.m12) * m_Extents.z,
				Mathf.Abs(m.m20) * m_Extents.x + Mathf.Abs(m.m21) * m_Extents.y + Mathf.Abs(m.m22) * m_Extents.z);
			Bounds b = new Bounds();
			b.m_Center = c;
			b.m_Extents = e;
			return b;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs)
		{
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Bounds))
				return false;
			Bounds b = (Bounds)other;
			return center.Equals(b.center) && extents.Equals(b.extents);
		}

		public override int GetHashCode()
		{
			return center.GetHashCode() ^ (extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}

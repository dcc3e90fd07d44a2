// Stand-in for UnityEngine.Physics and RaycastHit (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;
		internal Collider m_Collider;

		public Vector3 point
		{
			get { return m_Point; }
			set { m_Point = value; }
		}

		public Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public Collider collider { get { return m_Collider; } }

		// The rigidbody's transform when the collider has one, as Unity.
		public Transform transform
		{
			get
			{
				if (m_Collider == null)
					return null;
				Rigidbody body = m_Collider.attachedRigidbody;
				return body != null ? body.transform : m_Collider.transform;
			}
		}

		public Rigidbody rigidbody
		{
			get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
		}
	}

	// Ray and sphere casts against the live colliders (Collider.Live), with their real shapes.
	public class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Ray
		public static bool Raycast(Ray ray)
		{
			RaycastHit hit;
			return Cast(ray.origin, ray.direction, 0f, out hit, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, float distance)
		{
			RaycastHit hit;
			return Cast(ray.origin, ray.direction, 0f, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(ray.origin, ray.direction, 0f, out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Cast(ray.origin, ray.direction, 0f, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Cast(ray.origin, ray.direction, 0f, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, 0f, out hitInfo, distance, layerMask);
		}

		// Origin and direction
		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			RaycastHit hit;
			return Cast(origin, direction, 0f, out hit, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Cast(origin, direction, 0f, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(origin, direction, 0f, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Cast(origin, direction, 0f, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(origin, direction, 0f, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, direction, 0f, out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return CastAll(ray.origin, ray.direction, 0f, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			return CastAll(ray.origin, ray.direction, 0f, distance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return CastAll(ray.origin, ray.direction, 0f, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
		{
			return CastAll(origin, direction, 0f, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			return CastAll(origin, direction, 0f, distance, DefaultRaycastLayers);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return CastAll(origin, direction, 0f, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			Vector3 dir = end - start;
			return Cast(start, dir, 0f, out hitInfo, dir.magnitude, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
		{
			return Cast(origin, direction, radius, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(origin, direction, radius, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, direction, radius, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius)
		{
			RaycastHit hit;
			return Cast(ray.origin, ray.direction, radius, out hit, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool SphereCast(Ray ray, float radius, float distance)
		{
			RaycastHit hit;
			return Cast(ray.origin, ray.direction, radius, out hit, distance, DefaultRaycastLayers);
		}

		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
		{
			RaycastHit hit;
			return Cast(ray.origin, ray.direction, radius, out hit, distance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo)
		{
			return Cast(ray.origin, ray.direction, radius, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance)
		{
			return Cast(ray.origin, ray.direction, radius, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, radius, out hitInfo, distance, layerMask);
		}

		// Nearest hit of a ray (radius 0) or a swept sphere.
		static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			if (direction.sqrMagnitude == 0f)
				return false;
			bool found = false;
			List<Collider> colliders = Collider.Live(layerMask);
			for (int i = 0; i < colliders.Count; i++)
			{
				RaycastHit hit;
				if (colliders[i].Cast(origin, direction, radius, maxDistance, out hit) && (!found || hit.m_Distance < hitInfo.m_Distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// Every hit, nearest first.
		static RaycastHit[] CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			direction = direction.normalized;
			if (direction.sqrMagnitude > 0f)
			{
				List<Collider> colliders = Collider.Live(layerMask);
				for (int i = 0; i < colliders.Count; i++)
				{
					RaycastHit hit;
					if (colliders[i].Cast(origin, direction, radius, maxDistance, out hit))
						hits.Add(hit);
				}
			}
			hits.Sort(delegate(RaycastHit a, RaycastHit b) { return a.m_Distance.CompareTo(b.m_Distance); });
			return hits.ToArray();
		}
	}
}

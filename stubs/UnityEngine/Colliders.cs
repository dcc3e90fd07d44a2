// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool mEnabled = true;

		public bool isTrigger;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		// World axis-aligned box around the collider.
		public abstract Bounds bounds { get; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!IsLive())
				return false;
			return Cast(ray.origin, ray.direction, 0f, maxDistance, out hitInfo);
		}

		// Enabled, alive, on an object active in the scene (not a prefab template).
		internal bool IsLive()
		{
			if (this == null || !mEnabled)
				return false;
			GameObject go = gameObject;
			return go != null && go.IsLiveActive;
		}

		// The live colliders whose layer is in the mask, in the order their objects were made.
		// Found on the engine's live objects (Instantiate copies built-in components without running constructors).
		internal static List<Collider> Live(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			GameObject[] objects = Engine.AllGameObjects();
			for (int i = 0; i < objects.Length; i++)
			{
				GameObject go = objects[i];
				if (((1 << go.layer) & layerMask) == 0)
					continue;
				List<Component> components = go.m_Components;
				for (int k = 0; k < components.Count; k++)
				{
					Collider c = components[k] as Collider;
					if (!ReferenceEquals(c, null) && c.IsLive())
						list.Add(c);
				}
			}
			return list;
		}

		// A unit direction d; radius 0 for a ray, else a swept sphere. False when the origin starts inside.
		internal bool Cast(Vector3 o, Vector3 d, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float t;
			Vector3 normal;
			if (!CastShape(o, d, radius, out t, out normal) || t > maxDistance)
				return false;
			hit.m_Distance = t;
			hit.m_Normal = normal;
			hit.m_Point = o + d * t - normal * radius;
			hit.m_Collider = this;
			return true;
		}

		internal abstract bool CastShape(Vector3 o, Vector3 d, float radius, out float t, out Vector3 normal);

		// An oriented box (local center and size) under the transform; a sphere cast grows the box by the radius.
		internal bool CastLocalBox(Vector3 o, Vector3 d, float radius, Vector3 localCenter, Vector3 localSize, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Transform tr = transform;
			Vector3 s = tr.lossyScale;
			if (s.x == 0f || s.y == 0f || s.z == 0f)
				return false;
			Quaternion inv = Quaternion.Inverse(tr.rotation);
			Vector3 lo = inv * (o - tr.position);
			Vector3 ld = inv * d;
			lo = new Vector3(lo.x / s.x, lo.y / s.y, lo.z / s.z);
			ld = new Vector3(ld.x / s.x, ld.y / s.y, ld.z / s.z);
			Vector3 half = localSize * 0.5f;
			half = new Vector3(Mathf.Abs(half.x) + radius / Mathf.Abs(s.x), Mathf.Abs(half.y) + radius / Mathf.Abs(s.y), Mathf.Abs(half.z) + radius / Mathf.Abs(s.z));
			float tNear;
			float tFar;
			Vector3 ln;
			if (!Geometry.RayBox(lo, ld, localCenter - half, localCenter + half, out tNear, out tFar, out ln))
				return false;
			if (tNear < 0f)
				return false;
			t = tNear;
			normal = (tr.rotation * new Vector3(ln.x / s.x, ln.y / s.y, ln.z / s.z)).normalized;
			return true;
		}

		// Local point under the transform.
		internal Vector3 WorldPoint(Vector3 local)
		{
			Transform tr = transform;
			return tr.position + tr.rotation * Vector3.Scale(local, tr.lossyScale);
		}

		internal static float MaxAbs(float a, float b)
		{
			return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Transform tr = transform;
				return new Bounds(center, size).Transformed(Matrix4x4.TRS(tr.position, tr.rotation, tr.lossyScale));
			}
		}

		internal override bool CastShape(Vector3 o, Vector3 d, float radius, out float t, out Vector3 normal)
		{
			return CastLocalBox(o, d, radius, center, size, out t, out normal);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Mathf.Abs(radius) * MaxAbs(MaxAbs(s.x, s.y), s.z);
			}
		}

		public override Bounds bounds
		{
			get
			{
				float r = WorldRadius;
				return new Bounds(WorldPoint(center), new Vector3(r, r, r) * 2f);
			}
		}

		internal override bool CastShape(Vector3 o, Vector3 d, float castRadius, out float t, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 c = WorldPoint(center);
			if (!Geometry.RaySphere(o, d, c, WorldRadius + castRadius, out t))
				return false;
			normal = (o + d * t - c).normalized;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		// 0 = X, 1 = Y, 2 = Z.
		public int direction = 1;

		// World end points of the inner segment, and the world radius.
		internal void WorldSegment(out Vector3 a, out Vector3 b, out float r)
		{
			Transform tr = transform;
			Vector3 s = tr.lossyScale;
			int axis = Mathf.Clamp(direction, 0, 2);
			float axisScale = Mathf.Abs(s[axis]);
			float radialScale = axis == 0 ? MaxAbs(s.y, s.z) : (axis == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y));
			r = Mathf.Abs(radius) * radialScale;
			float half = Mathf.Max(height * axisScale * 0.5f - r, 0f);
			Vector3 dir = Vector3.zero;
			dir[axis] = 1f;
			dir = tr.rotation * dir;
			Vector3 c = WorldPoint(center);
			a = c - dir * half;
			b = c + dir * half;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 a;
				Vector3 b;
				float r;
				WorldSegment(out a, out b, out r);
				Vector3 e = new Vector3(r, r, r);
				Bounds box = new Bounds(a, e * 2f);
				box.Encapsulate(new Bounds(b, e * 2f));
				return box;
			}
		}

		internal override bool CastShape(Vector3 o, Vector3 d, float castRadius, out float t, out Vector3 normal)
		{
			Vector3 a;
			Vector3 b;
			float r;
			WorldSegment(out a, out b, out r);
			return Geometry.RayCapsule(o, d, a, b, r + castRadius, out t, out normal);
		}
	}

	// Hit by its bounds: the mesh's when it has some, else the renderer's on the same object, else a unit box.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		bool HasMeshBounds
		{
			get { return sharedMesh != null && sharedMesh.bounds.size.sqrMagnitude > 0f; }
		}

		public override Bounds bounds
		{
			get
			{
				Transform tr = transform;
				Matrix4x4 m = Matrix4x4.TRS(tr.position, tr.rotation, tr.lossyScale);
				if (HasMeshBounds)
					return sharedMesh.bounds.Transformed(m);
				Renderer r = GetComponent<Renderer>();
				if (r != null)
					return r.bounds;
				return new Bounds(Vector3.zero, Vector3.one).Transformed(m);
			}
		}

		internal override bool CastShape(Vector3 o, Vector3 d, float radius, out float t, out Vector3 normal)
		{
			if (HasMeshBounds)
				return CastLocalBox(o, d, radius, sharedMesh.bounds.center, sharedMesh.bounds.size, out t, out normal);
			Renderer r = GetComponent<Renderer>();
			if (r == null)
				return CastLocalBox(o, d, radius, Vector3.zero, Vector3.one, out t, out normal);
			Bounds box = r.bounds;
			box.Expand(radius * 2f);
			float tFar;
			if (!Geometry.RayBox(o, d, box.min, box.max, out t, out tFar, out normal) || t < 0f)
				return false;
			return true;
		}
	}
}

// Stand-in for UnityEngine.Camera and DepthTextureMode (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2
	}

	// Nothing is drawn; the projection is real, on the fixed Screen (or the target texture's size).
	// Camera space looks down -z, as Unity's (and OpenGL's).
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		public DepthTextureMode depthTextureMode;
		// Normalized viewport rectangle on the target.
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		bool mCustomAspect;
		float mAspect;
		bool mCustomProjection;
		Matrix4x4 mProjection;
		bool mCustomWorldToCamera;
		Matrix4x4 mWorldToCamera;

		// ---- the cameras ----

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				List<Camera> live = Live();
				for (int i = 0; i < live.Count; i++)
				{
					if (live[i].gameObject.tag == "MainCamera")
						return live[i];
				}
				return null;
			}
		}

		[Obsolete("Property mainCamera has been deprecated. Use Camera.main instead.")]
		public static Camera mainCamera
		{
			get { return main; }
		}

		// Enabled cameras on live active objects, in the order the objects were made.
		// Found on the engine's live objects (Instantiate copies built-in components without running constructors).
		static List<Camera> Live()
		{
			List<Camera> list = new List<Camera>();
			GameObject[] objects = Engine.AllGameObjects();
			for (int i = 0; i < objects.Length; i++)
			{
				List<Component> components = objects[i].m_Components;
				for (int k = 0; k < components.Count; k++)
				{
					Camera c = components[k] as Camera;
					if (!ReferenceEquals(c, null) && c.isActiveAndEnabled)
						list.Add(c);
				}
			}
			return list;
		}

		// Nothing to draw.
		public void Render()
		{
		}

		// ---- sizes ----

		int TargetWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		int TargetHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public Rect pixelRect
		{
			get
			{
				float w = TargetWidth;
				float h = TargetHeight;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin) * w;
				float y0 = Mathf.Clamp01(r.yMin) * h;
				float x1 = Mathf.Clamp01(r.xMax) * w;
				float y1 = Mathf.Clamp01(r.yMax) * h;
				return new Rect(x0, y0, x1 - x0, y1 - y0);
			}
			set
			{
				float w = TargetWidth;
				float h = TargetHeight;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		public int pixelWidth
		{
			get { return (int)pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)pixelRect.height; }
		}

		// Width over height of the view, unless set.
		public float aspect
		{
			get
			{
				if (mCustomAspect)
					return mAspect;
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set
			{
				mAspect = value;
				mCustomAspect = true;
			}
		}

		// ---- matrices ----

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (mCustomProjection)
					return mProjection;
				if (orthographic)
				{
					float h = orthographicSize;
					float w = h * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set
			{
				mProjection = value;
				mCustomProjection = true;
			}
		}

		// World to camera space (unscaled transform, z flipped).
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				if (mCustomWorldToCamera)
					return mWorldToCamera;
				Transform t = transform;
				Matrix4x4 local = Matrix4x4.TRS(t.position, t.rotation, Vector3.one);
				return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * local.inverse;
			}
			set
			{
				mWorldToCamera = value;
				mCustomWorldToCamera = true;
			}
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		// ---- projections ----

		// x, y in 0..1 over the camera's rect; z the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			float w = clip.w != 0f ? clip.w : 1E-07f;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 view = ViewportToCameraPoint(position.x, position.y, position.z);
			return cameraToWorldMatrix.MultiplyPoint(view);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		// From the near plane, through the point on the far plane.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, far - near);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		// The camera-space point that projects to the viewport point, 'distance' in front of the camera.
		Vector3 ViewportToCameraPoint(float vx, float vy, float distance)
		{
			Matrix4x4 inv = projectionMatrix.inverse;
			float nx = vx * 2f - 1f;
			float ny = vy * 2f - 1f;
			Vector3 a = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
			Vector3 b = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
			float dz = b.z - a.z;
			float s = dz != 0f ? (-distance - a.z) / dz : 0f;
			return a + (b - a) * s;
		}
	}
}

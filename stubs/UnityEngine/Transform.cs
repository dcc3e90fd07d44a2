// Stand-in for UnityEngine.Transform (the Unity engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	// Local position, rotation and scale; world values go through the parent chain.
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public bool hasChanged = true;

		internal Transform()
		{
		}

		// ---- local ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; hasChanged = true; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; hasChanged = true; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; hasChanged = true; }
		}

		// ---- world ----

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == m_Parent)
			{
				return;
			}
			for (Transform t = newParent; t != null; t = t.m_Parent)
			{
				if (t == this)
				{
					Debug.LogError("SetParent: a transform can not be its own ancestor (" + name + ")");
					return;
				}
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = m_GameObject.IsLiveActive;

			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = newParent;
			if (newParent != null)
			{
				newParent.m_Children.Add(this);
			}
			if (worldPositionStays)
			{
				rotation = rot;
				position = pos;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			hasChanged = true;

			bool nowActive = m_GameObject.IsLiveActive;
			if (wasActive && !nowActive)
			{
				Engine.DeactivateHierarchy(m_GameObject);
			}
			else if (!wasActive && nowActive)
			{
				Engine.ActivateHierarchy(m_GameObject);
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		[System.Obsolete("use Transform.childCount instead.")]
		public int GetChildCount()
		{
			return m_Children.Count;
		}

		// A child by name, or a path "a/b/c" below this one (inactive ones too).
		public Transform Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part && !child.m_Destroyed)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		[System.Obsolete("FindChild has been deprecated. Use Find instead.")]
		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void DetachChildren()
		{
			foreach (Transform child in m_Children.ToArray())
			{
				child.SetParent(null, true);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		// ---- moving ----

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
			{
				position = position + translation;
			}
			else
			{
				position = position + TransformDirection(translation);
			}
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if (relativeTo == null)
			{
				Translate(translation, Space.World);
			}
			else
			{
				position = position + relativeTo.TransformDirection(translation);
			}
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
			{
				localRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			}
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			LookAt(target.position, worldUp);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f)
			{
				return;
			}
			rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// ---- space conversions ----

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return InverseTransformPoint(new Vector3(x, y, z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return TransformDirection(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 InverseTransformDirection(float x, float y, float z)
		{
			return InverseTransformDirection(new Vector3(x, y, z));
		}
	}
}

// Stand-in for UnityEngine.Object (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		static int s_NextInstanceID = 1;

		string m_Name = string.Empty;
		int m_InstanceID;
		internal bool m_Destroyed;

		public HideFlags hideFlags;

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		// A Component's name is its GameObject's.
		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return m_Name;
		}

		internal virtual void SetName(string value)
		{
			m_Name = value ?? string.Empty;
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		// A copy of the fields with a fresh id (Instantiate).
		internal Object CloneRaw()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = s_NextInstanceID++;
			copy.m_Destroyed = false;
			return copy;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && ReferenceEquals(o, null))
			{
				return false;
			}
			return this == o;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		// Destroy happens at the end of the frame (or after t seconds of game time).
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		// Live, active objects only (as Unity).
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)all[i];
			}
			return result;
		}
	}
}

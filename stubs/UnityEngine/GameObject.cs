// Stand-in for UnityEngine.GameObject (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// A template (prefab asset) is outside the scene: no messages, not listed.
		internal bool m_IsTemplate;
		internal bool m_DontDestroyOnLoad;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			if (components != null)
			{
				foreach (Type t in components)
				{
					AddComponent(t);
				}
			}
		}

		internal GameObject(string name, bool template)
		{
			this.name = name;
			m_IsTemplate = template;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!template)
			{
				Engine.Register(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		// ---- active state ----

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform t = m_Transform;
				while (t != null)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
					t = t.m_Parent;
				}
				return true;
			}
		}

		// Active in a live scene: what messages need.
		internal bool IsLiveActive
		{
			get { return !m_IsTemplate && !m_Destroyed && activeInHierarchy; }
		}

		[Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool was = IsLiveActive;
			m_ActiveSelf = value;
			bool now = IsLiveActive;
			if (was && !now)
			{
				Engine.DeactivateHierarchy(this);
			}
			else if (!was && now)
			{
				Engine.ActivateHierarchy(this);
			}
		}

		[Obsolete("gameObject.SetActiveRecursively() is obsolete. Use GameObject.SetActive(), which is now inherited by children.")]
		public void SetActiveRecursively(bool state)
		{
			// Children first, so that the one activation below reaches them all.
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				child.m_GameObject.SetActiveRecursively(state);
			}
			SetActive(state);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Engine.AddComponent(this, componentType, true);
		}

		[Obsolete("GameObject.AddComponent with string argument has been deprecated.")]
		public Component AddComponent(string className)
		{
			Type t = PrefabLoader.FindComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component type named " + className);
				return null;
			}
			return AddComponent(t);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CollectOwn(type, list);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			return ToArray<T>(GetComponents(typeof(T)));
		}

		void CollectOwn(Type type, List<Component> list)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
		}

		void CollectChildren(Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			CollectOwn(type, list);
			foreach (Transform child in m_Transform.m_Children)
			{
				if (firstOnly && list.Count > 0)
				{
					return;
				}
				child.m_GameObject.CollectChildren(type, includeInactive, list, firstOnly);
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectChildren(type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectChildren(type, includeInactive, list, false);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return ToArray<T>(GetComponentsInChildren(typeof(T), false));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return ToArray<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component GetComponentInParent(Type type)
		{
			Transform t = m_Transform;
			while (t != null)
			{
				if (t.m_GameObject.activeInHierarchy)
				{
					Component c = t.m_GameObject.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
				t = t.m_Parent;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component[] GetComponentsInParent(Type type)
		{
			return GetComponentsInParent(type, false);
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Transform t = m_Transform;
			while (t != null)
			{
				if (includeInactive || t.m_GameObject.activeInHierarchy)
				{
					t.m_GameObject.CollectOwn(type, list);
				}
				t = t.m_Parent;
			}
			return list.ToArray();
		}

		public T[] GetComponentsInParent<T>()
		{
			return ToArray<T>(GetComponentsInParent(typeof(T), false));
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return ToArray<T>(GetComponentsInParent(typeof(T), includeInactive));
		}

		internal static T[] ToArray<T>(Component[] list)
		{
			T[] result = new T[list.Length];
			for (int i = 0; i < list.Length; i++)
			{
				result[i] = (T)(object)list[i];
			}
			return result;
		}

		// ---- legacy shortcuts ----

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, parameter, true, options);
		}

		public void SendMessageUpwards(string methodName)
		{
			Messages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			Messages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, null, false, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Messages.Upwards(this, methodName, value, true, options);
		}

		// ---- finding ----

		// First active object so named; "A/B" is a path below an active A.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool rooted = name.StartsWith("/");
			if (rooted)
			{
				name = name.Substring(1);
			}
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (go.name != first || !go.activeInHierarchy)
				{
					continue;
				}
				if (rooted && go.m_Transform.m_Parent != null)
				{
					continue;
				}
				if (slash < 0)
				{
					return go;
				}
				Transform t = go.m_Transform.Find(name.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}

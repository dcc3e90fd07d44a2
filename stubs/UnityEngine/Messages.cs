// Stand-in for Unity's script messages: methods found by name through reflection (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// The engine's per-frame and life-cycle messages of one script type.
		internal sealed class Lifecycle
		{
			public MethodInfo Awake, Start, Update, LateUpdate, FixedUpdate, OnEnable, OnDisable, OnDestroy;
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<Type, Lifecycle> s_Lifecycles = new Dictionary<Type, Lifecycle>();

		// Methods so named with 0 or 1 parameter, at any access level, base classes included;
		// the most derived one for each parameter count. Index 0: no parameter, 1: one.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_Methods[type] = byName;
			}
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
			{
				return found;
			}
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int n = m.GetParameters().Length;
					if (n <= 1 && found[n] == null)
					{
						found[n] = m;
					}
				}
			}
			byName[name] = found;
			return found;
		}

		internal static Lifecycle For(Type type)
		{
			Lifecycle l;
			if (!s_Lifecycles.TryGetValue(type, out l))
			{
				l = new Lifecycle();
				l.Awake = Methods(type, "Awake")[0];
				l.Start = Methods(type, "Start")[0];
				l.Update = Methods(type, "Update")[0];
				l.LateUpdate = Methods(type, "LateUpdate")[0];
				l.FixedUpdate = Methods(type, "FixedUpdate")[0];
				l.OnEnable = Methods(type, "OnEnable")[0];
				l.OnDisable = Methods(type, "OnDisable")[0];
				l.OnDestroy = Methods(type, "OnDestroy")[0];
				s_Lifecycles[type] = l;
			}
			return l;
		}

		// A message that throws is logged and the game goes on, as in Unity.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		static bool Accepts(Type parameterType, object value)
		{
			if (value == null)
			{
				return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			}
			return parameterType.IsInstanceOfType(value);
		}

		// Calls the method on one script; false when it has none so named.
		static bool CallOn(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms[0] == null && ms[1] == null)
			{
				return false;
			}
			if (hasValue && ms[1] != null && Accepts(ms[1].GetParameters()[0].ParameterType, value))
			{
				Call(mb, ms[1], new object[] { value });
			}
			else if (ms[0] != null)
			{
				Call(mb, ms[0], null);
			}
			else
			{
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name
					+ (hasValue ? ": the argument does not fit its parameter." : ": calling it with no parameters but the function requires 1."));
			}
			return true;
		}

		// Every script of an active object; disabled scripts receive messages too.
		static bool SendTo(GameObject go, string name, object value, bool hasValue)
		{
			if (go == null || !go.IsLiveActive)
			{
				return false;
			}
			bool received = false;
			Component[] comps = go.m_Components.ToArray();
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && CallOn(mb, name, value, hasValue))
				{
					received = true;
				}
			}
			return received;
		}

		static void NoReceiver(GameObject go, string name, bool received, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver && go != null && go.IsLiveActive)
			{
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = SendTo(go, name, value, hasValue);
			NoReceiver(go, name, received, options);
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = BroadcastTo(go, name, value, hasValue);
			NoReceiver(go, name, received, options);
		}

		static bool BroadcastTo(GameObject go, string name, object value, bool hasValue)
		{
			if (go == null || !go.IsLiveActive)
			{
				return false;
			}
			bool received = SendTo(go, name, value, hasValue);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (BroadcastTo(child.m_GameObject, name, value, hasValue))
				{
					received = true;
				}
			}
			return received;
		}

		internal static void Upwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
			{
				if (SendTo(t.m_GameObject, name, value, hasValue))
				{
					received = true;
				}
			}
			NoReceiver(go, name, received, options);
		}

		// StartCoroutine(string): the method's IEnumerator.
		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			object result;
			if (ms[1] != null && (value != null || ms[0] == null))
			{
				result = Call(mb, ms[1], new object[] { value });
			}
			else if (ms[0] != null)
			{
				result = Call(mb, ms[0], null);
			}
			else
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started: no such method on " + mb.GetType().Name);
				return null;
			}
			return result as IEnumerator;
		}

		// Invoke(name, time): a method without parameters.
		internal static void CallByName(MonoBehaviour mb, string name)
		{
			MethodInfo m = Methods(mb.GetType(), name)[0];
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			Call(mb, m, null);
		}

		// OnApplicationFocus, OnApplicationPause, OnLevelWasLoaded: every script of the active objects.
		internal static void SendToAll(string name, object value)
		{
			foreach (MonoBehaviour mb in Engine.LiveBehaviours())
			{
				if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.IsLiveActive)
				{
					continue;
				}
				MethodInfo[] ms = Methods(mb.GetType(), name);
				if (ms[1] != null)
				{
					Call(mb, ms[1], new object[] { value });
				}
				else if (ms[0] != null)
				{
					Call(mb, ms[0], null);
				}
			}
		}
	}
}

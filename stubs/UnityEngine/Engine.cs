// Stand-in only (Unity has no such class): the runtime driver of the engine stand-in, used by the host and the tests.
// It keeps the live objects, sends the scripts' messages and runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		// One frame of game time (scaled by Time.timeScale); realtimeSinceStartup advances by it unscaled.
		public static float FrameTime = 1f / 30f;

		// Set by Application.Quit.
		public static bool QuitRequested;

		// What Application.platform answers.
		public static RuntimePlatform Platform = RuntimePlatform.Android;

		static string s_AssetsRoot;

		static readonly Dictionary<string, string> s_SceneTexts = new Dictionary<string, string>();
		internal static string s_LoadedLevelName = string.Empty;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Component> s_BuiltIns = new List<Component>();

		class PendingDestroy
		{
			public Object Target;
			public double Time;
		}

		class PendingLoad
		{
			public string Name;
			public bool Additive;
			public AsyncOperation Operation;
		}

		static readonly List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();
		static readonly List<PendingLoad> s_Loads = new List<PendingLoad>();
		static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();

		// ---- the host's side ----

		// The folder that holds 001_AdUnionPlugin, 002_Assets and stubs: env GAME_ROOT, else found
		// walking up from the current directory and from the program's folder.
		public static string AssetsRoot
		{
			get
			{
				if (s_AssetsRoot == null)
				{
					s_AssetsRoot = FindAssetsRoot();
				}
				return s_AssetsRoot;
			}
			set
			{
				s_AssetsRoot = value;
				Resources.ResetCache();
			}
		}

		static string FindAssetsRoot()
		{
			string env = Environment.GetEnvironmentVariable("GAME_ROOT");
			if (!string.IsNullOrEmpty(env))
			{
				return Path.GetFullPath(env);
			}
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					if (Directory.Exists(Path.Combine(d.FullName, "002_Assets")) && Directory.Exists(Path.Combine(d.FullName, "stubs")))
					{
						return d.FullName;
					}
				}
			}
			return Directory.GetCurrentDirectory();
		}

		// A scene the game can load by name (Application.LoadLevel), in the prefab text form.
		public static void RegisterScene(string name, string sceneText)
		{
			s_SceneTexts[name] = sceneText;
		}

		// Builds the first scene now (Awake and OnEnable run; Start comes with the first frame).
		public static void Start(string firstScene)
		{
			LoadNow(firstScene, false);
		}

		static GameObject[] Build(string text, string source)
		{
			List<GameObject> roots = PrefabLoader.Load(text, source);
			foreach (GameObject root in roots)
			{
				Promote(root);
			}
			foreach (GameObject root in roots)
			{
				if (root.IsLiveActive)
				{
					ActivateHierarchy(root);
				}
			}
			return roots.ToArray();
		}

		// One frame.
		public static void Frame()
		{
			Time.s_FrameCount++;
			Time.s_DeltaTime = FrameTime * Time.s_TimeScale;
			Time.s_Time += Time.s_DeltaTime;
			Time.s_RealTime += FrameTime;

			RunStarts();
			int steps = 0;
			while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6)
			{
				if (++steps > 10)
				{
					Time.s_FixedTime = Time.s_Time;
					break;
				}
				Time.s_FixedTime += Time.s_FixedDeltaTime;
				Time.s_InFixedStep = true;
				RunMessage(2);
				Coroutines.Resume(Coroutines.Wait.FixedUpdate);
				Time.s_InFixedStep = false;
			}
			RunStarts();
			RunMessage(0);
			Coroutines.Resume(Coroutines.Wait.NextFrame);
			Coroutines.RunInvokes();
			RunEngineUpdates(Time.s_DeltaTime);
			RunMessage(1);
			Coroutines.Resume(Coroutines.Wait.EndOfFrame);
			Input.EndFrame();
			ProcessDestroyQueue();
			ProcessLoads();
			foreach (AsyncOperation op in s_Operations.ToArray())
			{
				op.Complete();
			}
			s_Operations.Clear();
			Compact();
		}

		// Frames for that many seconds of frame time (stops early on Application.Quit).
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Frame();
			}
		}

		// The live objects (inactive ones too), in creation order.
		public static GameObject[] AllGameObjects()
		{
			List<GameObject> list = new List<GameObject>(s_Objects.Count);
			foreach (GameObject go in s_Objects)
			{
				if (!go.m_Destroyed)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		public static void SendApplicationFocus(bool focus)
		{
			Messages.SendToAll("OnApplicationFocus", focus);
		}

		public static void SendApplicationPause(bool pause)
		{
			Messages.SendToAll("OnApplicationPause", pause);
		}

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		static void RegisterComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				s_Behaviours.Add(mb);
			}
			else if (!(c is Transform))
			{
				s_BuiltIns.Add(c);
			}
		}

		internal static MonoBehaviour[] LiveBehaviours()
		{
			return s_Behaviours.ToArray();
		}

		// A template hierarchy (just loaded or cloned) enters the scene; activation is the caller's.
		internal static void Promote(GameObject go)
		{
			go.m_IsTemplate = false;
			Register(go);
			foreach (Component c in go.m_Components)
			{
				RegisterComponent(c);
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				Promote(child.m_GameObject);
			}
		}

		static void Compact()
		{
			s_Objects.RemoveAll(IsDestroyedObject);
			s_Behaviours.RemoveAll(IsDestroyedComponent);
			s_BuiltIns.RemoveAll(IsDestroyedComponent);
		}

		static bool IsDestroyedObject(GameObject go)
		{
			return go.m_Destroyed;
		}

		static bool IsDestroyedComponent(Component c)
		{
			return c.m_Destroyed;
		}

		// ---- components and life cycle ----

		internal static Component AddComponent(GameObject go, Type type, bool messages)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: " + type + " is not a component type");
				return null;
			}
			if (type == typeof(Transform))
			{
				return go.m_Transform;
			}
			if (type.IsAbstract)
			{
				Debug.LogError("AddComponent: can't add the abstract " + type.Name + " to " + go.name);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (need != null && go.GetComponent(need) == null)
					{
						Type concrete = PrefabLoader.Concrete(need);
						if (concrete != null)
						{
							AddComponent(go, concrete, messages);
						}
					}
				}
			}
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (Exception e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (!go.m_IsTemplate)
			{
				RegisterComponent(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (messages && mb != null && go.IsLiveActive)
				{
					ActivateBehaviour(mb);
				}
			}
			return c;
		}

		static Messages.Lifecycle Lifecycle(MonoBehaviour mb)
		{
			return Messages.For(mb.GetType());
		}

		// Awake once, then OnEnable if enabled.
		static void ActivateBehaviour(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				MethodInfoCall(mb, Lifecycle(mb).Awake);
			}
			if (mb.m_Destroyed || !mb.m_GameObject.IsLiveActive)
			{
				return;
			}
			if (mb.m_Enabled && !mb.m_Running)
			{
				mb.m_Running = true;
				MethodInfoCall(mb, Lifecycle(mb).OnEnable);
			}
		}

		static void MethodInfoCall(MonoBehaviour mb, System.Reflection.MethodInfo m)
		{
			if (m != null)
			{
				Messages.Call(mb, m, null);
			}
		}

		// The object became active in the hierarchy: Awake/OnEnable down the tree.
		internal static void ActivateHierarchy(GameObject go)
		{
			if (!go.IsLiveActive)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.IsLiveActive)
				{
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed)
				{
					ActivateBehaviour(mb);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (go.IsLiveActive && child.m_GameObject.m_ActiveSelf)
				{
					ActivateHierarchy(child.m_GameObject);
				}
			}
		}

		// The object stopped being active in the hierarchy: OnDisable down the tree, coroutines stop.
		internal static void DeactivateHierarchy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
				{
					continue;
				}
				Coroutines.StopAll(mb);
				if (mb.m_Running)
				{
					mb.m_Running = false;
					MethodInfoCall(mb, Lifecycle(mb).OnDisable);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf)
				{
					DeactivateHierarchy(child.m_GameObject);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.IsLiveActive)
			{
				return;
			}
			if (mb.m_Enabled)
			{
				ActivateBehaviour(mb);
			}
			else if (mb.m_Running)
			{
				mb.m_Running = false;
				MethodInfoCall(mb, Lifecycle(mb).OnDisable);
			}
		}

		// ---- the frame's passes ----

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started || !mb.m_Running || mb.m_Destroyed || !mb.m_GameObject.IsLiveActive)
				{
					continue;
				}
				mb.m_Started = true;
				System.Reflection.MethodInfo start = Lifecycle(mb).Start;
				if (start != null)
				{
					IEnumerator routine = Messages.Call(mb, start, null) as IEnumerator;
					if (routine != null && !mb.m_Destroyed)
					{
						Coroutines.Start(mb, routine, "Start");
					}
				}
			}
		}

		// 0 Update, 1 LateUpdate, 2 FixedUpdate. As in Unity, a behaviour enabled during the pass waits for the next pass.
		static void RunMessage(int which)
		{
			MonoBehaviour[] list = s_Behaviours.ToArray();
			bool[] running = new bool[list.Length];
			for (int i = 0; i < list.Length; i++)
			{
				running[i] = list[i].m_Running;
			}
			for (int i = 0; i < list.Length; i++)
			{
				MonoBehaviour mb = list[i];
				if (!running[i] || !mb.m_Started || !mb.m_Running || mb.m_Destroyed)
				{
					continue;
				}
				Messages.Lifecycle l = Lifecycle(mb);
				System.Reflection.MethodInfo m = which == 0 ? l.Update : which == 1 ? l.LateUpdate : l.FixedUpdate;
				if (m != null)
				{
					Messages.Call(mb, m, null);
				}
			}
		}

		static void RunEngineUpdates(float dt)
		{
			foreach (Component c in s_BuiltIns.ToArray())
			{
				if (c.m_Destroyed || !c.m_GameObject.IsLiveActive)
				{
					continue;
				}
				Behaviour b = c as Behaviour;
				if (b != null && !b.m_Enabled)
				{
					continue;
				}
				try
				{
					c.EngineUpdate(dt);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			PendingDestroy p = new PendingDestroy();
			p.Target = obj;
			p.Time = Time.s_Time + delay;
			s_DestroyQueue.Add(p);
		}

		static void ProcessDestroyQueue()
		{
			// What OnDestroy destroys goes in the same frame (a few rounds at most).
			for (int round = 0; round < 8; round++)
			{
				List<PendingDestroy> due = new List<PendingDestroy>();
				foreach (PendingDestroy p in s_DestroyQueue)
				{
					if (p.Time <= Time.s_Time + 1e-6)
					{
						due.Add(p);
					}
				}
				if (due.Count == 0)
				{
					return;
				}
				foreach (PendingDestroy p in due)
				{
					s_DestroyQueue.Remove(p);
				}
				foreach (PendingDestroy p in due)
				{
					DestroyNow(p.Target);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead (" + c.name + ")");
					return;
				}
				DestroyComponent(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.IsLiveActive)
			{
				DeactivateHierarchy(go);
			}
			if (go.m_Destroyed)
			{
				return;
			}
			SendOnDestroy(go);
			if (go.m_Destroyed)
			{
				return;
			}
			MarkDestroyed(go);
			Transform t = go.m_Transform;
			if (t.m_Parent != null)
			{
				t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
		}

		static void SendOnDestroy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
				{
					Coroutines.StopAll(mb);
					MethodInfoCall(mb, Lifecycle(mb).OnDestroy);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				SendOnDestroy(child.m_GameObject);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.m_Running = false;
					Coroutines.StopAll(mb);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				MarkDestroyed(child.m_GameObject);
			}
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_Running && mb.m_GameObject.IsLiveActive)
				{
					mb.m_Running = false;
					MethodInfoCall(mb, Lifecycle(mb).OnDisable);
				}
				Coroutines.StopAll(mb);
				if (mb.m_Awoken && !mb.m_Destroyed)
				{
					MethodInfoCall(mb, Lifecycle(mb).OnDestroy);
				}
				mb.m_Running = false;
			}
			c.m_Destroyed = true;
			if (c.m_GameObject != null)
			{
				c.m_GameObject.m_Components.Remove(c);
			}
		}

		// ---- levels ----

		internal static void QueueLoad(string name, bool additive, AsyncOperation op)
		{
			PendingLoad p = new PendingLoad();
			p.Name = name;
			p.Additive = additive;
			p.Operation = op;
			s_Loads.Add(p);
		}

		internal static void CompleteAtFrameEnd(AsyncOperation op)
		{
			s_Operations.Add(op);
		}

		static void ProcessLoads()
		{
			PendingLoad[] loads = s_Loads.ToArray();
			s_Loads.Clear();
			foreach (PendingLoad p in loads)
			{
				LoadNow(p.Name, p.Additive);
				if (p.Operation != null)
				{
					p.Operation.Complete();
				}
			}
		}

		// Destroys the roots not kept by DontDestroyOnLoad or HideFlags.DontSave (unless additive), then builds the scene.
		static void LoadNow(string name, bool additive)
		{
			string text;
			if (name == null || !s_SceneTexts.TryGetValue(name, out text))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered (Engine.RegisterScene).");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in s_Objects.ToArray())
				{
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad && (go.hideFlags & HideFlags.DontSave) != HideFlags.DontSave)
					{
						DestroyNow(go);
					}
				}
				Compact();
				s_LoadedLevelName = name;
			}
			Build(text, "scene " + name);
		}
	}
}

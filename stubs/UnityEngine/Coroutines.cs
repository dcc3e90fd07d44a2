// Stand-in for Unity's coroutines, yield instructions and Invoke timers (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A level load or an unload: done at the end of the frame it was asked in.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public int priority;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}

		internal void Complete()
		{
			m_IsDone = true;
			m_Progress = 1f;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;

		// What it waits for.
		internal Coroutines.Wait m_Wait;
		internal int m_WaitFrame;
		internal double m_WaitUntil;
		internal object m_WaitObject;

		internal Coroutine()
		{
		}
	}

	// The coroutine and Invoke scheduler the frame loop drives.
	internal static class Coroutines
	{
		internal enum Wait
		{
			NextFrame,
			Seconds,
			EndOfFrame,
			FixedUpdate,
			Other
		}

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public bool cancelled;
		}

		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner.m_GameObject == null || !owner.m_GameObject.IsLiveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Root = routine;
			c.m_MethodName = methodName;
			c.m_Stack.Push(routine);
			s_Running.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0)
				{
					c.m_Done = true;
					return;
				}
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.m_Done = true;
					return;
				}
				if (c.m_Done)
				{
					return;
				}
				if (!more)
				{
					c.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.m_Stack.Push((IEnumerator)y);
					continue;
				}
				c.m_WaitFrame = Time.frameCount;
				c.m_WaitObject = null;
				if (y is WaitForSeconds)
				{
					c.m_Wait = Wait.Seconds;
					c.m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.m_Wait = Wait.EndOfFrame;
				}
				else if (y is WaitForFixedUpdate)
				{
					c.m_Wait = Wait.FixedUpdate;
				}
				else if (y is Coroutine)
				{
					if (((Coroutine)y).m_Done)
					{
						continue;
					}
					c.m_Wait = Wait.Other;
					c.m_WaitObject = y;
				}
				else if (y is AsyncOperation)
				{
					c.m_Wait = Wait.Other;
					c.m_WaitObject = y;
				}
				else
				{
					c.m_Wait = Wait.NextFrame;
				}
				return;
			}
		}

		static bool Due(Coroutine c, Wait phase)
		{
			if (c.m_Done || c.m_Owner == null || !c.m_Owner.m_GameObject.IsLiveActive)
			{
				return false;
			}
			switch (c.m_Wait)
			{
				case Wait.NextFrame:
					return phase == Wait.NextFrame && c.m_WaitFrame < Time.frameCount;
				case Wait.Seconds:
					return phase == Wait.NextFrame && c.m_WaitFrame < Time.frameCount && Time.s_Time >= c.m_WaitUntil - 1e-6;
				case Wait.EndOfFrame:
					return phase == Wait.EndOfFrame;
				case Wait.FixedUpdate:
					return phase == Wait.FixedUpdate && c.m_WaitFrame < Time.frameCount;
				default:
					if (phase != Wait.NextFrame)
					{
						return false;
					}
					Coroutine other = c.m_WaitObject as Coroutine;
					if (other != null)
					{
						return other.m_Done;
					}
					AsyncOperation op = c.m_WaitObject as AsyncOperation;
					return op == null || op.isDone;
			}
		}

		// Resumes those waiting for this point of the frame (each at most once).
		internal static void Resume(Wait phase)
		{
			Coroutine[] snapshot = s_Running.ToArray();
			foreach (Coroutine c in snapshot)
			{
				if (Due(c, phase))
				{
					Step(c);
				}
			}
			s_Running.RemoveAll(IsFinished);
		}

		static bool IsFinished(Coroutine c)
		{
			if (c.m_Owner == null)
			{
				c.m_Done = true;
			}
			return c.m_Done;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			foreach (Coroutine c in s_Running)
			{
				if (c.m_Owner != owner)
				{
					continue;
				}
				if ((routine != null && c.m_Root == routine) || (coroutine != null && c == coroutine)
					|| (methodName != null && c.m_MethodName == methodName))
				{
					c.m_Done = true;
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Running)
			{
				if (c.m_Owner == owner)
				{
					c.m_Done = true;
				}
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.time = Time.s_Time + time;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (e.owner == (object)owner && (method == null || e.method == method))
				{
					e.cancelled = true;
				}
			}
			s_Invokes.RemoveAll(IsCancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (!e.cancelled && e.owner == (object)owner && (method == null || e.method == method))
				{
					return true;
				}
			}
			return false;
		}

		static bool IsCancelled(InvokeEntry e)
		{
			return e.cancelled || e.owner.m_Destroyed;
		}

		internal static void RunInvokes()
		{
			InvokeEntry[] snapshot = s_Invokes.ToArray();
			foreach (InvokeEntry e in snapshot)
			{
				if (e.cancelled || e.owner.m_Destroyed || Time.s_Time < e.time - 1e-6)
				{
					continue;
				}
				e.cancelled = true;
				Messages.CallByName(e.owner, e.method);
			}
			s_Invokes.RemoveAll(IsCancelled);
		}
	}
}

// Stand-in for UnityEngine.MonoBehaviour (the Unity engine is not available here).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Life cycle, kept by the engine: Awake done, Start done, OnEnable sent (and no OnDisable since).
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_Running;

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.CallForEnumerator(this, methodName, value);
			if (routine == null)
			{
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.Stop(this, routine, null, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutines.Stop(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}

		// ---- invokes (by method name, in scaled game time) ----

		public void Invoke(string methodName, float time)
		{
			Coroutines.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke()
		{
			Coroutines.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Coroutines.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return Coroutines.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Coroutines.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}

// Stand-in for UnityEngine.Debug (the Unity engine is not available here): the log goes to standard error.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(kind == null ? text : kind + text);
		}

		public static void Log(object message)
		{
			Write(null, message);
		}

		public static void Log(object message, Object context)
		{
			Write(null, message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write("Exception: ", exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}
	}
}

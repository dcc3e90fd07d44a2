// Stand-in for UnityEngine.Time (the Unity engine is not available here).
// Time advances only with Engine.Frame(): a fixed step, so runs repeat exactly.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double s_Time;
		internal static double s_RealTime;
		internal static double s_FixedTime;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;
		internal static float s_TimeScale = 1f;
		internal static float s_FixedDeltaTime = 0.02f;
		internal static bool s_InFixedStep;

		public static float time
		{
			get { return s_InFixedStep ? (float)s_FixedTime : (float)s_Time; }
		}

		public static float deltaTime
		{
			get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_RealTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}
	}
}

// Stand-in for UnityEngine.Screen (the Unity engine is not available here).
namespace UnityEngine
{
	// A fixed screen of 800x480 (the size MyGlobalDefine scales against).
	public sealed class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }

		// Unknown, as Unity says it on such devices.
		public static float dpi { get { return 0f; } }

		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}

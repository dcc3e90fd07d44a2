// Stand-in for UnityEngine.Application, RuntimePlatform, SystemInfo and SleepTimeout (the Unity engine is not available here).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public sealed class Application
	{
		// Levels are the scenes the host registered (Engine.RegisterScene); they load at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, false, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(name, false, op);
			return op;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(name, true, op);
			return op;
		}

		public static string loadedLevelName
		{
			get { return Engine.s_LoadedLevelName; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		// The game's own platform; the host feeds touches as well as the mouse.
		public static RuntimePlatform platform
		{
			get { return Engine.Platform; }
		}

		// The folder that stands for the project's Assets folder.
		public static string dataPath
		{
			get { return Path.Combine(Engine.AssetsRoot, "002_Assets").Replace('\\', '/'); }
		}

		// GAME_DATA_PATH, else ".gamedata" under the current directory.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Directory.GetCurrentDirectory(), ".gamedata");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// What this machine tells; the graphics memory it can't tell is a plain phone's figure.
	public sealed class SystemInfo
	{
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static int graphicsMemorySize
		{
			get { return 512; }
		}
	}
}

// Stand-in for UnityEngine.Application: the log event, the data folders, platform facts and Quit.
// - persistentDataPath: the setting UNITY_PERSISTENT_DATA_PATH, else ~/.unity-standin/<productName>; created if
//   missing, so tests point it at a temporary folder.
// - dataPath: the folder that holds the resources root "Resources" (see Resources.cs).
// - Quit(): OnApplicationQuit on every live script, PlayerPrefs saved, then the frame loop stops
//   (Engine.QuitRequested).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		// Raised by every Debug.Log* on the main thread while Debug.logger.logEnabled.
		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers == null) return;
			foreach (LogCallback h in handlers.GetInvocationList())
			{
				try { h(condition, stackTrace, type); }
				catch (Exception e) { Console.Error.WriteLine(e); }
			}
		}

		internal static bool HasLogListeners { get { return logMessageReceived != null; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", productName);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath
		{
			get { return Path.GetDirectoryName(Resources.RootPath.TrimEnd('/', '\\')).Replace('\\', '/'); }
		}

		// The game is built for Android (its SDKs and its server's folders are the Android ones).
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static bool isPlaying { get { return true; } }

		public static string productName { get { return "bombman"; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { Engine.Quit(); }

		internal static void Reset()
		{
			logMessageReceived = null;
			targetFrameRate = -1;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10
	}
}

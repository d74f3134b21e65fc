// Stand-in for UnityEngine.Screen: the size of the (absent) screen, 1280x720 landscape.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }

		public static int height { get { return 720; } }

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}

// Stand-in for UnityEngine.Screen: the size of the (absent) screen, 1280x720 landscape unless the host sets it with
// Screen.SetResolution.
namespace UnityEngine
{
	public static class Screen
	{
		static int s_Width = 1280, s_Height = 720;

		public static int width { get { return s_Width; } }

		public static int height { get { return s_Height; } }

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}

		internal static void Reset()
		{
			s_Width = 1280;
			s_Height = 720;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}

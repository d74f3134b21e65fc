// Stand-in for small UnityEngine holders: GUI (debug console drawing, no screen here), Handheld (no movie player),
// SystemInfo, LayerMask, SleepTimeout and the full-screen movie enums.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class GUI
	{
		// Nothing is drawn: the scroll position stays where it is.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static string TextArea(Rect position, string text) { return text; }
		public static void EndScrollView() { }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		// There is no movie player: the call returns at once, as on a platform without one.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return false;
		}
	}

	public static class SystemInfo
	{
		// Stable per install: a hash of the machine and the install's data folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (SHA1 sha = SHA1.Create())
				{
					byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath));
					StringBuilder sb = new StringBuilder();
					foreach (byte b in hash)
						sb.Append(b.ToString("x2"));
					return sb.ToString();
				}
			}
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers plus the game's "Char" layer; -1 for an unknown name.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Char" };

		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : Array.IndexOf(names, layerName);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}

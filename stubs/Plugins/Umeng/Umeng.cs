// Stand-in for the Umeng analytics SDK (Umeng.Analytics and Umeng.GA): the analytics service is not rebuilt, so
// each call is only recorded, in Analytics.Calls, as its name and arguments, e.g. "Event main_01",
// "SetUserLevel 3", "ProfileSignOff" (cleared by Engine.Reset).
using System.Collections.Generic;

namespace Umeng
{
	public class Analytics
	{
		public static readonly List<string> Calls = new List<string>();

		static Analytics()
		{
			UnityEngine.Engine.Resetting += delegate { lock (Calls) Calls.Clear(); };
		}

		protected static void Record(string call)
		{
			lock (Calls) Calls.Add(call);
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Record("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		public static void Event(string eventId)
		{
			Record("Event " + eventId);
		}
	}

	public class GA : Analytics
	{
		public static void SetUserLevel(int level)
		{
			Record("SetUserLevel " + level);
		}

		public static void StartLevel(string level)
		{
			Record("StartLevel " + level);
		}

		public static void FinishLevel(string level)
		{
			Record("FinishLevel " + level);
		}

		public static void ProfileSignIn(string userId)
		{
			Record("ProfileSignIn " + userId);
		}

		public static void ProfileSignOff()
		{
			Record("ProfileSignOff");
		}
	}
}

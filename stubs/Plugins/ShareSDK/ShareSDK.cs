// Stand-in for the ShareSDK Unity plug-in (cn.sharesdk.unity3d): sharing to and signing in with social platforms.
// That service is not rebuilt: there is no platform to reach here. Each request returns its request id and, on the
// component's next Update, its handler (shareHandler, authHandler, showUserHandler) is called with
// ResponseState.Fail and a result saying that the platform is not available (error_code / error_msg for a share,
// stack / msg for the others, the keys the game's handlers read).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum ResponseState
	{
		Begin,
		Success,
		Fail,
		Cancel
	}

	public enum PlatformType
	{
		QQ,
		WeChat
	}

	public enum ContentType
	{
		Auto,
		Text,
		Image,
		Webpage
	}

	// What to share: text, title, link and image.
	public class ShareContent
	{
		public string text;
		public string title;
		public string url;
		public string imagePath;
		public ContentType type = ContentType.Auto;

		public void SetText(string value) { text = value; }
		public void SetTitle(string value) { title = value; }
		public void SetUrl(string value) { url = value; }
		public void SetImagePath(string value) { imagePath = value; }
		public void SetShareType(ContentType value) { type = value; }
	}

	public class ShareSDK : MonoBehaviour
	{
		public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

		const string NotAvailable = "platform not available";

		public EventHandler authHandler;
		public EventHandler shareHandler;
		public EventHandler showUserHandler;
		public EventHandler getFriendsHandler;
		public EventHandler followFriendHandler;

		int mReqId;
		readonly List<System.Action> mPending = new List<System.Action>();

		public int ShareContent(PlatformType platform, ShareContent content)
		{
			Hashtable result = new Hashtable();
			result["error_code"] = -1;
			result["error_msg"] = NotAvailable;
			return Answer(platform, result, delegate { return shareHandler; });
		}

		public int Authorize(PlatformType platform)
		{
			return Answer(platform, Failure(), delegate { return authHandler; });
		}

		public int GetUserInfo(PlatformType platform)
		{
			return Answer(platform, Failure(), delegate { return showUserHandler; });
		}

		static Hashtable Failure()
		{
			Hashtable result = new Hashtable();
			result["stack"] = "";
			result["msg"] = NotAvailable;
			return result;
		}

		int Answer(PlatformType platform, Hashtable result, System.Func<EventHandler> handler)
		{
			int id = ++mReqId;
			mPending.Add(delegate
			{
				EventHandler h = handler();
				if (h != null) h(id, ResponseState.Fail, platform, result);
			});
			return id;
		}

		void Update()
		{
			if (mPending.Count == 0) return;
			System.Action[] due = mPending.ToArray();
			mPending.Clear();
			foreach (System.Action answer in due)
			{
				try
				{
					answer();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}

/*
 * Fetches head images, home-page pictures and voice files over HTTP, checking an in-memory pool
 * first for images and pooling each image that downloads without error. Start sets the static
 * Instance and keeps the object across scene loads, so callers reach the loaders through Instance
 * once Start has run. Each loader builds a URL from a controller's download prefix and the uid,
 * requests it through HttpLoader, and invokes the callback on every path: with the texture or null
 * for images, and with a local file name for voice. When the local user's own download fails with
 * one of two rejection markers, the saved file is deleted and, for head images and voice, a
 * head-icon change request follows, whose result updates LocalDataMgr and fires TouXiangChange.
 */
using System;
using UnityEngine;
using LitJson;

public class DownloadHeadImage : MonoBehaviour
{
	public static DownloadHeadImage Instance;

	private static bool isLocalSave = true;

	void Start()
	{
		Instance = this;
		GameObject.DontDestroyOnLoad(gameObject);
	}

	public void LoadHeadImage(string uid, Action<Texture2D> cb, int version = 0)
	{
		// A hit needs the pooled version to be at least the requested one; a stale entry is
		// evicted by the pool and returns null, so the code falls through to the download.
		Texture2D img = HeadImagePool.GetHeadImage(uid, version);

		if(img != null )
		{
			cb.Invoke(img);
			return;
		}
			
		Debug.Log ("LoadHeadImage():" + uid + "," + version);

		string headUrl = HeadImageCtrl.Instance.downLoadUrlPre + uid + ".jpg";

		HttpLoader hl = HttpLoader.GetInstance(headUrl, isLocalSave);
		hl.Request(delegate(WWW www)
			{
				if(string.IsNullOrEmpty(www.error))
				{
					// The callback gets the texture before pooling; the pool keeps it only for a
					// new uid or a strictly higher version.
					cb.Invoke(www.texture);
					HeadImagePool.AddHeadImage(uid, www.texture, version);
				}
				else
				{
					// Recovery runs only for the local user's own image; other users' failures
					// just hand null to the callback.
					if(uid.Equals(LocalDataMgr.UID))
					{
						if(www.text.Contains("-46646") || www.error.Contains("403 Forbidden"))
						{
							hl.DeleteLocalFile();
							// A Touxiang of 0 is raised to 1 so the change request never sends 0.
							if(LocalDataMgr.Touxiang == 0)
							{
								LocalDataMgr.Touxiang = 1;
							}
							NetworkUpdater.Instance.HttpReqChangeHeadIcon(new HttpCallBack(OnChangeHeadIconResult), LocalDataMgr.Touxiang);
						}
					}
					cb.Invoke(null);
				}
				return;
			}, version);
	}

	/// <summary>
	/// Applies the server's head id only when it is positive: stores it as Touxiang and on the user
	/// record, moves HeadImage from 1 to 2 on both, then fires TouXiangChange. int.Parse throws if
	/// the head field is not numeric.
	/// </summary>
	private void OnChangeHeadIconResult(JsonData json)
	{
		int head = int.Parse(json["head"].ToString());

		if(head > 0)
		{
			LocalDataMgr.Touxiang = head;
			UserInfoVo info = UserInfoVo.GetData(LocalDataMgr.UID);
			info.headIcon = head;
			if(LocalDataMgr.HeadImage == 1)
			{
				LocalDataMgr.HeadImage = 2;
				info.headImage = 2;
			}
			Singleton<EventManager>.Instance.FireEvent("TouXiangChange", this, null);
		}
	}

	public void LoadVoice(string uid, Action<string> cb, int version = 0)
	{
		// Voice URLs take the form prefix + "voice/" + uid + "voice.amr".
		string url = HeadImageCtrl.Instance.downLoadUrlPre + "voice/" + uid + "voice.amr";

		HttpLoader hl = HttpLoader.GetInstance(url, isLocalSave);
		hl.Request(delegate(WWW www)
			{
				if(string.IsNullOrEmpty(www.error))
				{
					// The callback receives a local file name, not data; the failure branch below
					// passes the same name.
					cb.Invoke(hl.GetLocalVoiceFileName(url, version));
				}
				else
				{
					if(uid.Equals(LocalDataMgr.UID))
					{
						if(www.text.Contains("-46646") || www.error.Contains("403 Forbidden"))
						{
							hl.DeleteLocalFile();
							if(LocalDataMgr.Touxiang == 0)
							{
								LocalDataMgr.Touxiang = 1;
							}
							NetworkUpdater.Instance.HttpReqChangeHeadIcon(new HttpCallBack(OnChangeHeadIconResult), LocalDataMgr.Touxiang);
						}
					}
					cb.Invoke(hl.GetLocalVoiceFileName(url, version));
				}
				return;
			}, version);
	}
		
	public void LoadHomePagePic(string uid, int index, Action<Texture2D> cb, int version = 0)
	{		
		Texture2D img = HomePagePicPool.GetHeadImage(uid, version);

		if(img != null )
		{
			cb.Invoke(img);
			return;
		}

		Debug.Log ("LoadHeadImage():" + uid + "," + version);

        // The index is appended to the uid: uid 42 and index 3 request prefix + "42_3.jpg".
        string headUrl = HomePagePicCtrl.Instance.downLoadUrlPre + uid +"_" + index + ".jpg";
		HttpLoader hl = HttpLoader.GetInstance(headUrl, isLocalSave);
		hl.Request(delegate(WWW www)
			{
					if(string.IsNullOrEmpty(www.error))
					{
						cb.Invoke(www.texture);
						HomePagePicPool.AddHeadImage(uid, www.texture, version);
					}
					else
					{
						if(uid.Equals(LocalDataMgr.UID))
						{
							// For pictures a rejection only deletes the saved file; no icon change
							// is requested.
							if(www.text.Contains("-46646") || www.error.Contains("403 Forbidden"))
							{
								hl.DeleteLocalFile();
							}
						}
						cb.Invoke(null);
					}
				return;
				}, version);
	}
	private void OnChangePicResult(JsonData json)
	{
		int head = int.Parse(json["head"].ToString());

		if(head > 0)
		{

		}
	}
}

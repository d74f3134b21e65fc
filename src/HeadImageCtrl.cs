/*
 * Lazily created singleton whose Init runs FirstLogin once; if no "GameMain" object exists, it
 * creates one, adds a DownloadHeadImage component and requests the player's own avatar when the
 * stored head type is registered or WX.
 */
using UnityEngine;

public class HeadImageCtrl
{
	private static HeadImageCtrl _instance;
	
	public bool hasInit = false;
	
	public string downLoadUrlPre = "http://avatar-storage.example/"; // 头像下载路径前缀
	public static HeadImageCtrl Instance
	{
		get 
		{
			if(_instance == null)
			{
				_instance = new HeadImageCtrl();
			}
			return _instance;
		}
	}
	
	public HeadImageCtrl()
	{
	}
	public void Init()
	{
		if (!hasInit)
		{
			hasInit = true;
			this.FirstLogin();
		}
	}
	private void FirstLogin()
	{
		hasInit = true;
		GameObject go = GameObject.Find("GameMain");
		// An existing "GameMain" skips the download entirely.
		if (go == null)
		{
			go = new GameObject("GameMain");
			DownloadHeadImage head = go.AddComponent<DownloadHeadImage>();
			if (LocalDataMgr.HeadImage == (int)(HEAD.HEAD_REGISTED) || LocalDataMgr.HeadImage == (int)(HEAD.HEAD_WX))     // 如果有头像且不是默认头像
				head.LoadHeadImage(LocalDataMgr.UID, LoadSelfHeadFinish, LocalDataMgr.HeadImageVersion);
		}
	}
	
	void LoadSelfHeadFinish(Texture2D text)
	{
		// A null texture fires no change event.
		if (text != null)
		{
			Singleton<EventManager>.Instance.FireEvent("TouXiangChange", this, null);
		}
	}
	
}

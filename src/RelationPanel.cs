/*
 * A social-relations panel with four tabs (follow, fans, enemy, blacklist), each a
 * RelationPageBase built over one shared pager object. OnShow picks the user from m_data or the
 * local UID, wires buttons and events, gives each page its index and count callback, and opens a
 * tab (the first, or the one requested through jumpToWhich). It then requests relation counts and
 * shows unread badges from MessageCtrl. The count response rewrites all four tab labels, and pages
 * can also relabel through onTotalChanged. OnHide deactivates the pages and removes each listener
 * OnShow added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class RelationPanel : Mediator
{
	/// <summary>
	/// The user whose relations are shown; it is reset on each OnShow.
	/// </summary>
	string currUid;
	GameObject closeBtn;
	GameObject moreBtn;
	GameObject findBtn;
	GameObject menuBox;
	List<GameObject> tabBtnList;
	List<RelationPageBase> tabPageList;
	List<UIButton> tabBtnCSList;

	/// <summary>
	/// btnLbList, tipList and tipLabelList all follow the tab order of tabBtnList and tabPageList:
	/// follow, fans, enemy, black.
	/// </summary>
	UILabel[] btnLbList;
	GameObject[] tipList;
	UILabel[] tipLabelList;
	int tabIndex = -1;
	/// <summary>
	/// Maps a tab index to its message id; for example, the fans tab (index 1) uses message id 3
	/// for its badge and read report.
	/// </summary>
	List<int> tipIds = new List<int>(){
		2,
		3,
		4,
		5
	};
	/// <summary>
	/// The analytics event name for each tab, logged by ShowTabPage.
	/// </summary>
	List<string> umengList = new List<string>(){
		"relation_02",
		"relation_03",
		"relation_04",
		"relation_05"
	};
	List<string> labelList;
	/// <summary>
	/// Set by other code before opening the panel. A value of 1 opens the fans tab; any nonzero
	/// value is reset to 0 after use, and a nonzero value other than 1 opens no tab.
	/// </summary>
	public static int jumpToWhich = 0;

	public RelationPanel ()
	{

	}

	public override void Init ()
	{
		closeBtn = GetChild ("closeBtn");
		moreBtn = GetChild ("moreBtn");
		findBtn = GetChild ("findBtn");
		menuBox = GetChild ("menuBox");
		
		tabBtnList = new List<GameObject> ();
		tabBtnList.Add (GetChild ("followBtn"));
		tabBtnList.Add (GetChild ("fansBtn"));
		tabBtnList.Add (GetChild ("enemyBtn"));
		tabBtnList.Add (GetChild ("blackBtn"));
		
		// 分页控制器
		GameObject pageCtrlGO = GetChild ("frame/pageCtrlBox");
		// Each page builds its own UIPageCtrlBox over the same pageCtrlGO, so the four controllers
		// share one set of buttons and one label.
		tabPageList = new List<RelationPageBase> ();
		tabPageList.Add (new RpFollowListPage(GetChild ("frame/followPage"), pageCtrlGO));
		tabPageList.Add (new RpFansListPage(GetChild ("frame/fansPage"), pageCtrlGO));
		tabPageList.Add (new RpEnemyListPage(GetChild ("frame/enemyPage"), pageCtrlGO));
		tabPageList.Add (new RpBlackListPage(GetChild ("frame/blackPage"), pageCtrlGO));
		
		btnLbList = new UILabel[4];
		btnLbList[0] = GetChild("followBtn/Label").GetComponent<UILabel>();
		btnLbList[1] = GetChild("fansBtn/Label").GetComponent<UILabel>();
		btnLbList[2] = GetChild("enemyBtn/Label").GetComponent<UILabel>();
		btnLbList[3] = GetChild("blackBtn/Label").GetComponent<UILabel>();
		
		tipList = new GameObject[4];
		tipList[0] = GetChild("followTip");
		tipList[1] = GetChild("fansTip");
		tipList[2] = GetChild("enemyTip");
		tipList[3] = GetChild("blackTip");
		
		tipLabelList = new UILabel[4];
		tipLabelList[0] = GetChild("followTip/Label").GetComponent<UILabel>();
		tipLabelList[1] = GetChild("fansTip/Label").GetComponent<UILabel>();
		tipLabelList[2] = GetChild("enemyTip/Label").GetComponent<UILabel>();
		tipLabelList[3] = GetChild("blackTip/Label").GetComponent<UILabel>();
		
		// These UIButton components are kept so ShowTabPage can disable the selected tab's button.
		tabBtnCSList = new List<UIButton> ();
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			GameObject btn = tabBtnList[i];
			tabBtnCSList.Add (btn.GetComponent<UIButton> ());
		}
	}

	protected override void OnDispose ()
	{
		tabBtnList.Clear();
		for(int i = 0; i < tabPageList.Count; i++)
		{
			tabPageList[i].Dispose();
		}
		tabBtnCSList.Clear();
		
		base.OnDispose ();
		
		closeBtn = null;
		moreBtn = null;
		findBtn = null;
		menuBox = null;
		tabBtnList = null;
		tabPageList = null;
		tabBtnCSList = null;
		tipLabelList = null;
		tipList = null;
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		
		// A non-null m_data is treated as a uid through ToString; ShowTabPage also passes it to
		// every page's SetData.
		if (m_data == null)
		{
			currUid = LocalDataMgr.UID;
		}
		else
		{
			currUid = m_data.ToString();
		}
		
		UIEventListener.Get (closeBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (moreBtn).onClick = OnMoreBtnClick;
		UIEventListener.Get (findBtn).onClick = OnFindBtnClick;
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get (tabBtnList[i]).onClick = OnTabClick;
		}
		
		Singleton<EventManager>.Instance.AddEventListener (GamePanelResName.UserInfoPopPanel, OnOpenEvent);
		
		// Badges start hidden; UpdateNotify at the end of OnShow turns on those with unread
		// messages.
		for (int i = 0; i < tipList.Length; i++)
		{
			tipList[i].SetActive(false);
		}
		
		// Each page's index and callback are set before any page is activated, so a total reported
		// later updates the matching tab label.
		for (int i = 0; i < tabPageList.Count; i++)
		{
			tabPageList[i].pageIndex = i;
			tabPageList[i].onTotalChanged = onTotalChanged;
		}
		
		if (jumpToWhich == 0)
		{
			ShowTabPage (0);
		}
		else
		{
			if (jumpToWhich == 1)
			{
				ShowTabPage (1);
			}
			jumpToWhich = 0;
		}
		
		// The listener sits on the local user's info even when currUid is another user; each
		// change re-requests counts for currUid. The direct call loads the counts now.
		UserInfoVo info = UserInfoVo.GetData(LocalDataMgr.UID);
		info.AddEvent(UserInfoVo.INFO_CHANGED, onInfoChanged);
		onInfoChanged();
		
		UpdateNotify();
	}

	protected override void OnHide ()
	{
		base.OnHide ();
		
		tabIndex = -1;
		for (int i = 0; i < tabPageList.Count; i++)
		{
			tabPageList[i].SetActive(false);
		}
		
		UIEventListener.Get (closeBtn).onClick = null;
		UIEventListener.Get (moreBtn).onClick = null;
		UIEventListener.Get (findBtn).onClick = null;
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get (tabBtnList[i]).onClick = null;
		}
		
		Singleton<EventManager>.Instance.RemoveEventListener (GamePanelResName.UserInfoPopPanel, OnOpenEvent);
		
		UserInfoVo info = UserInfoVo.GetData(LocalDataMgr.UID);
		info.RemoveEvent(UserInfoVo.INFO_CHANGED, onInfoChanged);
	}

	void onInfoChanged ()
	{
		NetworkUpdater.Instance.HttpReqGetRelationNums (new HttpCallBack (OnHttpResult), currUid);
	}

	void OnMoreBtnClick (GameObject go)
	{
		menuBox.SetActive(true);
	}

	void OnFindBtnClick (GameObject go)
	{
		Umeng.Analytics.Event ("relation_01");
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.FindFriendPopPanel, null);
	}

	void OnTabClick (GameObject go)
	{
		// An open menu is closed before switching tabs.
		if (menuBox.activeSelf)
		{
			menuBox.SetActive(false);
		}
		ShowTabPage (tabBtnList.IndexOf (go));
	}

	void OnUpdateList (EventHandler go)
	{
		if (menuBox.activeSelf)
		{
			menuBox.SetActive(false);
		}
	}

	/// <summary>
	/// Every page receives m_data, but only the selected page is activated. The selected tab's
	/// button is disabled, the pager is activated, and that tab's badge is hidden and marked read.
	/// </summary>
	void ShowTabPage (int index)
	{
		if (index < 0 || index >= tabPageList.Count)
		{
			index = 0;
		}
		
		tabIndex = index;
		Umeng.Analytics.Event (umengList[index]);
		
		for (int i = 0; i < tabPageList.Count; i++)
		{
			tabPageList[i].SetData(m_data);
			tabPageList[i].SetActive(i == index);
		}
		
		for (int i = 0; i < tabBtnCSList.Count; i++)
		{
			tabBtnCSList[i].isEnabled = i != index;
		}
		
		// Activating the pager reassigns its prev and next click handlers.
		tabPageList[index].pageCtrl.SetActive(true);
		
		if (index < tipList.Length)
		{
			if (tipList[index].activeSelf)
			{
				tipList[index].SetActive(false);
			}
			MessageCtrl.Instance.HasRead(tipIds[index]);
		}
	}

	/// <summary>
	/// The label templates are built on first use. The index is the page's pageIndex; for example,
	/// index 1 with a totalCount of 25 produces the fans label with 25 on its second line.
	/// </summary>
	void onTotalChanged (int index)
	{
		if (labelList == null)
		{
			labelList = new List<string> ();
			labelList.Add ("关注\n{0}");
			labelList.Add ("粉丝\n{0}");
			labelList.Add ("对手\n{0}");
			labelList.Add ("黑名单\n{0}");
		}
		btnLbList[index].text = string.Format (labelList[index], tabPageList[index].totalCount);
	}

	/// <summary>
	/// Only the follow and fans numbers are stored on the local user's info, with eventable
	/// switched off around the writes; the enemy and blacklist numbers only update labels.
	/// </summary>
	void OnHttpResult (JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			UserInfoVo info = UserInfoVo.GetData(LocalDataMgr.UID);
			info.eventable = false;
			
			int num = int.Parse(json["follow_num"].ToString());
			btnLbList[0].text = "关注\n" + num;
			info.followNum = num;
			
			num = int.Parse(json["fans_num"].ToString());
			btnLbList[1].text = "粉丝\n" + num;
			info.fansNum = num;
			
			num = int.Parse(json["enemy_num"].ToString());
			btnLbList[2].text = "对手\n" + num;
			
			num = int.Parse(json["blacklist_num"].ToString());
			btnLbList[3].text = "黑名单\n" + num;
			
			info.eventable = true;
		}
	}

	/// <summary>
	/// Each list item carries an id and a num. Items whose id appears in tipIds show that tab's
	/// badge with num, and then the current tab's badge is hidden again and reported read.
	/// </summary>
	void OnNotifyResult (JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			JsonData list = json["list"];
			for (int i = 0; i < list.Count; i++)
			{
				JsonData item = list[i];
				int id = int.Parse(item["id"].ToString());
				string num = item["num"].ToString();
				int pos = tipIds.IndexOf(id);
				if (pos >= 0)
				{
					tipList[pos].SetActive(true);
					tipLabelList[pos].text = num;
				}
				
				pos = tabIndex;
				if (pos < tipList.Length && tipList[pos].activeSelf)
				{
					tipList[pos].SetActive(false);
					MessageCtrl.Instance.HasRead(tipIds[pos]);
				}
			}
		}
	}

	/// <summary>
	/// Does the same work as OnNotifyResult, but reads the cached messages in
	/// MessageCtrl.Instance.vo.list. It runs at the end of OnShow, after ShowTabPage has set
	/// tabIndex.
	/// </summary>
	void UpdateNotify ()
	{
		int count = MessageCtrl.Instance.vo.list.Count;
		for (int i = 0; i < count; i++)
		{
			MessageItemVO item = MessageCtrl.Instance.vo.list[i];
			int id = item.id;
			int num = item.num;
			int pos = tipIds.IndexOf(id);
			if (pos >= 0)
			{
				tipList[pos].SetActive(true);
				tipLabelList[pos].text = num.ToString();
			}
			
			pos = tabIndex;
			if (pos < tipList.Length && tipList[pos].activeSelf)
			{
				tipList[pos].SetActive(false);
				MessageCtrl.Instance.HasRead(tipIds[pos]);
			}
		}
	}

	/// <summary>
	/// Only the first id in the response is announced through HasReadMessage, and only when the
	/// list is not empty.
	/// </summary>
	void OnNotifyReadResult (JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			JsonData ids = json["ids"];
			if (ids.Count > 0)
			{
				int id = int.Parse(ids[0]["id"].ToString());
				Singleton<EventManager>.Instance.FireEvent ("HasReadMessage", this, new IntResultEventArgs(){ Result = id });
			}
		}
	}

	void OnOpenEvent (object data, EventArgs args)
	{
		// The current tabIndex is passed as the view index, where FindFriendPopPanel passes 0.
		ViewParamVo viewVo = new ViewParamVo(m_strUIName, data, tabIndex);
		viewVo.backView = this.viewVo;
		this.OnCloseBtnClick (null);
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, viewVo);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class   PersonalCenterPanel
/// brief	个人中心：一个玩家的主页、留言板、照片墙、点赞、战绩、段位、对战记录和房间记录。
/// m_data 为玩家 uid（没有时为自己）；从排行、关系、找好友打开时带 ViewParamVo，关闭时回到来的界面。
/// </summary>
public class PersonalCenterPanel : Mediator
{
	/// <summary>
	/// The tab the next opening shows instead of the home page (1: the message board); it is
	/// reset once used.
	/// </summary>
	public static int jumpToWhich = 0;

	private const int likeTab = 3;

	private GameObject	closeBtn;			//关闭按钮
	private List<UIButton>	tabBtnList;
	private List<UIBaseItem> pageList;
	private GameObject	followBtn;			//主页上的关注数
	private GameObject	fansBtn;			//主页上的粉丝数
	private GameObject	likeBtn;			//主页上的点赞数
	private string		currUid;
	private int			tabIndex = -1;
	public PersonalCenterPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		closeBtn = GetChild("frame/closeBtn");
		// The order of the pages is the order of the tab buttons.
		pageList = new List<UIBaseItem>();
		pageList.Add(new PcHomePage(GetChild("frame/homePage")));
		pageList.Add(new MessageBoardPage(GetChild("frame/messagePage")));
		pageList.Add(new PcPhotoPage(GetChild("frame/photoPage")));
		pageList.Add(new PcLikePage(GetChild("frame/likePage")));
		pageList.Add(new PcDetailSubPage(GetChild("frame/detailPage")));
		pageList.Add(new PcLevelInfoSubPage(GetChild("frame/levelPage")));
		pageList.Add(new PcGameLogSubPage(GetChild("frame/gameLogPage")));
		pageList.Add(new PcPlayRoomLogSubPage(GetChild("frame/roomLogPage")));
		tabBtnList = new List<UIButton>();
		for (int i = 0; i < pageList.Count; i++)
		{
			tabBtnList.Add(GetChild(string.Format("frame/tabGrid/button ({0})", i + 1)).GetComponent<UIButton>());
		}
		followBtn = GetChild("frame/homePage/fansList/button (1)");
		fansBtn   = GetChild("frame/homePage/fansList/button (2)");
		likeBtn   = GetChild("frame/homePage/fansList/button (3)");
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get(tabBtnList[i].gameObject, true).onClick = OnTabBtnClick;
		}
		UIEventListener.Get(followBtn, true).onClick = OnFollowBtnClick;
		UIEventListener.Get(fansBtn, true).onClick = OnFansBtnClick;
		UIEventListener.Get(likeBtn, true).onClick = OnLikeBtnClick;
		// A player picked in a list or card while this panel is shown opens here.
		Singleton<EventManager>.Instance.AddEventListener(GamePanelResName.UserInfoPopPanel, OnOpenEvent);
		Singleton<EventManager>.Instance.AddEventListener(GamePanelResName.PersonalCenterPanel, OnOpenEvent);
		ShowUser(m_data != null ? m_data.ToString() : LocalDataMgr.UID);
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(closeBtn, true).onClick = null;
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get(tabBtnList[i].gameObject, true).onClick = null;
		}
		UIEventListener.Get(followBtn, true).onClick = null;
		UIEventListener.Get(fansBtn, true).onClick = null;
		UIEventListener.Get(likeBtn, true).onClick = null;
		Singleton<EventManager>.Instance.RemoveEventListener(GamePanelResName.UserInfoPopPanel, OnOpenEvent);
		Singleton<EventManager>.Instance.RemoveEventListener(GamePanelResName.PersonalCenterPanel, OnOpenEvent);
		// The shown page drops its listeners.
		if (tabIndex >= 0)
		{
			pageList[tabIndex].SetActive(false);
		}
		tabIndex = -1;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		for (int i = 0; i < pageList.Count; i++)
		{
			pageList[i].Dispose();
		}
		pageList = null;
		tabBtnList = null;
		closeBtn = null;
		followBtn = null;
		fansBtn = null;
		likeBtn = null;
	}

	/// <summary>
	/// Closing goes back to the panel this one was opened from, with that panel's own argument.
	/// </summary>
	protected override void OnCloseBtnClick(GameObject go = null)
	{
		ViewParamVo back = viewVo;
		base.OnCloseBtnClick(go);
		if (back != null && back.HasBackView())
		{
			Singleton<UIManager>.Instance.ShowUI(back.viewName, back.backView);
		}
	}
	//--------------------private--------------------
	private void ShowUser(string uid)
	{
		currUid = uid;
		int index = jumpToWhich == 1 ? 1 : 0;
		jumpToWhich = 0;
		ShowTab(index);
	}

	/// <summary>
	/// The page gets the uid before it is activated, since activation loads what it shows; a page
	/// already shown is deactivated first, so it loads again without doubled listeners.
	/// </summary>
	private void ShowTab(int index)
	{
		if (tabIndex >= 0)
		{
			pageList[tabIndex].SetActive(false);
		}
		tabIndex = index;
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			tabBtnList[i].isEnabled = i != index;
		}
		UIBaseItem page = pageList[index];
		page.SetData(currUid);
		page.SetActive(true);
	}
	//--------------------Handler--------------------
	private void OnTabBtnClick(GameObject go)
	{
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			if (tabBtnList[i].gameObject == go && i != tabIndex)
			{
				ShowTab(i);
			}
		}
	}

	private void OnOpenEvent(object sender, EventArgs args)
	{
		if (sender != null)
		{
			ShowUser(sender.ToString());
		}
	}

	/// <summary>
	/// The relation lists are the local player's own, so only one's own counts open them.
	/// </summary>
	private void OnFollowBtnClick(GameObject go)
	{
		if (currUid == LocalDataMgr.UID)
		{
			OpenRelation(0);
		}
	}

	private void OnFansBtnClick(GameObject go)
	{
		if (currUid == LocalDataMgr.UID)
		{
			OpenRelation(1);
		}
	}

	private void OnLikeBtnClick(GameObject go)
	{
		ShowTab(likeTab);
	}

	private void OpenRelation(int tab)
	{
		RelationPanel.jumpToWhich = tab;
		Singleton<UIManager>.Instance.CloseUI(m_strUIName);
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RelationPanel);
	}
}

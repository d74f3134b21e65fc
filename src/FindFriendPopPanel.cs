/*
 * A find-friend popup that hosts a FindFriendPage. While shown, it wires the close button, the
 * background block, and the find and share buttons. When a UserInfoPopPanel event arrives, it
 * closes itself and opens PersonalCenterPanel with a back link to this popup. The share button is
 * hidden in Init.
 */
using System;
using UnityEngine;

// 查找好友面板
public class FindFriendPopPanel : Mediator
{
	GameObject closeBtn;
	GameObject blockBtn;
	GameObject findBtn;
	GameObject shareBtn;
	FindFriendPage findFriendPage;

	public FindFriendPopPanel ()
	{
	}

	public override void Init ()
	{
		showMode = UIShowMode.destroy;

		closeBtn = GetChild ("frame/closeBtn");
		blockBtn = GetChild ("Block");
		findBtn = GetChild ("frame/findBtn");
		shareBtn = GetChild ("frame/shareBtn");
		findFriendPage = new FindFriendPage (GetChild ("frame/findFriendPage"));

		shareBtn.SetActive (false);
	}

	protected override void OnDispose ()
	{
		// The hosted page is disposed before the base panel.
		findFriendPage.Dispose ();
		base.OnDispose ();

		closeBtn = null;
		blockBtn = null;
		findBtn = null;
	}
	
	protected override void OnShow ()
	{
		base.OnShow ();

		UIEventListener.Get (closeBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (blockBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (findBtn).onClick = OnFindBtnClick;
		UIEventListener.Get (shareBtn).onClick = OnShareBtnClick;

		// The listener is added in OnShow and removed in OnHide, so only a visible popup reacts to
		// the event.
		Singleton<EventManager>.Instance.AddEventListener (GamePanelResName.UserInfoPopPanel, OnOpenEvent);
	}
	
	protected override void OnHide ()
	{
		base.OnHide ();
		
		UIEventListener.Get (closeBtn).onClick = null;
		UIEventListener.Get (blockBtn).onClick = null;
		UIEventListener.Get (findBtn).onClick = null;
		UIEventListener.Get (shareBtn).onClick = null;

		Singleton<EventManager>.Instance.RemoveEventListener (GamePanelResName.UserInfoPopPanel, OnOpenEvent);
	}

	void OnFindBtnClick (GameObject go)
	{

	}

	void OnShareBtnClick (GameObject go)
	{
		// The clicked button's instance id is passed along with the link.
		ImplUtil.ShareLink (LocalDataMgr.MyURL, go.GetInstanceID ());
	}

	void OnOpenEvent(object data, EventArgs args)
	{
		// The new view carries this panel's name, the event data and index 0. backView points at
		// this popup's own view params, and the popup closes before the personal center is shown.
		ViewParamVo viewVo = new ViewParamVo(m_strUIName, data, 0);
		viewVo.backView = this.viewVo;
		this.OnCloseBtnClick (null);
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, viewVo);
	}
}

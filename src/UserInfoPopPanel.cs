using UnityEngine;
using LitJson;

/// <summary>
/// class   UserInfoPopPanel
/// brief	玩家名片：关注/取消关注，进入主页；m_data 为玩家 uid
/// </summary>
public class UserInfoPopPanel : Mediator
{
	private GameObject	blockBtn;
	private GameObject	closeBtn;			//关闭按钮
	private UserInfoBox	userInfoBox;
	private UIButton	followBtn;			//关注
	private UILabel		followLb;
	private GameObject	homeBtn;			//主页
	private UserInfoVo	userVo;
	public UserInfoPopPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		showMode    = UIShowMode.destroy;
		blockBtn    = GetChild("Block");
		closeBtn    = GetChild("frame/closeBtn");
		userInfoBox = new UserInfoBox(GetChild("frame/userInfoBox"));
		followBtn   = GetChild("frame/followBtn").GetComponent<UIButton>();
		followLb    = GetChild("frame/followBtn/Label").GetComponent<UILabel>();
		homeBtn     = GetChild("frame/homeBtn");
	}

	protected override void OnShow()
	{
		base.OnShow();
		userVo = UserInfoVo.GetData(m_data.ToString());
		userVo.AddEvent(UserInfoVo.INFO_CHANGED, OnInfoChanged);
		// One cannot follow oneself.
		followBtn.gameObject.SetActive(userVo.uid != LocalDataMgr.UID);
		followBtn.isEnabled = true;
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(followBtn.gameObject, true).onClick = OnFollowBtnClick;
		UIEventListener.Get(homeBtn, true).onClick = OnHomeBtnClick;
		// Fresh info is shown at once; otherwise it is asked for and shown by OnInfoChanged.
		OnInfoChanged();
		if (!userVo.IsValid())
		{
			userVo.LoadData();
		}
	}

	protected override void OnHide()
	{
		base.OnHide();
		userVo.RemoveEvent(UserInfoVo.INFO_CHANGED, OnInfoChanged);
		UIEventListener.Get(blockBtn, true).onClick = null;
		UIEventListener.Get(closeBtn, true).onClick = null;
		UIEventListener.Get(followBtn.gameObject, true).onClick = null;
		UIEventListener.Get(homeBtn, true).onClick = null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		userInfoBox.Dispose();
		blockBtn    = null;
		closeBtn    = null;
		userInfoBox = null;
		followBtn   = null;
		followLb    = null;
		homeBtn     = null;
	}
	//--------------------private--------------------
	private void OnInfoChanged()
	{
		userInfoBox.SetData(userVo);
		// A relation of 2 or more means the local player follows this one.
		followLb.text = userVo.relation >= 2 ? "取消关注" : "关注";
	}
	//--------------------Handler--------------------
	private void OnFollowBtnClick(GameObject go)
	{
		// Disabled until the answer comes, so only one request is in flight.
		followBtn.isEnabled = false;
		if (userVo.relation < 2)
		{
			NetworkUpdater.Instance.HttpReqGetFollowAdd(new HttpCallBack(OnFollowResult), userVo.uid);
		}
		else
		{
			NetworkUpdater.Instance.HttpReqGetFollowDel(new HttpCallBack(OnFollowResult), userVo.uid);
		}
	}

	private void OnFollowResult(JsonData json)
	{
		followBtn.isEnabled = true;
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			// The relation is set without an event; UpdateRelation moves both follow counts and
			// then fires one event on each player.
			userVo.eventable = false;
			userVo.relation = int.Parse(json["relation"].ToString());
			UserInfoVo.UpdateRelation(userVo);
		}
	}

	/// <summary>
	/// A shown panel that lists players (relations, friend search, a profile) opens the home page
	/// itself when it hears the event, so it can come back; with none of them shown the profile
	/// opens directly.
	/// </summary>
	private void OnHomeBtnClick(GameObject go)
	{
		string uid = userVo.uid;
		OnCloseBtnClick(go);
		UIManager ui = Singleton<UIManager>.Instance;
		if (ui.HasShow(GamePanelResName.RelationPanel) || ui.HasShow(GamePanelResName.FindFriendPopPanel)
			|| ui.HasShow(GamePanelResName.PersonalCenterPanel))
		{
			Singleton<EventManager>.Instance.FireEvent(GamePanelResName.UserInfoPopPanel, uid, null);
		}
		else
		{
			ui.ShowUI(GamePanelResName.PersonalCenterPanel, uid);
		}
	}
}

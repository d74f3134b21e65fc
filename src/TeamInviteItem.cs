/*
 * Binds one slot of a team invite panel to its prefab: child widgets are looked up by path once in
 * the constructor, then the slot shows either a waiting placeholder or a player's name, rank,
 * stars and sex. SetData either renders a record at once or asks for it over HTTP, and
 * OnHttpResult renders the reply through the same UpdateVo path. The local hero and teammates get
 * different styling, and the kick button appears only for a leader viewing someone else. Emoji and
 * voice indicators share one head mask, and each end callback hides the mask only when the other
 * indicator is also gone.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using msg;
using System;

public class TeamInviteItem
{
	public GameObject root;
	public UISprite icon;
	public UISprite sex;
	public UISprite itemBg;
	public UISprite levelIcon;
	public UISprite quickBtn;
	public UITexture iconTexture;
	public HeadIconBox headIconBox;

	public UILabel nameLabel;
	public UILabel nickName;
	public UILabel levelName;
	public UILabel waitLabel;

	public UILabel starsNumLabel;
	public GameObject starsGrid;
	public GameObject starsGo;

	/// <summary>
	/// Filled in the constructor with exactly seven sprites in order, so index i is the child named
	/// "star" plus i.
	/// </summary>
	public List<UISprite> starList = new List<UISprite>();

	private GameObject headMask;
	private GameObject voice;
	private GameObject face;
	private UISprite faceSp;
	private UISpriteAnimation faceSpAni;

	public GameObject infoRoot;
	public Int64 playerId;
	private TeamInviteModePanel teamPanel;
	private GameCtrlBase voiceProto = new GameCtrlBase();
	/// <summary>
	/// Zero means no pending timer; PlayFace and PlayVoice test this to cancel the previous timer
	/// before scheduling a new one.
	/// </summary>
	private uint playFaceTimeId;
	private uint playVoiceTimeId;

	/// <summary>
	/// The light color styles the hero's own slot and the dark color styles teammates' slots.
	/// </summary>
	Color lightColor = new Color(0.8901961f, 0.9607843f, 0.9019608f);
	Color darkColor = new Color(0.2627451f, 0.60784316f, 0.61960787f);

	public TeamInviteItem(GameObject go, TeamInviteModePanel teamPanel)
	{
		this.teamPanel = teamPanel;

		root = go;
		infoRoot = root.transform.Find("root").gameObject;
		icon = root.transform.Find("root/icon").GetComponent<UISprite>();
		iconTexture = root.transform.Find("root/iconTexture").GetComponent<UITexture>();
		headIconBox = new HeadIconBox(icon, iconTexture);
		headIconBox.canClick = false;

		starsGrid = root.transform.Find("root/startGrid").gameObject;
		starsNumLabel = root.transform.Find("root/star/num").GetComponent<UILabel>();
		starsGo = root.transform.Find("root/star").gameObject;

		sex = root.transform.Find("root/sex").GetComponent<UISprite>();
		itemBg = root.GetComponent<UISprite>();
		levelIcon = root.transform.Find("root/level").GetComponent<UISprite>();
		quickBtn = root.transform.Find("root/kickOut").GetComponent<UISprite>();
		// The kick request uses whatever playerId the slot holds at the moment of the click.
		UIEventListener.Get(quickBtn.gameObject, true).onClick = OnKick;

		nameLabel = root.transform.Find("root/name").GetComponent<UILabel>();
		nickName = root.transform.Find("root/nickName").GetComponent<UILabel>();
		levelName = root.transform.Find("root/levelName").GetComponent<UILabel>();
		waitLabel = root.transform.Find("wait").GetComponent<UILabel>();

		// This count of seven matches OpenStar's default and the greater-than-seven threshold in
		// UpdateVo.
		for (int i = 0; i < 7; i++)
		{
			string starName = "star" + i;
			starList.Add(root.transform.Find("root/startGrid/" + starName).GetComponent<UISprite>());
		}

		headMask = root.transform.Find("root/headmask").gameObject;
		voice = root.transform.Find("root/headmask/voice").gameObject;
		face = root.transform.Find("root/headmask/face").gameObject;
		faceSp = face.GetComponent<UISprite>();
		faceSpAni = face.GetComponent<UISpriteAnimation>();
	}

	/// <summary>
	/// Waiting also swaps the background to t_kuang5; the other branch leaves the background alone,
	/// and ChangeMyItem sets it later.
	/// </summary>
	private void OnWait(bool isWait = true)
	{
		if (isWait)
		{
			infoRoot.SetActive(false);
			waitLabel.gameObject.SetActive(true);
			itemBg.spriteName = "t_kuang5";
		}
		else
		{
			infoRoot.SetActive(true);
			waitLabel.gameObject.SetActive(false);
		}
	}

	public void OnDefault()
	{
		OnWait(true);
		this.playerId = 0;
	}

	public void SetData(UserInfoVo vo, string nickName = "")
	{
		// The uid must parse as Int64, otherwise Parse throws. It is set before any HTTP request,
		// so the id is already known while the reply is pending.
		this.playerId = vo != null ? Int64.Parse(vo.uid) : 0;
		this.nickName.text = nickName;
		if (vo != null)
		{
			// A valid record renders at once; otherwise the slot is filled later by OnHttpResult.
			if (vo.IsValid())
				UpdateVo(vo);
			else
				NetworkUpdater.Instance.HttpReqUserInfoByUID(new HttpCallBack(OnHttpResult), vo.uid);
		}
		else
			OnWait(true);
	}

	private void OnHttpResult(JsonData json)
	{
		// Only a result of 1 renders; any other value leaves the slot as it was.
		int res = int.Parse(json["result"].ToString());
		if (res == 1)
		{
			UserInfoVo vo = UserInfoVo.GetData(json["fid"].ToString());
			vo.ParseJson(json);
			UpdateVo(vo);
		}
	}

	private void UpdateVo(UserInfoVo vo)
	{
		this.playerId = Int64.Parse(vo.uid);

		headIconBox.SetHeadId(vo.uid.ToString(), vo.headIcon, vo.headImage, vo.headVer);

		nameLabel.text = vo.userName;
		LevelConfig config;
		uint starInLevel; uint level;
		MathUtil.GetLevel((uint)vo.star, out level, out starInLevel, out config);
		levelName.text = config.Name;
		levelIcon.spriteName = config.Icon;

		// For example, a level with 10 stars shows starInLevel as a number, whereas a level with 5
		// stars uses the sprite row.
		if (config.Stars > 7)
		{
			starsGrid.SetActive(false);
			starsGo.SetActive(true);
			starsNumLabel.text = starInLevel.ToString();
		}
		else
		{
			starsGrid.SetActive(true);
			starsGo.SetActive(false);
			// OpenStar indexes starList directly, so config.Stars and starInLevel must not exceed
			// seven here; starInLevel beyond config.Stars would light sprites left hidden.
			this.OpenStar((int)starInLevel, (int)config.Stars);
		}

		// Sex 1 selects g-nan; any other value, including 0, selects g-nv.
		sex.spriteName = vo.sex != 1 ? "g-nv" : "g-nan";
		waitLabel.gameObject.SetActive(false);

		if (LocalDataMgr.IsHero(Int64.Parse(vo.uid)))  //如果是主角  那么使用特殊色
		{
			ChangeMyItem(true);
		}
		else
		{
			ChangeMyItem(false);
		}
	}

	// 改变item的样式：主角 样式(isMy). 队友 样式.
	public void ChangeMyItem(bool isMy)
	{
		// Both branches show infoRoot, which undoes the waiting state.
		infoRoot.SetActive(true);
		if (isMy)
		{
			nameLabel.color = lightColor;
			nickName.color = lightColor;
			levelName.color = lightColor;
			starsNumLabel.color = lightColor;
			itemBg.spriteName = "t_kuang3";
			quickBtn.gameObject.SetActive(false);
		}
		else
		{
			nameLabel.color = darkColor;
			nickName.color = darkColor;
			levelName.color = darkColor;
			itemBg.spriteName = "t_kuang2";
			starsNumLabel.color = darkColor;
			//是否要添加踢队员按钮
			if (Singleton<TeamModeDataMgr>.Instance.GetTeamLeader().PlayerId == LocalDataMgr.PlayerId)
			{
				quickBtn.gameObject.SetActive(true);
			}
			else
			{
				quickBtn.gameObject.SetActive(false);
			}
		}
	}

	private void CloseAllStar()
	{
		foreach (UISprite star in starList)
		{
			star.spriteName = "z-xing1";
			star.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// For example, count 3 with totalstar 5 shows star0 to star4, with star0 to star2 set to
	/// z-xing2 and the remaining two left at z-xing1.
	/// </summary>
	private void OpenStar(int count, int totalstar = 7)
	{
		CloseAllStar();
		for (int i = 0; i < totalstar; i++)
		{
			starList[i].gameObject.SetActive(true);
		}
		for (int j = 0; j < count; j++)
		{
			starList[j].spriteName = "z-xing2";
		}
	}

	/*踢出队员的回调*/
	void OnKick(GameObject go)
	{
		Debug.LogError("inviteBtnOnKick" + playerId);
		msg.KickGroupRoomPlayerReqs kickReq = new msg.KickGroupRoomPlayerReqs();
		kickReq.PlayerId = playerId;
		voiceProto.SendProtocol(kickReq);
	}

	public void PlayFace(int index)
	{
		headMask.SetActive(true);
		// The index is zero-based: index 2 gives the first frame "emoji_3-obj-1" and the animation
		// prefix "emoji_3-obj-".
		faceSp.spriteName = string.Format("emoji_{0}-obj-1", index + 1);
		faceSpAni.namePrefix = string.Format("emoji_{0}-obj-", index + 1);
		face.SetActive(true);
		// Cancelling first means a repeated emoji restarts the countdown, rather than an older
		// timer hiding the new face early.
		if (playFaceTimeId > 0)
		{
			TimerHeap.DelTimer(playFaceTimeId);
			playFaceTimeId = 0;
		}
		playFaceTimeId = TimerHeap.AddTimer(3000u, 15000, PlayerFaceEnd);
	}

	private void PlayerFaceEnd()
	{
		face.SetActive(false);
		// The mask stays up while a voice indicator is still showing.
		if (!voice.activeInHierarchy)
			headMask.SetActive(false);
	}

	public void PlayVoice()
	{
		voice.SetActive(true);
		headMask.SetActive(true);
		// As with faces, a new voice message replaces any pending end timer.
		if (playVoiceTimeId > 0)
		{
			TimerHeap.DelTimer(playVoiceTimeId);
			playVoiceTimeId = 0;
		}
		playVoiceTimeId = TimerHeap.AddTimer(5000u, 15000, PlayVoiceMsgEnd);
	}

	private void PlayVoiceMsgEnd()
	{
		voice.SetActive(false);
		// The mask stays up while an emoji is still showing.
		if (!face.activeInHierarchy)
			headMask.SetActive(false);
	}
}

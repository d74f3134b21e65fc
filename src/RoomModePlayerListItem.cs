/*
 * Shows one player slot in a room's player list: a head icon, a nickname, a sex icon, a level, and
 * speaking and emoji indicators. SetData takes a player id. A positive id loads the cached user
 * info, or requests it over HTTP and fills the slot when the reply arrives; any other value shows
 * the empty "none" state. The "more" button opens a menu whose only action reports this slot's id
 * through the "RoomModePlayerLeaveMessage" event. PlayVoice and PlayFace show overlays on the head
 * mask, and timers hide them again.
 */
using System;
using UnityEngine;
using galrera.mvc;
using msg;

public class RoomModePlayerListItem : UIBaseItem
{
	private HeadIconBox headIconBox;
	private UILabel nameLb;
	private UISprite sexIcon;
	private LevelInfoBox levelInfoBox;
	private EasyToggle toggle;
	/// <summary>
	/// Holds the shown player id as a string, or empty for an empty slot; it is compared with
	/// LocalDataMgr.UID and with the uid of late HTTP replies.
	/// </summary>
	private string currUid;

	private GameObject headMask;
	private GameObject voice;
	private GameObject face;
	private UISprite faceSp;
	private UISpriteAnimation faceSpAni;

	/** 更多按钮 */
	private GameObject moreBn;
	/** 菜单条框 */
	private GameObject menuBox;
	/** 踢出按钮 */
	private GameObject deleteBn;
    private UILabel deleteLb;

	/** 当前玩家id */
	private long curPlayerId;

	/// <summary>
	/// A value of 0 means no hide timer is pending.
	/// </summary>
	private uint playVoiceTimeId;
	private uint playFaceTimeId;

	public RoomModePlayerListItem()
	{
	}

	public RoomModePlayerListItem(GameObject obj) : base(obj)
	{
	}

    protected override void OnConfig()
    {
        base.OnConfig();

        GameObject player = GetChild("player");
        GameObject none = GetChild("none");

        UISprite headIcon = GetChild(player, "headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild(player, "headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        headIconBox.canClick = false;

        headMask = GetChild(player, "headmask");
        voice = GetChild(headMask, "voice");
        face = GetChild(headMask, "face");
        faceSp = face.GetComponent<UISprite>();
        faceSpAni = face.GetComponent<UISpriteAnimation>();

        sexIcon = GetChild(player, "sexIcon").GetComponent<UISprite>();
        nameLb = GetChild(player, "nameLb").GetComponent<UILabel>();
        levelInfoBox = new LevelInfoBox(GetChild(player, "levelIcon"), "tableBox/starLb", "tableBox/itemList");
		levelInfoBox.levelLb = GetChild(player, "levelIcon/tableBox/0Label").GetComponent<UILabel>();
		levelInfoBox.showStars = false;

        // Index 0 shows the "none" object and index 1 shows the "player" object.
        toggle = new EasyToggle(new GameObject[] { none, player });
        moreBn = GetChild(player, "moreBtn");
        menuBox = GetChild(player, "menuBox");
        deleteBn = GetChild(menuBox, "deleteBtn");
        deleteLb = GetChild(deleteBn, "Label").GetComponent<UILabel>();

		UIEventListener.Get(moreBn, true).onClick = ClickMoreBn;
		UIEventListener.Get(deleteBn, true).onClick = ClickDeleteBn;
		UIEventListener.Get(deleteBn, true).onSelect = SelectDeleteBn;
    }

	private void ClickMoreBn(GameObject go)
	{
		// The room master can kick another player or leave from its own slot, while other players
		// can only leave from their own slot. Clicks on anyone else's slot return before the menu
		// is touched.
		if(RoomModeData.Instance.isMaster)
		{
            if (!currUid.Equals(LocalDataMgr.UID))
                deleteLb.text = "踢出";
            else
                deleteLb.text = "离开";
		}
		else
		{
            if (currUid.Equals(LocalDataMgr.UID))
                deleteLb.text = "离开";
			else
				return;
		}
		menuBox.SetActive(!menuBox.activeSelf);
		if(menuBox.activeSelf)
		{
			// Making deleteBn the selected object lets SelectDeleteBn close the menu once the
			// selection moves elsewhere.
			UICamera.selectedObject = deleteBn;
		}
	}

	private void ClickDeleteBn(GameObject go)
	{
		menuBox.SetActive(false);
		// Only the id is sent. The same event serves both the "踢出" and the "离开" label.
		Singleton<EventManager>.Instance.FireEvent("RoomModePlayerLeaveMessage", this, new LongResultEventArgs { Result = curPlayerId });
	}

	private void SelectDeleteBn(GameObject go, bool select)
	{
		if(!select)
		{
			menuBox.SetActive(false);
		}
	}

    protected override void OnDispose()
    {
        base.OnDispose();

		headIconBox.Dispose();
		levelInfoBox.Dispose();
		toggle.Dispose();
		
		headIconBox = null;
		nameLb = null;
		sexIcon = null;
		levelInfoBox = null;
		toggle = null;
		UIEventListener.Get(moreBn, true).onClick = null;
		UIEventListener.Get(deleteBn, true).onClick = null;
		UIEventListener.Get(deleteBn, true).onSelect = null;
	}

	public override void SetData(object data)
	{
		base.SetData(data);
		// Clearing the uid first means a pending HTTP reply for an earlier player no longer
		// matches in OnHttpResult.
		currUid = string.Empty;

		// Non-long data skips SetActive(true) and only switches to the empty state.
		if(data is long)
		{
			SetActive(true);
			long playerId = (long)data;
			curPlayerId = playerId;
			bool show = playerId > 0;
			levelInfoBox.gameObject.SetActive(show);
            sexIcon.gameObject.SetActive(show);
			nameLb.gameObject.SetActive(show);

            if (playerId > 0)
            {
                // For example, id 1024 becomes the uid "1024".
                currUid = data.ToString();
                UserInfoVo playerInfo = UserInfoVo.GetData(currUid);

                if(playerInfo.IsValid())
                {
                    UpdateData(playerInfo);
                }
                else
                {
                    // The slot stays as it was until OnHttpResult receives the reply.
                    NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, playerInfo.uid);
                }
            }
            else
                toggle.selectedIndex = 0;
		}
		else
			toggle.selectedIndex = 0;
	}

	private void OnHttpResult(LitJson.JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if(result == 1)
		{
			UserInfoVo vo = UserInfoVo.GetData(json["fid"].ToString());
			vo.ParseJson(json);

			// The reply is still cached, but the slot is drawn only if it still shows the same
			// player.
			if(vo.uid == currUid)
			{
				UpdateData(vo);
			}
		}
	}

	protected void UpdateData(UserInfoVo vo)
	{
		// Switching to the player view here is what reveals the filled slot.
		toggle.selectedIndex = 1;
        //头像ICON
		headIconBox.SetHeadId(vo.uid, vo.headIcon, vo.headImage, vo.headVer);
		
		//等级一星
		levelInfoBox.SetTotalStar(vo.star);
		
		//性别
		sexIcon.spriteName = vo.sex == 1 ? "g-nan" : "g-nv";
		
		//昵称
        vo.nickName = RoomModeData.Instance.GetPlayerName(curPlayerId);
		nameLb.text = vo.nickName;
	}

	public void PlayVoice()
	{
		voice.SetActive(true);
		headMask.SetActive(true);
		// Any running hide timer is cancelled first, so repeated calls restart the countdown
		// rather than stacking timers.
		if(playVoiceTimeId > 0)
		{
			TimerHeap.DelTimer(playVoiceTimeId);
			playVoiceTimeId = 0;
		}
		playVoiceTimeId = TimerHeap.AddTimer(5000, 15000, PlayVoiceMsgEnd);
	}

	private void PlayVoiceMsgEnd()
	{
		voice.SetActive(false);
		// The shared head mask stays visible while the emoji is still showing.
		if(!face.activeInHierarchy)
		{
			headMask.SetActive(false);
		}
	}

	public void PlayFace(int index)
	{
		headMask.SetActive(true);
		// The index is zero-based. Index 2 gives the first frame "emoji_3-obj-1" and the animation
		// prefix "emoji_3-obj-".
		faceSp.spriteName = string.Format("emoji_{0}-obj-1", index + 1);
		faceSpAni.namePrefix = string.Format("emoji_{0}-obj-", index + 1);
		face.SetActive(true);
		if(playFaceTimeId > 0)
		{
			TimerHeap.DelTimer(playFaceTimeId);
			playFaceTimeId = 0;
		}
		playFaceTimeId = TimerHeap.AddTimer(3000, 15000, PlayerFaceEnd);
	}

	private void PlayerFaceEnd()
	{
		face.SetActive(false);
		// The mask stays visible while the voice indicator is still showing.
		if(!voice.activeInHierarchy)
		{
			headMask.SetActive(false);
		}
	}
}

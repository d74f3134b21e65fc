/*
 * Shows one friend row in the team invite list and handles inviting that friend. The constructor
 * finds every child widget and wires the invite button. SetData stores the friend record, and
 * UpdateVo fills head, name, level and stars, then picks a status tag from the online status and
 * the panel's team check. Pressing invite marks the row as invited; unless the friend is already
 * in the team, it sends an invitation request and starts a six-second timer that brings the invite
 * button back. Every tag method first clears the others through SetAllTagFalse, so tags replace
 * one another.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamMyFriendItem{

	public long playerId;
    public  UISprite icon;
    public  UITexture iconTexture;
    public  HeadIconBox iconBox;
    public  UISprite sex;
    public  UISprite levelIcon;
    public  UISprite bg;
    public  UILabel name;
    public  UILabel levelName;
    public  GameObject recommendFriend;
    public  GameObject inviteBtn;
    public  GameObject already;
    public  GameObject gaming;
    public GameObject offLine;
    public GameObject root;
    public GameObject alreadyInvite;
    public GameObject starGrid;
    public GameObject starNumGo;
    public UILabel starNumLabel;
    private TeamInviteModePanel teamPanel;
    public List<UISprite> starList = new List<UISprite>();
    /// <summary>
    /// Id of the pending invite timeout; 0 until the first invite is sent and again after Destroy.
    /// </summary>
    uint timerId;

    MyFriendJsonInfo mVo;

    private GameCtrlBase voiceProto = new GameCtrlBase();
    

    public TeamMyFriendItem(GameObject go, TeamInviteModePanel teamPanel,int uid=0)
    {
        this.teamPanel = teamPanel;

        root = go;

        icon = root.transform.Find("icon").GetComponent<UISprite>();
        iconTexture = root.transform.Find("iconTexture").GetComponent<UITexture>();
        iconBox = new HeadIconBox(icon, iconTexture);
		iconBox.canClick = false;
        sex = root.transform.Find("sex").GetComponent<UISprite>();
        levelIcon = root.transform.Find("level").GetComponent<UISprite>();
        bg = root.GetComponent<UISprite>();
        name = root.transform.Find("nickName").GetComponent<UILabel>();
        levelName = root.transform.Find("levelName").GetComponent<UILabel>();
        recommendFriend = root.transform.Find("RecFriend").gameObject;
        inviteBtn = root.transform.Find("inviteBtn").gameObject;
        UIEventListener.Get(inviteBtn.gameObject,true).onClick =OnInviteBtnClick;
        already = root.transform.Find("alreadyInTeam").gameObject;
        gaming = root.transform.Find("gaming").gameObject;
        offLine = root.transform.Find("offLine").gameObject;
        alreadyInvite = root.transform.Find("alreadyInvite").gameObject;
        starGrid = root.transform.Find("startGrid").gameObject;
        starNumGo = root.transform.Find("star").gameObject;
        starNumLabel = root.transform.Find("star/num").GetComponent<UILabel>();
        // Exactly seven star sprites, startGrid/star0 to star6, so OpenStar can show at most
        // seven.
        for (int i = 0; i < 7; i++)
        {
            string name = "star" + i;
            starList.Add(root.transform.Find("startGrid/" + name).GetComponent<UISprite>());
        }
    }

    void OnInviteBtnClick(GameObject go)
    {
        OnInvitePress();
    }
    

	public void OnInvitePress(){
        // Presses are ignored while any other tag hides the invite button.
        if (!inviteBtn.activeSelf)
        {
            return;
        }
        // The row shows as invited before the team check, then switches to the in-team tag if the
        // check passes.
        OnAlreadyInvite();
        bool isInTeam= teamPanel.CheckInTeam(playerId);
       

        if (isInTeam)
        {
            AlreadyTeam();
        }
        else
        {
		    // A repeated invite restarts the six-second wait instead of stacking timers.
		    if(timerId!=0)
            {
                TimerHeap.DelTimer(timerId);
            }
		    timerId= TimerHeap.AddTimer(6000,6000,OnInviteTimeOut);
                    
		    voiceProto.SendProtocol(new msg.InvitationGroupRoomReq() { PlayerId = playerId });    
        }
				
	}

    void OnInviteTimeOut()
    {
        // The timer repeats, so deleting it makes the timeout fire once; offLine compares equal to
        // null once the root is destroyed, because Unity's == treats destroyed objects that way.
        TimerHeap.DelTimer(timerId);
        if(offLine == null)
        {
            return;
        }
		
    	OnInviteBtnShow();
    }
	
	public void SetData(MyFriendJsonInfo vo){
        mVo = vo;
        playerId = vo.fid;
        UpdateVo(vo);
	}

    public void RefreshData()
    {
        if(mVo == null)
        {
            Debug.LogError("vo data null teammyfriendItem");
            return;
        }
        UpdateVo(mVo);
    }

    void UpdateVo(MyFriendJsonInfo vo)
    {
        iconBox.SetHeadId(vo.fid.ToString(),vo.head, vo.head_image, vo.head_image_version);
        name.text = vo.username;
        uint starInLevel, level;
        LevelConfig lvConfig;
        // Splits the total star count into a level, the stars within that level and the level's
        // config.
        MathUtil.GetLevel((uint)vo.star, out level, out starInLevel, out lvConfig);
        levelIcon.spriteName = lvConfig.Icon;
        levelName.text = lvConfig.Name;
        sex.spriteName = vo.sex == 1 ? "g-nan" : "g-nv";
        // Levels with more than seven stars show a number instead of the grid, which has only
        // seven sprites.
        if(lvConfig.Stars > 7)
        {
            starGrid.SetActive(false);
            starNumGo.SetActive(true);
            starNumLabel.text = starInLevel.ToString();
        }
        else
        {
            starGrid.SetActive(true); 
            starNumGo.SetActive(false);
            OpenStar((int)starInLevel, (int)lvConfig.Stars);
            }
        // Status 0 calls OffLine, 10 calls OnGaming, and 1 shows the invite button unless the
        // friend is in the team; other values leave the tags as they were.
        if (vo.status == 0)
        {
            OffLine();
        }
        else if (vo.status == 1)
        {
            bool isInTeam = teamPanel.CheckInTeam(playerId);
            if (!isInTeam)
            {
                OnInviteBtnShow();
            }
        }
        else if (vo.status == 10)
        {
            OnGaming();
        }
    }


    void CloseAllStar()
    {
        foreach (UISprite item in starList)
        {
            item.spriteName = "z-xing1";
            item.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 点亮星星
    /// </summary>
    public void OpenStar(int count,int totalStar=7)
    { 
        CloseAllStar();
        for (int i = 0; i < totalStar; i++)
        {
            starList[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < count; i++)
        {
            starList[i].spriteName = "z-xing2";
           
        }
    }

    public void Destroy()
    {
        // The pending timeout is stopped before the row is destroyed, so it cannot fire on a
        // removed row.
        TimerHeap.DelTimer(timerId);
        timerId = 0;
        GameObject.Destroy(root);
    }

    public void OnAlreadyInvite()
    {
        SetAllTagFalse();
        alreadyInvite.SetActive(true);
    }

    public void OffLine()
    {
        SetAllTagFalse();
        bg.spriteName = "t_kuang4";
        offLine.SetActive(true);
    }

    public void AlreadyTeam()
    {
        TimerHeap.DelTimer(timerId);
        SetAllTagFalse();
        already.SetActive(true);
    }

    public void OnGaming()
    {
        SetAllTagFalse();
        gaming.SetActive(true);
    }

    public void OnInviteBtnShow()
    {
        SetAllTagFalse();
        if(inviteBtn == null)
        {
            return;
        }
        inviteBtn.SetActive(true);
    }

    void SetAllTagFalse()
    {
        // The background reverts to the normal frame, which OffLine then overrides; the null check
        // skips the tag resets once the row has been destroyed.
        bg.spriteName = "t_kuang2";
        if(offLine == null)
        {
            return;
        }
        offLine.SetActive(false);
        gaming.SetActive(false);
        already.SetActive(false);
        recommendFriend.SetActive(false);
        inviteBtn.SetActive(false);

        alreadyInvite.SetActive(false);
    }
 

 
	
}

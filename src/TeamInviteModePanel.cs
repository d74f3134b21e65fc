/*
 * Runs the lobby screen for a group room with three seats. It fills the seats from
 * TeamModeDataMgr's player list, loads the player's friends over HTTP one page at a time, and
 * sends and receives voice and emoji chat through socket messages. Init binds the widgets. OnShow
 * registers socket listeners, requests the first friend page and starts a repeating online check.
 * OnHide removes those listeners and resets the paging and online data. Friend rows in
 * myFriendItemList and friend entries in myFriendInfosList are appended in the same order, and the
 * online refresh relies on that index match to rewrite rows in place.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class TeamInviteModePanel : Mediator
{
    /// <summary>
    /// Parsed from LocalDataMgr.UID in Init and compared with PlayerId in chat-lock messages, to
    /// tell the player's own recording from another member's.
    /// </summary>
    long selfPlayerID;

    GameObject inviteAllBtn;
    GameObject closeBtn;
    GameObject startBtn;

    GameObject waitLeadStartGo;

    GameObject inviteClickLabel;

    //voice
    #region voice UI
    GameObject voiceBn;
    /// <summary>
    /// Sends every protocol request on this panel and holds the socket message listeners added in
    /// OnShow and removed in OnHide.
    /// </summary>
    GameCtrlBase voiceProto = new GameCtrlBase();
    #endregion


    #region face UI
    GameObject faceBn;
    UIButton faceUIBn;
    GameObject facechoose;
    GameObject selectbord;
    GameObject[] faces;

    #endregion

    GameObject noFriendOL;
    UILabel titleLabel;
    GameObject myFriendItemPrefab;
    UIGrid friendGrid;
    UIScrollView friendScrollView;
    List<TeamInviteItem> inviteItemList = new List<TeamInviteItem>();
    List<TeamMyFriendItem> myFriendItemList = new List<TeamMyFriendItem>();

    #region 请求好友数据
    /// <summary>
    /// Set false when a friend page is requested, and set true again only when a full page comes
    /// back.
    /// </summary>
    bool canRequestnextPage = true;
    int currentFriendPage = 1;    
    /// <summary>
    /// Replaced by the response's "page_num" in ReadJson, so page-size checks use the server's most
    /// recent value rather than this default.
    /// </summary>
    int friendInfoPerPage = 20;

    #endregion


    #region 邀请好友分享
    TeamDismissPanel dismissPanel;
    TeamExitPanel exitTeamPanel;
    TeamSharePanel sharePanel;
    #endregion

    #region 自己的在线信息

    /// <summary>
    /// Created on first show and kept afterwards. It carries the reconnect listener that OnShow
    /// adds and OnHide removes, so show and hide calls must stay paired.
    /// </summary>
    GameCtrlBase mvc;
    uint checkOnlineTimerId;

    #endregion
    public TeamInviteModePanel()
    {

    }

    public override void Init()
    {
        // Parsed before base.Init. long.Parse throws if UID is not numeric, and the rest of Init
        // would not run.
        selfPlayerID = long.Parse(LocalDataMgr.UID);

        base.Init();
        closeBtn = GetChild("closeBtn");
        UIEventListener.Get(closeBtn).onClick = OnClose;


        startBtn = GetChild("beginBtn");
        UIEventListener.Get(startBtn).onClick = OnStart;

        waitLeadStartGo = GetChild("waitLeaderStart");

        inviteAllBtn = GetChild("Right/all");
        UIEventListener.Get(inviteAllBtn).onClick = OnInviteAll;



        //voice
        voiceBn = GetChild("voice");
        UIEventListener.Get(voiceBn).onClick = OnVoice;

        voiceIconCol = voiceBn.GetComponent<BoxCollider>();

        voiceFlag = GetChild(voiceBn, "icon").GetComponent<UISprite>();

        voiceCountDown = GetChild(voiceBn, "Voice");
        voiceTime = GetChild(voiceCountDown, "voicetime").GetComponent<UILabel>();

        myFriendItemPrefab = GetChild("myFriendItem");

        friendGrid = GetChild("Right/Scroll View/Grid").GetComponent<UIGrid>();


        UIEventListener.Get(closeBtn).onClick = OnClose;
        InItFace();
        titleLabel = GetChild("title").GetComponent<UILabel>();
        noFriendOL = GetChild("Right/noFriend");

        inviteClickLabel = GetChild("Right/inviteMyFriend").gameObject;
        friendScrollView = GetChild("Right/Scroll View").GetComponent<UIScrollView>();
        friendScrollView.onDragFinished += OnScrollEnd;
        UIEventListener.Get(inviteClickLabel).onClick = OnInviteFriendLabelClick;

        // Seat widgets teamItem0 to teamItem2 are added in order, and their list index is the seat
        // index that InitTeamInviteItemData fills and that the chat and face lookups return.
        for (int i = 0; i < 3; i++)
        {
            string itemname = "teamItem" + i;
            GameObject teamItemGo = GetChild("left/teamGrid/" + itemname);
            TeamInviteItem teamItem = new TeamInviteItem(teamItemGo, this);
            inviteItemList.Add(teamItem);
            teamItem.OnDefault();
        }

        dismissPanel = new TeamDismissPanel(GetChild("dismissPanel"));
        exitTeamPanel = new TeamExitPanel(GetChild("ExitPanel"));
        sharePanel = new TeamSharePanel(GetChild("SharePanel"));

    }

    /// <summary>
    /// Collects the children of facechoose/Grid in sibling order. The array index is the face
    /// number sent in chat, so reordering those children changes the number each face sends.
    /// </summary>
    void InItFace()
    {
        faceBn = GetChild("face");
        UIEventListener.Get(faceBn).onClick = OnFaceChooseOpen;
        faceUIBn = faceBn.GetComponent<UIButton>();
        facechoose = GetChild("facechoose");

        selectbord = GetChild(facechoose, "selectbord");

        int index = 0;
        Transform grid = GetChild(facechoose, "Grid").transform;

        int childCount = grid.childCount;
        faces = new GameObject[childCount];

        for (index = 0; index < childCount; index++)
        {
            Transform child = grid.GetChild(index);
            faces[index] = child.gameObject;
        }

        for (index = 0; index < faces.Length; index++)
        {
            UIEventListener.Get(faces[index]).onPress = this.PressFace;
        }
    }

    /// <summary>
    /// Invokes the invite action only on friend rows that have been loaded so far.
    /// </summary>
    void OnInviteAll(GameObject go)
    {
        foreach (TeamMyFriendItem item in myFriendItemList)
        {
            item.OnInvitePress();
        }
    }

    void OnInviteFriendLabelClick(GameObject go)
    {
        sharePanel.show();
    }

    void OnFaceChooseOpen(GameObject go)
    {
        facechoose.SetActive(true);
        // The border stays hidden until PressFace moves it onto a pressed face.
        selectbord.SetActive(false);
    }

    /// <summary>
    /// Destroys the rows but leaves myFriendInfosList untouched. A full reset must clear that list
    /// as well, as OnHide does.
    /// </summary>
    void DestroyAllFriendItem()
    {
        foreach (TeamMyFriendItem item in myFriendItemList)
        {
            item.Destroy();
        }
        myFriendItemList.Clear();
    }

    void OnClose(GameObject go)
    {
        // The leader is offered the dismiss dialog and any other member the exit dialog.
        if (Singleton<TeamModeDataMgr>.Instance.GetTeamLeader().PlayerId == LocalDataMgr.PlayerId)
        {
            dismissPanel.Show();
        }
        else
        {
            exitTeamPanel.Show();
        }
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        //这里标记，是因为被邀请的界面，退出队伍会重新拉出该界面（同样退出队伍信息会重新接收一次），
        //还再执行后面的创建，然后又执行一次onhide，清空了数据，导致创建报错
        Singleton<TeamModeDataMgr>.Instance.isAcceptPanelShow = false;

        // Runs before base.ShowUI, so every open panel is closed before this one is shown.
        Singleton<UIManager>.Instance.CloseAllUI();

        base.ShowUI(uiName, arg);
    }

    protected override void OnShow()
    {
        // The nickname goes to the server before any listener below is added.
        voiceProto.SendProtocol(new msg.ChangeNicknameReq { Name = LocalDataMgr.PlayerName });

        //邀请界面状态置为组队状态
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamInviteAcceptPanel);
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Group);

        // Rows are cleared before the request because OnHttpFriendListCallBack only appends rows.
        DestroyAllFriendItem();
        HttpLoadFriendData(currentFriendPage);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamRoomModePanel);

        if (mvc == null)
        {
            mvc = new GameCtrlBase();
        }


        mvc.AddListener(GameEvent.ON_SOCKET_CONNECTED, OnConnectedHandler);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(msg.ChangeGroupRoomRes)), OnTeamInfoChange);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(msg.KickGroupRoomPlayerReqs)), OnKickedTeam);


        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(msg.GroupRoomChatLockReqs)), OnVoiceRecordResult);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(msg.GroupRoomChatInfoReqs)), OnChatInfoMsgResult);
        // The login socket's Protocol.Disconnect and Protocol.Exception share one handler. OnHide
        // removes them again.
        voiceProto.AddMsgListener(ProtocolConfig.MergeKey(Protocol.Disconnect, SocketInfo.Login), OnDisconnectEventHandler);
        voiceProto.AddMsgListener(ProtocolConfig.MergeKey(Protocol.Exception, SocketInfo.Login), OnDisconnectEventHandler);

        InitTeamInviteItemData();

        // Deleted again in OnHide and OnDispose. CheckOnlineFriend runs the online-status page
        // chain.
        checkOnlineTimerId = TimerHeap.AddTimer(10000, 10000, CheckOnlineFriend);
    }

    /// <summary>
    /// Handles the server's echo of a chat-lock request sent by OnVoice. If the lock is the
    /// player's own, it pauses audio, stops current playback, starts recording on mobile and starts
    /// a countdown that RecordFinish ends. If the lock belongs to another member, the voice button
    /// is disabled until UnlockRecord runs. Payloads that are not a ByteBuffer are ignored.
    /// </summary>
    void OnVoiceRecordResult(object e)
    {
        UnityEngine.Debug.Log("OnVoiceRecordResult()");

        if (e is ByteBuffer)
        {
            ByteBuffer bytes = e as ByteBuffer;

            MemoryStream ms = new MemoryStream(bytes.ReadProtobufBytes());
            msg.GroupRoomChatLockReqs getMsg = ProtoBuf.Serializer.Deserialize<msg.GroupRoomChatLockReqs>(ms);

            if (selfPlayerID == getMsg.PlayerId)
            {
                AudioListener.pause = true;

                if (curVoice != null)
                {
                    VoiceCtrl.Instance.StopPlay();
                }

                if (CommonValue.IsMobile)
                {
                    VoiceCtrl.Instance.BeginRecord("tempvoice");
                }


                // Any earlier record timer is removed first, so a repeated lock message cannot
                // leave two timers advancing recordCount.
                if (recordTimeId > 0)
                {
                    TimerHeap.DelTimer(recordTimeId);
                    recordTimeId = 0;
                }

                // recordCount restarts at 0 to match the label's starting value of "5" below.
                recordCount = 0;
                recordTimeId = TimerHeap.AddTimer(1000, 1000, RecordFinish);

                voiceIconCol.enabled = false;

                voiceCountDown.SetActive(true);
                voiceTime.text = "5";

                voiceFlag.spriteName = "z-x-anniu-2-2";
            }
            else
            {
                UnityEngine.Debug.Log("OnVoiceRecordResult()别人开始录音");

                voiceFlag.spriteName = "z-x-anniu-2-2";

                voiceIconCol.enabled = false;



                if (lockTimeId > 0)
                {
                    TimerHeap.DelTimer(lockTimeId);
                    lockTimeId = 0;
                }

                // UnlockRecord deletes this timer on its first run, so it acts once.
                lockTimeId = TimerHeap.AddTimer(5000, 15000, UnlockRecord);
            }
        }
    }

    void OnDisconnectEventHandler(object data)
    {
    }


    void OnScrollEnd()
    {

        if (friendScrollView.panel.clipOffset.y < (-1 * ((friendScrollView.bounds.size.y) - 210f)))
        {
        }
    }

    /// <summary>
    /// After a socket reconnect, the panel rejoins only if a room id above zero and a non-null
    /// token are stored. The nickname is sent before the join request, the same order OnShow uses.
    /// </summary>
    void OnConnectedHandler(object data)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("网络重连，重新加入队伍!", PopType.Common);

        if (Singleton<TeamModeDataMgr>.Instance.GroupRoomId > 0 && Singleton<TeamModeDataMgr>.Instance.GroupRoomToken != null)
        {
            Debug.LogError("重连重新加入队伍");
            voiceProto.SendProtocol(new msg.ChangeNicknameReq { Name = LocalDataMgr.PlayerName });
            voiceProto.SendProtocol(new msg.GoGroupRoomReq { GroupRoomId = Singleton<TeamModeDataMgr>.Instance.GroupRoomId, Token = Singleton<TeamModeDataMgr>.Instance.GroupRoomToken });
        }
    }

    /// <summary>
    /// Returns true when any seat's playerId equals playerid.
    /// </summary>
    public bool CheckInTeam(long playerid)
    {
        foreach (TeamInviteItem item in inviteItemList)
        {
            if (item.playerId == playerid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ends another member's voice lock and makes the voice button usable again.
    /// </summary>
    void UnlockRecord()
    {
        if (lockTimeId > 0)
        {
            TimerHeap.DelTimer(lockTimeId);
            lockTimeId = 0;
        }

        voiceIconCol.enabled = true;

        voiceFlag.spriteName = "z-x-anniu-2-1";
    }

    /// <summary>
    /// Counts timer ticks of the recording countdown. Ticks 1 to 4 show 4, 3, 2, 1. On tick 5 it
    /// deletes the timer, restores the button, hides the countdown, stops recording with
    /// SendVoiceUrl as the callback and unpauses audio. The label is then set to 0 while hidden.
    /// </summary>
    void RecordFinish()
    {
        recordCount++;

        if (recordCount == 5)
        {
            if (recordTimeId > 0)
            {
                TimerHeap.DelTimer(recordTimeId);
                recordTimeId = 0;
            }

            voiceIconCol.enabled = true;
            voiceFlag.spriteName = "z-x-anniu-2-1";

            voiceCountDown.SetActive(false);

            VoiceCtrl.Instance.StopRecordUrl(SendVoiceUrl);



            AudioListener.pause = false;
        }

        int time = 5 - recordCount;
        voiceTime.text = time.ToString();
    }

    void SendVoiceUrl(string url)
    {
        // Broadcasts the uploaded recording's url as TYPE_VOICE chat. PlayerId comes from the same
        // UID value as selfPlayerID.
        voiceProto.SendProtocol(new msg.GroupRoomChatInfoReqs { PlayerId = long.Parse(LocalDataMgr.UID), Type = msg.ChatType.TYPE_VOICE, Info = url });
    }
    /// <summary>
    /// Reverses OnShow. It marks the player online, clears team data, closes the sub-dialogs,
    /// destroys rows, resets paging and online-check state, deletes the online timer, removes every
    /// listener OnShow added, and finally opens the login panel.
    /// </summary>
    protected override void OnHide()
    {
        //设置为在线状态
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
        Singleton<TeamModeDataMgr>.Instance.ClearData();

        base.OnHide();
        exitTeamPanel.Close();
        sharePanel.Close();
        dismissPanel.Close();
        DestroyAllFriendItem();

        #region 查看在线状态数据初始化
        onlineFriendPage = 1;
        currentFriendPage = 1;
        canRequestnextPage = true;
        onlineFriendInfoDic.Clear();
        myFriendInfosList.Clear();
        TimerHeap.DelTimer(checkOnlineTimerId);
        #endregion

        mvc.RemoveListener(GameEvent.ON_SOCKET_CONNECTED, OnConnectedHandler);

        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(msg.ChangeGroupRoomRes)), OnTeamInfoChange);
        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(msg.GroupRoomChatInfoReqs)), OnChatInfoMsgResult);
        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(msg.GroupRoomChatLockReqs)), OnVoiceRecordResult);
        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(msg.KickGroupRoomPlayerReqs)), OnKickedTeam);
        voiceProto.RemoveMsgListener(ProtocolConfig.MergeKey(Protocol.Disconnect, SocketInfo.Login), OnDisconnectEventHandler);
        voiceProto.RemoveMsgListener(ProtocolConfig.MergeKey(Protocol.Exception, SocketInfo.Login), OnDisconnectEventHandler);

        //组队界面关闭，则显示登陆界面
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);

    }

    /// <summary>
    /// Resets all three seats and then fills seat i from RoomPlayerList[i]. With more than three
    /// players no seat is filled and an error is logged. Only the leader gets the start button, and
    /// others see the waiting label. With two players the title ends in "(2/3)".
    /// </summary>
    void InitTeamInviteItemData()
    {
        InviteItemOnDefault();
        List<msg.GroupPlayerInfo> teamPlayer = Singleton<TeamModeDataMgr>.Instance.RoomPlayerList;
        if (teamPlayer.Count > 3)
        {
            Debug.LogError("teamRoomCount error");
        }
        else
        {
            for (int i = 0; i < teamPlayer.Count; i++)
            {
                inviteItemList[i].SetData(UserInfoVo.GetData(teamPlayer[i].PlayerId.ToString()), teamPlayer[i].Name);
            }
        }


        if (LocalDataMgr.PlayerId == Singleton<TeamModeDataMgr>.Instance.GetTeamLeader().PlayerId)
        {
            startBtn.SetActive(true);
            waitLeadStartGo.SetActive(false);
        }
        else
        {
            startBtn.SetActive(false);
            waitLeadStartGo.SetActive(true);
        }

        titleLabel.text = Singleton<TeamModeDataMgr>.Instance.GetTeamLeader().Name + "的队伍 (" + teamPlayer.Count + "/3)";

        UpdateMyFriendInTeamState();
    }

    void InviteItemOnDefault()
    {
        foreach (TeamInviteItem item in inviteItemList)
        {
            item.OnDefault();
        }
    }

    void OnTeamInfoChange(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer bytes = e as ByteBuffer;
            MemoryStream ms = new MemoryStream(bytes.ReadProtobufBytes());

            msg.ChangeGroupRoomRes changGroupRoomRes = ProtoBuf.Serializer.Deserialize<msg.ChangeGroupRoomRes>(ms);

            // The message's player list replaces the stored one outright, so seats are redrawn
            // from it alone.
            Singleton<TeamModeDataMgr>.Instance.RoomPlayerList = changGroupRoomRes.Player;


        }


        InitTeamInviteItemData();
    }

    void OnKickedTeam(object e)
    {
        //被踢，关闭当前队伍窗口，显示登陆窗，同时清除队伍数据
        OnCloseBtnClick(null);
    }

    protected override void OnDispose()
    {
        TimerHeap.DelTimer(checkOnlineTimerId);

        base.OnDispose();
        DestroyAllFriendItem();
    }
    /// <summary>
    /// 发送语音命令
    /// </summary>
    /// <param name="go"></param>
    void OnVoice(GameObject go)
    {
        // Only requests the lock. Recording starts once the server echoes GroupRoomChatLockReqs
        // with this player's id to OnVoiceRecordResult.
        voiceProto.SendProtocol(new msg.GroupRoomChatLockReqs { PlayerId = selfPlayerID });
    }

    void OnStart(GameObject go)
    {
        // Sends an empty start request. Only the leader sees the button that calls this.
        voiceProto.SendProtocol(new msg.GroupRoomGoGameReqs { });
    }

    /// <summary>
    /// Returns the face's position in faces, or -1 when go is not one of them.
    /// </summary>
    int GetFaceIndex(GameObject go)
    {
        for (int i = 0; i < faces.Length; i++)
        {
            if (go == faces[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// On press, the border is reparented onto the pressed face and centred there. On release, the
    /// picker closes and the face number goes out as TYPE_FACE chat wrapped in markers, so the
    /// third face sends "{.2.}". The face button then stays disabled until CanSendFace runs.
    /// </summary>
    void PressFace(GameObject go, bool press)
    {
        int faceIndex = GetFaceIndex(go);
        if (press)
        {
            selectbord.transform.parent = go.transform;
            selectbord.transform.localPosition = Vector3.zero;
            selectbord.SetActive(true);
        }
        else
        {
            selectbord.SetActive(false);
            facechoose.SetActive(false);

            voiceProto.SendProtocol(new msg.GroupRoomChatInfoReqs { PlayerId = selfPlayerID, Type = msg.ChatType.TYPE_FACE, Info = "{." + faceIndex + ".}" });


            faceUIBn.isEnabled = false;
            if (faceTimeId > 0)
            {
                TimerHeap.DelTimer(faceTimeId);
                faceTimeId = 0;
            }

            faceTimeId = TimerHeap.AddTimer(3000, 10000, CanSendFace);
        }
    }

    /// <summary>
    /// Ends the face cooldown. The timer is deleted on the first call, so the button is re-enabled
    /// once.
    /// </summary>
    void CanSendFace()
    {
        if (faceTimeId > 0)
        {
            TimerHeap.DelTimer(faceTimeId);
            faceTimeId = 0;
        }
        faceUIBn.isEnabled = true;
    }



    /// <summary>
    /// The flag stays false until OnHttpFriendListCallBack judges whether the page was full.
    /// </summary>
    public void HttpLoadFriendData(int page)
    {
        canRequestnextPage = false;
        NetworkUpdater.Instance.HttpReqTeamFriendList(new HttpCallBack(OnHttpFriendListCallBack), page);
    }


    #region 检查在线状态 好友状态获取
    /// <summary>
    /// Starts a chain of online-status page requests from onlineFriendPage. It refreshes seat marks
    /// at once, before any response arrives.
    /// </summary>
    void CheckOnlineFriend()
    {
        HttpLoadOnlineFriendData(onlineFriendPage);
        UpdateMyFriendInTeamState();
    }
    /// <summary>
    /// Gathers online entries by fid across the pages of one chain and is cleared when the chain
    /// ends. Dictionary.Add throws on a fid already present, so fids must be unique across those
    /// pages.
    /// </summary>
    Dictionary<long, MyFriendJsonInfo> onlineFriendInfoDic = new Dictionary<long, MyFriendJsonInfo>();
    int onlineFriendPage = 1;
    List<MyFriendJsonInfo> myFriendInfosList = new List<MyFriendJsonInfo>();
    void HttpLoadOnlineFriendData(int page)
    {
        NetworkUpdater.Instance.HttpReqTeamOnlineFriendList(new HttpCallBack(OnOnlineFriendListCallBack), page);
    }

    /// <summary>
    /// Keeps requesting pages while NeedGetNextPageOLFriend allows it. With page_num 20, a first
    /// page of 20 online entries requests page 2, and a page of 7 ends the chain. The chain then
    /// merges statuses, sorts, rewrites the rows and resets for the next check.
    /// </summary>
    void OnOnlineFriendListCallBack(JsonData data)
    {
        MyFriendJsonData jsonData = ReadJson(data);

        //添加获取到的信息到onlineFriendInfoDic
        foreach (var item in jsonData.list)
        {
            onlineFriendInfoDic.Add(item.fid, item);
        }

        //请求下一页数据
        if (NeedGetNextPageOLFriend(jsonData.list))
        {
            HttpLoadOnlineFriendData(++onlineFriendPage);
        }
        else
        {
            UpdateMyFriendOnlineState();
            SortFrinendInfoDataByOnlineState();

            UpdateFriendItemData(myFriendInfosList);

            onlineFriendInfoDic.Clear();
            onlineFriendPage = 1;
        }

    }


    /// <summary>
    /// Copies status only for friends found in the online data. Others keep their previous status.
    /// </summary>
    void UpdateMyFriendOnlineState()
    {

        foreach (MyFriendJsonInfo item in myFriendInfosList)
        {
            if (onlineFriendInfoDic.ContainsKey(item.fid))
            {
                item.status = onlineFriendInfoDic[item.fid].status;
            }
        }

    }

    /// <summary>
    /// Stable split that puts status 0 entries last and keeps order within each group. For example,
    /// statuses A0, B1, C0, D2 become B, D, A, C.
    /// </summary>
    void SortFrinendInfoDataByOnlineState()
    {
        List<MyFriendJsonInfo> newList = new List<MyFriendJsonInfo>();
        List<MyFriendJsonInfo> offList = new List<MyFriendJsonInfo>();

        foreach (MyFriendJsonInfo item in myFriendInfosList)
        {
            if (item.status == 0)
            {
                offList.Add(item);
            }
            else
            {
                newList.Add(item);
            }
        }

        newList.AddRange(offList);

        // The list is replaced rather than reordered in place. UpdateFriendItemData then rewrites
        // rows by index, so the rows show the new order without moving GameObjects.
        myFriendInfosList = newList;

    }

    void UpdateFriendItemData(List<MyFriendJsonInfo> infos)
    {
        // Rows and entries must correspond one to one. If the counts differ, nothing is updated.
        if (myFriendItemList.Count != infos.Count)
        {
            Debug.LogError("friend数据和item个数不一致");
            return;
        }

        for (int i = 0; i < infos.Count; i++)
        {
            myFriendItemList[i].SetData(infos[i]);
        }
    }

    //数据全部在线则要请求下一页
    bool NeedGetNextPageOLFriend(List<MyFriendJsonInfo> infos)
    {
        //数据量不够下一页
        if (infos.Count < friendInfoPerPage)
        {
            return false;
        }

        //存在一个好友离线则不再请求下一页
        foreach (MyFriendJsonInfo item in infos)
        {
            if (item.status == 0)
            {
                return false;
            }
        }

        return true;
    }
    #endregion

    #region 请求好友列表
    /// <summary>
    /// Appends one row and one info entry per friend in the same order. With page_num 20, a page of
    /// 20 entries allows another request and a page of 12 does not. The no-friend label shows only
    /// when no entries are held, and the grid is repositioned after rows are added.
    /// </summary>
    void OnHttpFriendListCallBack(JsonData data)
    {
        MyFriendJsonData jsonData = ReadJson(data);

        if (jsonData.list.Count < friendInfoPerPage)
        {
            canRequestnextPage = false;
        }
        else
        {
            canRequestnextPage = true;
        }


        for (int i = 0; i < jsonData.list.Count; i++)
        {
            GameObject go = InstanceMyFriendItem();

            TeamMyFriendItem item = new TeamMyFriendItem(go, this, 0);

            myFriendItemList.Add(item);

            item.SetData(jsonData.list[i]);

            myFriendInfosList.Add(jsonData.list[i]);
        }

        if (myFriendInfosList.Count > 0)
        {
            noFriendOL.SetActive(false);
        }
        else
        {
            noFriendOL.SetActive(true);
        }

        friendGrid.Reposition();
        UpdateMyFriendInTeamState();
    }

    /// <summary>
    /// Besides parsing, this sets friendInfoPerPage from "page_num", so both the friend-list and
    /// online-list handlers compare against the latest response. int.Parse throws if any field is
    /// not numeric.
    /// </summary>
    MyFriendJsonData ReadJson(JsonData data)
    {
        MyFriendJsonData jsonData = new MyFriendJsonData();
        jsonData.result = int.Parse(data["result"].ToString());
        jsonData.page = int.Parse(data["page"].ToString());
        friendInfoPerPage = int.Parse(data["page_num"].ToString());

        JsonData info = data["list"];

        for (int i = 0; i < info.Count; i++)
        {
            JsonData jsonInfo = info[i];
            MyFriendJsonInfo itemInfo = new MyFriendJsonInfo();
            itemInfo.fid = long.Parse(jsonInfo["fid"].ToString());
            itemInfo.relation = int.Parse(jsonInfo["relation"].ToString());
            itemInfo.username = jsonInfo["username"].ToString();
            itemInfo.sex = int.Parse(jsonInfo["sex"].ToString());
            itemInfo.head = int.Parse(jsonInfo["head"].ToString());
            itemInfo.head_image = int.Parse(jsonInfo["head_image"].ToString());
            itemInfo.head_image_version = int.Parse(jsonInfo["head_image_version"].ToString());
            itemInfo.star = int.Parse(jsonInfo["star"].ToString());
            itemInfo.status = int.Parse(jsonInfo["status"].ToString());
            itemInfo.status_time = int.Parse(jsonInfo["status_time"].ToString());
            itemInfo.time = int.Parse(jsonInfo["time"].ToString());
            jsonData.list.Add(itemInfo);
        }
        return jsonData;
    }


    void UpdateMyFriendInTeamState()
    {
        foreach (TeamMyFriendItem item in myFriendItemList)
        {
            bool isInTeam = false;
            foreach (TeamInviteItem teamItem in inviteItemList)
            {
                if (item.playerId == teamItem.playerId)
                {
                    isInTeam = true;
                }

                if (isInTeam)
                {
                    item.AlreadyTeam();
                }
                else
                {
                    item.RefreshData();
                }
            }
        }
    }


    /// <summary>
    /// SetParent keeps world position by default, so the scale is reset to one afterwards. The
    /// prefab template stays in place and a clone is returned active.
    /// </summary>
    GameObject InstanceMyFriendItem()
    {
        GameObject bet = UnityEngine.GameObject.Instantiate(myFriendItemPrefab) as GameObject;
        bet.transform.SetParent(friendGrid.transform);
        bet.transform.localScale = Vector3.one;
        bet.SetActive(true);

        return bet;
    }


    TeamMyFriendItem GetMyFriendItemByUid(int uid)
    {
        foreach (TeamMyFriendItem item in myFriendItemList)
        {
            if (item.playerId == uid)
            {
                return item;
            }
        }

        Debug.LogError("没有找到对应idfrienditem");

        return null;
    }

    #endregion


    #region 聊天
    /// <summary>
    /// Voice messages are queued and played one at a time. Face messages animate the sender's seat.
    /// A face text that yields no number, such as an empty string from FindFace, makes int.Parse
    /// throw, and the catch drops the message. Other chat types are ignored.
    /// </summary>
    void OnChatInfoMsgResult(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer bytes = e as ByteBuffer;

            MemoryStream ms = new MemoryStream(bytes.ReadProtobufBytes());
            msg.GroupRoomChatInfoReqs getMsg = ProtoBuf.Serializer.Deserialize<msg.GroupRoomChatInfoReqs>(ms);

            if (getMsg.Type == msg.ChatType.TYPE_VOICE)
            {
                UnityEngine.Debug.LogError("OnVoiceMsgResult()" + getMsg.PlayerId);

                PlayerVoiceUrl pv = new PlayerVoiceUrl
                {
                    id = getMsg.PlayerId,
                    url = getMsg.Info
                };


                voiceQueue.Enqueue(pv);

                PlayVoiceMsg();
            }
            else if (getMsg.Type == msg.ChatType.TYPE_FACE)
            {
                try
                {
                    int faceIndex = int.Parse(FindFace(getMsg.Info));

                    ShowFace(getMsg.PlayerId, faceIndex);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    #region play voice




    #region 录音

    /// <summary>
    /// A non-null curVoice means a clip is in progress. PlayVoiceMsg dequeues only while curVoice
    /// is null, and PlayVoiceMsgEnd clears it and moves on to the next clip.
    /// </summary>
    Queue<PlayerVoiceUrl> voiceQueue = new Queue<PlayerVoiceUrl>();
    PlayerVoiceUrl curVoice = null;

    /// <summary>
    /// If idle, it starts the next queued clip and animates the sender's seat if they are seated.
    /// If idle with an empty queue, it unpauses audio.
    /// </summary>
    void PlayVoiceMsg()
    {
        if (curVoice == null)
        {
            if (voiceQueue.Count > 0)
            {
                curVoice = voiceQueue.Dequeue();

                UserInfoVo userInfo = UserInfoVo.GetData(curVoice.id.ToString());
                int index = GetPlayerInviteItemIndex(curVoice.id);
                if (index >= 0)
                {

                    inviteItemList[index].PlayVoice();
                }

                PlayVoiceReal();
            }
            else
            {

                AudioListener.pause = false;

            }
        }

    }

    uint playVoiceTimeId;
    /// <summary>
    /// PlayVoiceMsgEnd is reached only through this timer, so each clip's turn ends on the timer.
    /// Playback itself passes no finish callback.
    /// </summary>
    void PlayVoiceQuiet()
    {
        if (playVoiceTimeId > 0)
        {
            TimerHeap.DelTimer(playVoiceTimeId);
            playVoiceTimeId = 0;
        }
        playVoiceTimeId = TimerHeap.AddTimer(5000, 15000, PlayVoiceMsgEnd);
    }

    void PlayVoiceMsgEnd()
    {
        AudioListener.pause = false;

        curVoice = null;
        PlayVoiceMsg();
    }

    uint playDelayTimeId;
    /// <summary>
    /// The end timer is set on every platform, so the queue advances even where nothing is played.
    /// On mobile, audio is paused, prior playback stopped, and the clip is started after a short
    /// delay by PlayVoiceDelay.
    /// </summary>
    void PlayVoiceReal()
    {
        PlayVoiceQuiet();

        if (CommonValue.IsMobile)
        {
            AudioListener.pause = true;

            VoiceCtrl.Instance.StopPlay();
            UnityEngine.Debug.Log("播放语音:" + curVoice.url);
            playDelayTimeId = TimerHeap.AddTimer(200, 15000, PlayVoiceDelay);
        }
    }

    /// <summary>
    /// Deletes its timer on the first run, so the url is played once.
    /// </summary>
    void PlayVoiceDelay()
    {
        if (playDelayTimeId > 0)
        {
            TimerHeap.DelTimer(playDelayTimeId);
            playDelayTimeId = 0;
        }
        VoiceCtrl.Instance.PlayUrlRecord(curVoice.url, null);
    }

    #endregion

    /// <summary>
    /// Disabled while the player records or another member holds the voice lock.
    /// </summary>
    BoxCollider voiceIconCol;
    UISprite voiceFlag;
    GameObject voiceCountDown;
    UILabel voiceTime;


    uint recordTimeId;
    /// <summary>
    /// Number of countdown ticks since recording began. RecordFinish stops at 5.
    /// </summary>
    int recordCount;

    /// <summary>
    /// The timer ids below use 0 for "no timer pending", which is why the code checks for values
    /// above 0.
    /// </summary>
    uint lockTimeId;

    uint faceTimeId;



    #endregion

    #region face

    /// <summary>
    /// Splits on the "{." and ".}" markers, drops empty pieces and returns the first piece. "{.2.}"
    /// gives "2". Text without markers comes back whole, and empty text gives an empty string.
    /// </summary>
    string FindFace(string text)
    {
        string f = string.Empty;

        string[] spstr = { "{.", ".}" };
        string[] strs = text.Split(spstr, Int32.MaxValue, StringSplitOptions.RemoveEmptyEntries);
        if (strs.Length > 0)
        {
            f = strs[0];
        }
        return f;
    }

    /// <summary>
    /// Only a seated sender shows a face. Senders not in a seat are ignored.
    /// </summary>
    void ShowFace(long id, int face)
    {
        int index = GetPlayerInviteItemIndex(id);
        if (index >= 0)
        {
            inviteItemList[index].PlayFace(face);
        }
    }

    /// <summary>
    /// Returns the seat index holding id, or -1 if no seat has that player.
    /// </summary>
    int GetPlayerInviteItemIndex(long id)
    {
        for (int i = 0; i < inviteItemList.Count; i++)
        {
            if (inviteItemList[i].playerId == id)
            {
                return i;
            }
        }

        return -1;
    }

    #endregion

    #endregion
}

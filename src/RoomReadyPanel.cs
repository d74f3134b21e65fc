/*
 * Runs the room waiting screen where players gather before a room match starts. It also holds two
 * small pieces used around that screen: a score row for the result list and a seconds countdown
 * panel. RoomReadyPanel wires its buttons and its network and event listeners in OnShow and
 * removes the same set in OnHide, so any listener added in one has to be removed in the other.
 * Player list changes arrive through the shared RoomModeData singleton; each one rebuilds the
 * ten-slot grid, starts or stops the idle quit timer and shows the start button to the room
 * master. Voice and face chat travel as ChatLockReqs and ChatInfoReqs messages through voiceProto,
 * with TimerHeap timers enforcing record length, cooldowns and one-at-a-time voice playback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using cn.sharesdk.unity3d;
using galrera.mvc;
using LitJson;
using Newtonsoft.Json;
using playroom;
using ProtoBuf;
using UnityEngine;

public class RoomReadyPanel : Mediator
{
    //面板需要的数据
    private const int todayRewardMax = 16;

    //玩家操作的按钮与面板
    private GameObject closeBtn;

    private GameObject beginBtn;

    //显示等待的对象
    private GameObject waitLbObj;
    private UILabel waitPointLb;

    //显示房间信息的面板
    private UILabel currentPlayerCount;
    private UILabel roomNo;
    private UILabel mapName;
    private UILabel setting;
    private UILabel score;
    private GameObject help;
    private GameObject tip;
    private UILabel tipLb;
    private GameObject tipMask;
    private GameObject tipClose;

    //邀请奖励显示
    private UILabel todayRewardLb;
    private UILabel totalRewardLb;
    private int todayReward;
    private int totalReward;

    //交互
    private GameObject voiceBn;
    private GameObject faceBn;

    private UIButton faceUIBn;
    private GameObject facechoose;
    private GameObject selectbord;
    /// <summary>
    /// Face buttons in the order of the Grid children; a button's index here is the face number
    /// sent in chat, so reordering the children changes which face other players see.
    /// </summary>
    private GameObject[] faces;

    private GameObject weixinFriend;
    private GameObject qqFriend;
    private UISprite qqIcon;
    private UISprite qqBar;
    private UILabel qqText;
    private GameObject gameFriend;

    //玩家列表
    private UIGridItemList<RoomModePlayerListItem> itemList;

    //语音队列
    private Queue<PlayerVoiceUrl> voiceQueue = new Queue<PlayerVoiceUrl>();

    //当前播放的语音
    private PlayerVoiceUrl curVoice = null;

    //语音和表情网络代理
    private GameCtrlBase voiceProto = new GameCtrlBase();

    //selfid
    private long selfPlayerID = 0;

    //masterid
    private long masterPlayerID = 0;

    //语音图标灰显
    private BoxCollider voiceIconCol;
    /// <summary>
    /// Sprite on the voice button, swapped between an idle look and a locked look while any player
    /// is recording.
    /// </summary>
    private UISprite voiceFlag;
    private GameObject voiceCountDown;
    private UILabel voiceTime;

    //延迟显示
    private UISprite pingIcon;
    private UILabel pingLb;

    //人数变化
    private int lastPlayerCount;

    //退出倒计时
    private uint quitCountDownTime = 1000 * 60 * 5;
    /// <summary>
    /// Handle of the idle quit timer; 0 means none is running, and StopCountDown checks this before
    /// deleting.
    /// </summary>
    private uint countDownTimerId = 0;

    //发送邀请链接
    private bool isSendInviteLink = false;

    //表情
    private uint faceTimeId = 0;

    //录音
    private uint recordTimeId = 0;
    /// <summary>
    /// Handle of the timer that ends the current voice clip's five second slot and moves on to the
    /// next queued clip.
    /// </summary>
    private uint playVoiceTimeId = 0;

    public RoomReadyPanel()
    {
    }

    /// <summary>
    /// Resolves each child widget once by its path in the panel hierarchy; OnShow and OnHide use
    /// these references, so Init must run before the panel is shown.
    /// </summary>
    public override void Init()
    {
        closeBtn = GetChild("Close");

        beginBtn = GetChild("Begin");

        waitLbObj = GetChild("wait");

        waitPointLb = GetChild("wait/wait").GetComponent<UILabel>();

        currentPlayerCount = GetChild("roomtitle/playerNum").GetComponent<UILabel>();

        GameObject leftbord = GetChild("leftbord");

        roomNo = GetChild(leftbord, "roomNo").GetComponent<UILabel>();

        mapName = GetChild(leftbord, "mapName").GetComponent<UILabel>();

        setting = GetChild(leftbord, "setting").GetComponent<UILabel>();

        score = GetChild(leftbord, "score").GetComponent<UILabel>();

        help = GetChild(leftbord, "help");

        tip = GetChild(leftbord, "tip");

        tipLb = GetChild(tip, "frame/Label").GetComponent<UILabel>();

        tipMask = GetChild(tip, "Block");

        tipClose = GetChild(tip, "frame/close");

        todayRewardLb = GetChild(leftbord, "todayReward").GetComponent<UILabel>();

        totalRewardLb = GetChild(leftbord, "totalReward").GetComponent<UILabel>();

        voiceBn = GetChild("voice");
        voiceIconCol = voiceBn.GetComponent<BoxCollider>();
        voiceFlag = GetChild(voiceBn, "icon").GetComponent<UISprite>();
        voiceCountDown = GetChild(voiceBn, "Voice");
        voiceTime = GetChild(voiceCountDown, "voicetime").GetComponent<UILabel>();

        faceBn = GetChild("face");
        faceUIBn = faceBn.GetComponent<UIButton>();

        facechoose = GetChild("facechoose");

        selectbord = GetChild(facechoose, "selectbord");

        // The face buttons are collected in child order so GetFaceIndex can map a pressed object
        // back to its face number.
        Transform faceTrans = GetChild(facechoose, "Grid").transform;

        int count = faceTrans.childCount;

        faces = new GameObject[count];

        for (int i = 0; i < count; i++)
        {
            faces[i] = faceTrans.GetChild(i).gameObject;
        }

        GameObject rightbord = GetChild("rightbord");

        weixinFriend = GetChild(rightbord, "weixin");

        qqFriend = GetChild(rightbord, "qq");
        qqIcon = qqFriend.GetComponent<UISprite>();
        qqBar = GetChild(qqFriend,"qqbar").GetComponent<UISprite>();
        qqText = GetChild(qqFriend, "qqtext").GetComponent<UILabel>();

        gameFriend = GetChild(rightbord, "game");

        // The middle grid is driven by a list of player ids, which UpdateList fills.
        itemList = new UIGridItemList<RoomModePlayerListItem>(GetChild("middlebord/Grid"));

        pingIcon = GetChild("pingBG/pingIcon").GetComponent<UISprite>();
        pingLb = GetChild("pingBG/pingLb").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        closeBtn = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Handlers are assigned rather than added, so showing the panel again does not stack them;
        // OnHide sets each one back to null.
        UIEventListener.Get(closeBtn,true).onClick = ClickClose;
        UIEventListener.Get(beginBtn,true).onClick = ClickBegin;
        UIEventListener.Get(voiceBn, true).onClick = ClickVoice;
        UIEventListener.Get(faceBn, true).onClick = ClickFace;
        UIEventListener.Get(facechoose,true).onClick = ClickFaceChoose;

        for (int i = 0; i < faces.Length; i++)
        {
            UIEventListener.Get(faces[i], true).onPress = PressFace;
        }

        UIEventListener.Get(weixinFriend, true).onClick = ClickWeixinFriend;
        UIEventListener.Get(qqFriend, true).onClick = ClickQqFriend;
        UIEventListener.Get(gameFriend, true).onClick = ClickGameFriend;
        UIEventListener.Get(help, true).onClick = PressTip;

        UIEventListener.Get(tipMask, true).onClick = ClickCloseTip;
        UIEventListener.Get(tipClose, true).onClick = ClickCloseTip;

        // Chat lock, chat info, kick and heartbeat messages all route back to this panel while it
        // is shown.
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(ChatLockReqs)), OnVoiceRecordResult);

        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(ChatInfoReqs)), OnChatInfoMsgResult);

        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(KickPlayerReqs)), OnBeKickMsgResult);

        EventManager.Instance.AddEventListener("RoomModePlayerListUpdateMessage", UpdateList);

        EventManager.Instance.AddEventListener("RoomModePlayerLeaveMessage", PlayerLeave);

        EventManager.Instance.AddEventListener("ShareResultMessage", OnShareRsult);

        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomHeartbeatReqs)), OnPingEvent);

        InitRoomInfo();

        // A player alone in the room starts the idle timer at once, so they are sent out after the
        // idle period even before any list update arrives.
        if (RoomModeData.Instance.playerList.Count == 1)
        {
            BeginCountDown();
        }

        //关闭所有打开的面板
        UIManager.Instance.CloseUI(GamePanelResName.SignPanel);
        UIManager.Instance.CloseUI(GamePanelResName.LoadingPanel);

        // Builds the help text from config group 2, turning each stored backslash-n pair into a
        // real line break and ending every entry with a newline.
        StringBuilder builder = new StringBuilder();
        List<RoomTipDesConfig> tips = RoomTipDesConfig.Get(2);
        for (int i = 0; i < tips.Count; i++)
        {
            string temp = tips[i].Des.Replace("\\n", "\n");
            builder.Append(temp);
            builder.Append("\n");
        }
        tipLb.text = builder.ToString();

        RoomModeData.Instance.SetInRoomReady(true);

        RoomModeData.Instance.isReConnect = false;

        // On iOS the QQ slot is restyled as a copy-link button, matching the iOS branch in
        // ClickQqFriend.
        if (CommonValue.IsIOS)
        {
            qqBar.spriteName = "t_fuzhilianjie2";

            qqIcon.spriteName = "t_fuzhilianjie1";

            qqText.text = "复制链接";

        }
        else
        {
            qqBar.spriteName = "f-qq-dikuang-";

            qqIcon.spriteName = "f-qq";

            qqText.text = "QQ好友";

        }

        // Reward counts arrive asynchronously in OnGetRoomAwardResult.
        NetworkUpdater.Instance.HttpGetRoomAwardStatus(OnGetRoomAwardResult);
    }

    private void OnGetRoomAwardResult(JsonData json)
    {
        // Only a result of 1 updates the counts; any other value leaves the labels as they were.
        int result = int.Parse(json["result"].ToString());

        if (result == 1)
        {
            RoomModeData.Instance.time_sweet_num = int.Parse(json["time_sweet_num"].ToString());
            RoomModeData.Instance.homeowner_sweet_num = int.Parse(json["homeowner_sweet_num"].ToString());
            int sweet_sum = int.Parse(json["sweet_sum"].ToString());

            // Today's reward is the sum of the two sweet counts, which are also stored in
            // RoomModeData; 5 time sweets plus 3 homeowner sweets shows as "8/16".
            todayReward = RoomModeData.Instance.time_sweet_num + RoomModeData.Instance.homeowner_sweet_num;

            totalReward = sweet_sum;

            UpdateReward();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(beginBtn, true).onClick = null;
        UIEventListener.Get(voiceBn, true).onClick = null;
        UIEventListener.Get(faceBn, true).onClick = null;
        UIEventListener.Get(facechoose, true).onClick = null;
        for (int i = 0; i < faces.Length; i++)
        {
            UIEventListener.Get(faces[i], true).onPress = null;
        }

        UIEventListener.Get(weixinFriend, true).onClick = null;
        UIEventListener.Get(qqFriend, true).onClick = null;
        UIEventListener.Get(gameFriend, true).onClick = null;
        UIEventListener.Get(help, true).onClick = null;
        UIEventListener.Get(tip, true).onSelect = null;
        UIEventListener.Get(tipMask, true).onClick = null;
        UIEventListener.Get(tipClose, true).onClick = null;

        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(ChatLockReqs)), OnVoiceRecordResult);

        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(ChatInfoReqs)), OnChatInfoMsgResult);

        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(KickPlayerReqs)), OnBeKickMsgResult);

        EventManager.Instance.RemoveEventListener("RoomModePlayerListUpdateMessage", UpdateList);

        EventManager.Instance.RemoveEventListener("RoomModePlayerLeaveMessage", PlayerLeave);

        EventManager.Instance.RemoveEventListener("ShareResultMessage", OnShareRsult);

        voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomHeartbeatReqs)), OnPingEvent);

        // Resumes global audio in case the panel is hidden during recording or playback, both of
        // which pause it.
        AudioListener.pause = false;

        RoomModeData.Instance.SetInRoomReady(false);

        // Without this, the idle timer would still fire Leave after the panel is gone.
        StopCountDown();
    }

    private void UpdateReward()
    {
        todayRewardLb.text = todayReward + "/" + todayRewardMax;
        totalRewardLb.text = totalReward.ToString();
    }

    private void OnPingEvent(object data)
    {
        UpdatePing();
    }

    /// <summary>
    /// Picks the colour and icon from NetworkMgr's ping: under 100 is green, 100 to 199 is yellow,
    /// 200 and above is red.
    /// </summary>
    private void UpdatePing()
    {
        int ping = NetworkMgr.Instance.Ping;

        int pingColor = 0x00FF00;

        string icon = "z-xinhao-lv";

        if (ping >= 200)
        {
            pingColor = 0xFF0000;
            icon = "z-xinhao-hong";
        }
        else if (ping >= 100)
        {
            pingColor = 0xFFFF00;
            icon = "z-xinhao-huang";
        }

        pingIcon.spriteName = icon;

        // The colour is written as six hex digits in NGUI colour markup, so a ping of 150 renders
        // as "[FFFF00]150ms[-]".
        pingLb.text = string.Format("[{1:X6}]{0}ms[-]", ping, pingColor);

    }

    private void ClickClose(GameObject go)
    {
        Leave();
    }

    /// <summary>
    /// Shared exit path for the close button, the idle timeout, being kicked and leaving the room.
    /// It closes this panel, shows the login panel and sends the end-game event with the
    /// online-mode flag.
    /// </summary>
    private void Leave()
    {
        //正常退出
        OnCloseBtnClick(null);
        UIManager.Instance.ShowUI(GamePanelResName.LoginPanel);

        voiceProto.SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
    }

    /// <summary>
    /// TimeId and RoundId are 1-based indexes into the option arrays below; a value outside 1..2 or
    /// 1..3 throws IndexOutOfRangeException.
    /// </summary>
    private void InitRoomInfo()
    {
        selfPlayerID = long.Parse(LocalDataMgr.UID);

        faceUIBn.isEnabled = true;

        roomNo.text = RoomModeData.Instance.PlayRoomId.ToString();

        mapName.text = RoomMapNameConfig.Get(RoomModeData.Instance.MapId).Name;

        int[] roundOptions = new int[] { 1, 3, 5 };
        int[] timeOptions = new int[] { 5, 10 };

        setting.text = string.Format("{0}分钟x{1}局", timeOptions[RoomModeData.Instance.TimeId - 1],roundOptions[RoomModeData.Instance.RoundId - 1]);

        // Score is 2000 times TimeId (the index itself) times the round count; TimeId 2 with
        // RoundId 3 shows "10分钟x5局" and 20000.
        int scorenum = 2000 * RoomModeData.Instance.TimeId * roundOptions[RoomModeData.Instance.RoundId - 1];

        score.text = scorenum.ToString();

        // The start button stays hidden until UpdateList knows whether this player is master.
        beginBtn.SetActive(false);

        // Reset to zero so the first list update counts as an increase and plays the join sound.
        lastPlayerCount = 0;
    }

    private void UpdateList(object sender, EventArgs e)
    {
        currentPlayerCount.text = RoomModeData.Instance.playerList.Count.ToString();

        //刷新整个面板
        List<long> idList = new List<long>();

        for (int i = 0; i < RoomModeData.Instance.playerList.Count; i++)
        {
            idList.Add(RoomModeData.Instance.playerList[i].PlayerId);
        }

        // Pads the id list to ten entries with 0 so every grid slot receives data; with 3 players,
        // slots 3 to 9 get 0.
        while (idList.Count < 10)
        {
            idList.Add(0);
        }

        Debug.Log("room player count:" + RoomModeData.Instance.playerList.Count);

        itemList.SetDataList(idList);

        //房主显示开始，不显示等待
        beginBtn.SetActive(RoomModeData.Instance.isMaster);

        waitLbObj.SetActive(!RoomModeData.Instance.isMaster);

        // The join sound plays only when the count grew since the previous update.
        if ((lastPlayerCount < RoomModeData.Instance.playerList.Count))
        {
            SoundManager.instance.PlayEffectSound(SoundType.PreReday);
        }

        lastPlayerCount = RoomModeData.Instance.playerList.Count;

        // Only a lone player runs the idle quit timer; the arrival of any second player stops it.
        if (lastPlayerCount == 1)
        {
            BeginCountDown();
        }
        else
        {
            StopCountDown();
        }
    }

    /// <summary>
    /// Stops any running countdown first so at most one idle timer exists; quitCountDownTime is
    /// 300000, five minutes in milliseconds.
    /// </summary>
    private void BeginCountDown()
    {
        StopCountDown();
        countDownTimerId = TimerHeap.AddTimer(quitCountDownTime, 100000, TimeUp);
    }

    private void TimeUp()
    {
        StopCountDown();
        Leave();
    }

    private void StopCountDown()
    {
        if (countDownTimerId != 0)
        {
            TimerHeap.DelTimer(countDownTimerId);
            countDownTimerId = 0;
        }
    }

    /// <summary>
    /// For the master, another player's leave event becomes a KickPlayerReqs for that id. For any
    /// player, a leave event carrying their own id exits the room. Events without a
    /// LongResultEventArgs payload are ignored.
    /// </summary>
    private void PlayerLeave(object sender, EventArgs e)
    {
        //有玩家离开了
        if (e is LongResultEventArgs)
        {
            long playerId = (e as LongResultEventArgs).Result;

            if (RoomModeData.Instance.isMaster)
            {
                //自己退出，直接离开
                if (playerId == selfPlayerID)
                {
                    Leave();
                }
                else
                {
                    KickPlayerReqs req = new KickPlayerReqs();

                    req.PlayerId = playerId;

                    voiceProto.SendProtocol<KickPlayerReqs>(req);
                }
            }
            else
            {
                //不是房主被踢出来
                if (playerId == selfPlayerID)
                {
                    Leave();
                }
                else
                {
                    Debug.LogError("chu wenti le");
                }
            }
        }
    }

    //返回
    private void ClickBack(GameObject go)
    {
        Leave();

    }

    //开始游戏
    private void ClickBegin(GameObject go)
    {
        // The button is hidden at once to block a second request, and restored only when the
        // two-player minimum is not met.
        beginBtn.SetActive(false);

        if (RoomModeData.Instance.playerList.Count >= 2)
        {
            voiceProto.SendProtocol<BeginPlayRoomReq>(new BeginPlayRoomReq());
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("开始游戏至少需要2人", PopType.Common);
            beginBtn.SetActive(true);
        }
        
    }

    /// <summary>
    /// Decodes the protobuf payload, shows the kicked notice and leaves the room.
    /// </summary>
    private void OnBeKickMsgResult(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer data = (ByteBuffer)e;

            byte[] buff = data.ReadProtobufBytes();

            KickPlayerReqs chatLock = ProtoBuf.Serializer.Deserialize<KickPlayerReqs>(new MemoryStream(buff));

            Singleton<PopMessageItemMgr>.Instance.ShowMsg("你被房主踢出房间！",PopType.Common);

            Leave();            

        }
    }

    /// <summary>
    /// Asks for the voice lock; recording starts only when a ChatLockReqs with this player's id
    /// arrives in OnVoiceRecordResult.
    /// </summary>
    private void ClickVoice(GameObject go)
    {
        //录音

        ChatLockReqs chatLock = new ChatLockReqs();

        chatLock.PlayerId = selfPlayerID;

        voiceProto.SendProtocol<ChatLockReqs>(chatLock);
    }

    private void ClickFace(GameObject go)
    {
        selectbord.SetActive(false);

        facechoose.SetActive(true);
    }

    /// <summary>
    /// Marks the share as started here so OnShareRsult reports it when the share result event
    /// fires.
    /// </summary>
    private void ClickWeixinFriend(GameObject go)
    {
        ImplUtil.ShareInviteLink(PlatformType.WeChat, LocalDataMgr.UserName, RoomModeData.Instance.PlayRoomId);

        isSendInviteLink = true;
    }

    private void ClickQqFriend(GameObject go)
    {
        // On iOS the invite link is shortened over HTTP and the first short URL returned is copied
        // to the clipboard, with a toast only if the copy succeeds. Other platforms share through
        // QQ.
        if (CommonValue.IsIOS)
        {
            string text = "http://www.party-room.example/room_invite.php?username=" + LocalDataMgr.UserName + "&room=" +
                RoomModeData.Instance.PlayRoomId + "&platform=" + CommonValue.ChannelName;

            NetworkUpdater.Instance.HttpReqShortUrl((shorturl) =>
            {
                List<ShortUrlDataVO> shorturlList = JsonConvert.DeserializeObject<List<ShortUrlDataVO>>(shorturl);

                // An empty list leaves the clipboard untouched.
                if (shorturlList.Count > 0)
                {

                    string text2 = shorturlList[0].url_short;

                    if (ImplUtil.SetClipboardText(text2))
                    {
                        Singleton<PopMessageItemMgr>.Instance.ShowMsg("复制成功！", PopType.Common);
                    }
                }
            }, text);
        }
        else
        {
            isSendInviteLink = true;
            ImplUtil.ShareInviteLink(PlatformType.QQ, LocalDataMgr.UserName, RoomModeData.Instance.PlayRoomId);
        }
        

    }

    private void ClickGameFriend(GameObject go)
    {

    }

    /// <summary>
    /// Acts only on shares started from this panel. The flag is cleared first so each share is
    /// reported at most once, and a successful share is then reported through
    /// HttpReqRoomInviteLink.
    /// </summary>
    private void OnShareRsult(object sender, EventArgs e)
    {
        if (isSendInviteLink)
        {
            isSendInviteLink = false;

            if (e is BoolResultEventArgs)
            {
                bool isSucceess = (e as BoolResultEventArgs).Result;

                if (isSucceess)
                {
                    NetworkUpdater.Instance.HttpReqRoomInviteLink(null);
                }
                
            }
        }
    }

    private void PressTip(GameObject go)
    {
        tip.SetActive(true);
    }

    private void ClickCloseTip(GameObject go)
    {
        tip.SetActive(false);
    }

    /// <summary>
    /// Hides the tip when it loses selection.
    /// </summary>
    private void SelectTip(GameObject go,bool select)
    {
        if (!select)
        {
            tip.SetActive(false);
        }
    }

    /// <summary>
    /// A press moves the highlight frame under the touched face. A release closes the picker and
    /// sends the face as "{.idx.}", so face 3 becomes "{.3.}", which FindFace reduces to "3". It
    /// then locks the face button for a 3000 ms cooldown.
    /// </summary>
    private void PressFace(GameObject go,bool press)
    {
        int idx = GetFaceIndex(go);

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

            ChatInfoReqs chatInfo = new ChatInfoReqs();

            chatInfo.PlayerId = selfPlayerID;

            chatInfo.Type = ChatType.TYPE_FACE;

            chatInfo.Info = "{." + idx + ".}";

            voiceProto.SendProtocol<ChatInfoReqs>(chatInfo);

            faceUIBn.isEnabled = false;

            // Drops any older cooldown timer so only one timer can re-enable the button.
            if (faceTimeId > 0)
            {
                TimerHeap.DelTimer(faceTimeId);
                faceTimeId = 0;
            }

            faceTimeId = TimerHeap.AddTimer(3000, 10000, CanSendFace);
        }
    }

    /// <summary>
    /// End of the cooldown: clears the timer handle before re-enabling, so the next send starts a
    /// fresh timer.
    /// </summary>
    private void CanSendFace()
    {
        if (faceTimeId > 0)
        {
            TimerHeap.DelTimer(faceTimeId);
            faceTimeId = 0;
        }

        faceUIBn.isEnabled = true;
    }

    /// <summary>
    /// Returns -1 when the object is not one of the face buttons.
    /// </summary>
    private int GetFaceIndex(GameObject go)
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

    private int GetPlayerIndex(long id)
    {
        return RoomModeData.Instance.GetPlayerIndex(id);
    }

    private void ClickFaceChoose(GameObject go)
    {
        facechoose.SetActive(false);
        selectbord.SetActive(false);
    }

    /// <summary>
    /// Passed to StopRecordUrl as the callback that receives the recording's URL, which is sent on
    /// as a voice chat message.
    /// </summary>
    private void SendVoiceUrl(string url)
    {
        ChatInfoReqs chatInfo = new ChatInfoReqs();

        chatInfo.PlayerId = long.Parse(LocalDataMgr.UID);

        chatInfo.Type = ChatType.TYPE_VOICE;

        chatInfo.Info = url;

        voiceProto.SendProtocol<ChatInfoReqs>(chatInfo);
    }

    private uint lockTimeId = 0;

    private void OnVoiceRecordResult(object e)
    {
        Debug.Log("OnVoiceRecordResult()");

        if (e is ByteBuffer)
        {
            ByteBuffer data = (ByteBuffer)e;

            byte[] buff = data.ReadProtobufBytes();

            ChatLockReqs chatLock = ProtoBuf.Serializer.Deserialize<ChatLockReqs>(new MemoryStream(buff));

            // This player holds the lock: pause all game audio, stop any clip being played, start
            // recording on mobile and run a one-second tick that ends recording after five ticks.
            if (selfPlayerID == chatLock.PlayerId)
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

                if (recordTimeId > 0)
                {
                    TimerHeap.DelTimer(recordTimeId);
                    recordTimeId = 0;
                }

                // Reset before the tick starts so RecordFinish counts from zero.
                recordCount = 0;

                recordTimeId = TimerHeap.AddTimer(1 * 1000, 1 * 1000, RecordFinish);

                voiceIconCol.enabled = false;

                voiceCountDown.SetActive(true);

                voiceTime.text = "5";

                voiceFlag.spriteName = "z-x-anniu-2-2";
            }
            else
            {
                // Another player holds the lock: grey out the button and unlock it after 5000 ms,
                // replacing any earlier unlock timer so that repeated locks extend the wait.
                Debug.Log("OnVoiceRecordResult()别人开始录音");
                voiceFlag.spriteName = "z-x-anniu-2-2";
                voiceIconCol.enabled = false;
                //5秒之后解锁
                if (lockTimeId > 0)
                {
                    TimerHeap.DelTimer(lockTimeId);
                    lockTimeId = 0;
                }

                lockTimeId = TimerHeap.AddTimer(5 * 1000, 15 * 1000, UnlockRecord);
            }
        }
    }

    /// <summary>
    /// Ticks elapsed in the current recording; RecordFinish finishes at 5.
    /// </summary>
    private int recordCount = 0;

    /// <summary>
    /// Each tick counts the label down 4, 3, 2, 1, 0. On the fifth tick recording stops, the URL
    /// goes to SendVoiceUrl and audio resumes.
    /// </summary>
    private void RecordFinish()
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

        int count = 5 - recordCount;

        voiceTime.text = count.ToString();
    }

    /// <summary>
    /// Clears its own timer handle and restores the idle voice button once another player's lock
    /// period is over.
    /// </summary>
    private void UnlockRecord()
    {
        if (lockTimeId > 0)
        {
            TimerHeap.DelTimer(lockTimeId);
            lockTimeId = 0;
        }

        voiceIconCol.enabled = true;

        voiceFlag.spriteName = "z-x-anniu-2-1";
    }

    private void OnChatInfoMsgResult(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer data = (ByteBuffer)e;

            byte[] buff = data.ReadProtobufBytes();

            ChatInfoReqs chatInfo = ProtoBuf.Serializer.Deserialize<ChatInfoReqs>(new MemoryStream(buff));

            // Voice messages are queued and played in arrival order.
            if (chatInfo.Type == ChatType.TYPE_VOICE)
            {
                Debug.Log("OnVoiceMsgResult()" + chatInfo.PlayerId);

                PlayerVoiceUrl playerVoiceUrl = new PlayerVoiceUrl();
                playerVoiceUrl.id = chatInfo.PlayerId;
                playerVoiceUrl.url = chatInfo.Info;

                voiceQueue.Enqueue(playerVoiceUrl);

                PlayVoiceMsg();
            }
            else if (chatInfo.Type == ChatType.TYPE_FACE)
            {
                // Face payloads that do not parse to an integer are dropped by the empty catch.
                try
                {
                    int face = int.Parse(FindFace(chatInfo.Info));

                    ShowFace(chatInfo.PlayerId, face);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Splits on the "{." and ".}" markers and returns the first non-empty piece, so "{.3.}" yields
    /// "3". Input made only of markers yields the empty string, which int.Parse then rejects.
    /// </summary>
    private string FindFace(string text)
    {
        string res = string.Empty;

        string[] ss = new string[] { "{.", ".}" };

        string[] cutarr = text.Split(ss, Int32.MaxValue, StringSplitOptions.RemoveEmptyEntries);

        if (cutarr.Length > 0)
        {
            res = cutarr[0];
        }

        return res;
    }

    /// <summary>
    /// A face from a player that RoomModeData gives a negative index for is not shown.
    /// </summary>
    private void ShowFace(long id, int face)
    {
        int posidx = GetPlayerIndex(id);

        if (posidx >= 0)
        {
            itemList.GetItemAt(posidx).PlayFace(face);
        }
    }

    /// <summary>
    /// curVoice acts as the busy flag: while a clip holds the slot nothing new starts, and when the
    /// queue is empty game audio is resumed.
    /// </summary>
    private void PlayVoiceMsg()
    {
        if (curVoice == null)
        {
            if (voiceQueue.Count > 0)
            {
                curVoice = voiceQueue.Dequeue();

                UserInfoVo user = UserInfoVo.GetData(curVoice.id.ToString());

                int posidx = GetPlayerIndex(curVoice.id);

                // Animates the speaking player's grid slot when the sender is found in the room.
                if (posidx >= 0)
                {
                    itemList.GetItemAt(posidx).PlayVoice();
                }

                PlayVoiceReal();
            }
            else
            {
                AudioListener.pause = false;
            }
        }
    }

    /// <summary>
    /// Starts the five second slot timer first on every platform, so the queue advances even where
    /// no clip is played. On mobile, game audio is paused, any earlier clip is stopped, and
    /// playback starts 200 ms later in PlayVoiceDelay.
    /// </summary>
    private void PlayVoiceReal()
    {
        PlayVoiceQuiet();

        if (CommonValue.IsMobile)
        {
            AudioListener.pause = true;

            VoiceCtrl.Instance.StopPlay();

            Debug.Log("播放语音:" + curVoice.url);

            playDelayTimeId = TimerHeap.AddTimer(200, 15000, PlayVoiceDelay);
        }
    }

    private uint playDelayTimeId;

    /// <summary>
    /// Clears its own handle before playing curVoice's URL.
    /// </summary>
    private void PlayVoiceDelay()
    {
        if (playDelayTimeId > 0)
        {
            TimerHeap.DelTimer(playDelayTimeId);
            playDelayTimeId = 0;
        }
        VoiceCtrl.Instance.PlayUrlRecord(curVoice.url, null);
    }

    private void PlayVoiceQuiet()
    {
        if (playVoiceTimeId > 0)
        {
            TimerHeap.DelTimer(playVoiceTimeId);
            playVoiceTimeId = 0;
        }

        playVoiceTimeId = TimerHeap.AddTimer(5000, 15000, PlayVoiceMsgEnd);
    }

    /// <summary>
    /// Slot over: resume audio, free the slot and take the next queued clip.
    /// </summary>
    private void PlayVoiceMsgEnd()
    {
        AudioListener.pause = false;

        curVoice = null;

        PlayVoiceMsg();
    }
}

public class RoomScoreItemVO
{
    public long playerId;

    public string name;

    //带入的总分
    public int enterScore;

    /// <summary>
    /// Total points brought in; SetData measures gain or loss against this value, not enterScore.
    /// </summary>
    public int totalEnterScore;

    //当前分数
    public int curScore;

    public bool isHero;

    //结算的时候进行排序
    public static int SortByScore(RoomScoreItemVO a, RoomScoreItemVO b)
    {
        // Comparer for List.Sort: higher curScore first, and equal scores put the larger playerId
        // first. Scores 500 and 300 give 300 - 500 = -200, so the 500 entry sorts ahead.
        if (a.curScore == b.curScore)
        {
            if (b.playerId > a.playerId)
            {
                return 1;
            }
            else if (b.playerId < a.playerId)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return b.curScore - a.curScore;
        }
    }
}

public class RoomScoreListItem : UIBaseItem
{
    private HeadIconBox headIconBox;

    private UILabel nameLb;

    private UILabel enterscoreLb;

    private UILabel getscoreLb;

    /// <summary>
    /// Index 0 colours the hero's name and index 1 everyone else's.
    /// </summary>
    Color[] nameColors = new Color[] { MathUtil.ToColor(0x25DF12, 255), MathUtil.ToColor(0xDBEED9, 255) };

    /// <summary>
    /// Score colours for gain, loss and even, in that order.
    /// </summary>
    Color[] scoreColors = new Color[] { MathUtil.ToColor(0xFFEA00, 255), MathUtil.ToColor(0x12FC39, 255), MathUtil.ToColor(0x98C5B5, 255) };

    public RoomScoreListItem()
    {
    }

    public RoomScoreListItem(GameObject obj) : base(obj)
    {
    }

    /// <summary>
    /// Binds the child widgets once; SetData relies on them existing.
    /// </summary>
    protected override void OnConfig()
    {
        base.OnConfig();

        UISprite icon = GetChild("icon").GetComponent<UISprite>();
        UITexture headImg = GetChild("head").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(icon, headImg);
        headIconBox.canClick = false;

        nameLb = GetChild("name").GetComponent<UILabel>();
        enterscoreLb = GetChild("enterScore").GetComponent<UILabel>();
        getscoreLb = GetChild("count").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox = null;
        nameLb = null;
        enterscoreLb = null;
        getscoreLb = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (data is RoomScoreItemVO)
        {
            RoomScoreItemVO item = data as RoomScoreItemVO;

            if (item.isHero)
            {
                nameLb.color = nameColors[0];
            }
            else
            {
                nameLb.color = nameColors[1];
            }

            HandleName(nameLb, item.name);

            enterscoreLb.text = "带入" + item.totalEnterScore;

            string nagtive = string.Empty;

            // Shows the signed difference from totalEnterScore: a curScore of 1200 against 1000
            // shows "+200" in the gain colour, 800 shows "-200", and an equal score shows "0".
            if (item.curScore > item.totalEnterScore)
            {
                nagtive = "+";
                getscoreLb.color = scoreColors[0];
            }
            else if (item.curScore < item.totalEnterScore)
            {
                nagtive = "-";
                getscoreLb.color = scoreColors[1];
            }
            else
            {
                nagtive = string.Empty;
                getscoreLb.color = scoreColors[2];
            }
            getscoreLb.text = nagtive + Mathf.Abs(item.curScore - item.totalEnterScore);

            UIUtils.SetHead(item.playerId.ToString(), headIconBox);
        }
        else
        {
            // Data that is not a RoomScoreItemVO hides the row.
            SetActive(false);
        }
    }

    /// <summary>
    /// NGUI's Wrap fills outstr with the part of the name that fits the label height and returns
    /// false when the whole name did not fit. The cut text then loses its last character and gains
    /// "..", while empty output falls back to the full name.
    /// </summary>
    private void HandleName(UILabel ui, string name)
    {
        string outstr = string.Empty;

        bool isWrapText = ui.Wrap(name, out outstr, ui.height);

        if (outstr.Length > 0)
        {
            if (!isWrapText)
            {
                outstr = outstr.Substring(0, outstr.Length - 1);

                outstr += "..";

                ui.text = outstr;
            }
            else
            {
                ui.text = name;
            }
        }
        else
        {
            ui.text = name;
        }
    }
}

//倒计时面板
public class WaitingPlayRoomPanel : Mediator
{
    //倒计时时间
    private UILabel timeLb;

    //倒计时次数
    private int count;

    //倒计时ID
    private uint timerId;

    public WaitingPlayRoomPanel()
    {

    }

    public override void Init()
    {
        timeLb = GetChild("BG/time").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
    }

    /// <summary>
    /// An int passed as panel data sets the seconds. Any older timer is removed before a new
    /// one-second tick starts, so reopening the panel restarts the count.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();

        if (m_data is int)
        {
            count = int.Parse(m_data.ToString());

            if (timerId > 0)
            {
                TimerHeap.DelTimer(timerId);
                timerId = 0;
            }

            timeLb.text = string.Format("{0}秒", count);

            timerId = TimerHeap.AddTimer(1000, 1000, ShowWaitTime);
        }
    }

    /// <summary>
    /// Counts down once per tick and closes the panel when the count reaches 0; starting from 3 it
    /// shows 3, 2, 1, 0 and closes on the 0 tick.
    /// </summary>
    private void ShowWaitTime()
    {
        count--;

        timeLb.text = string.Format("{0}秒", count);

        if (count <= 0)
        {
            if (timerId > 0)
            {
                TimerHeap.DelTimer(timerId);
                timerId = 0;
            }

            OnCloseBtnClick(null);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
}

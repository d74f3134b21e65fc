/*
 * Drives the matchmaking wait screen. On show it asks for a socket connection, and once connected
 * it sends the player's name and a match request. Team info messages from the server fill six
 * player slots, placed in the order that posList is given on each show. A single one-second timer
 * serves two phases: it counts waiting time up, and after a match it counts a five-second start
 * countdown down before sending the enter-room event. OnHide removes the listeners and handlers
 * that OnShow registered and stops that timer.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using msg;
using ProtoBuf;
using UnityEngine;

public class OnlineGamePanel : Mediator
{
    private GameObject exitMatchBtn;
    private GameObject countDownBox;
    private EasyToggle toggle;
    private UILabel statusLb;
    private UILabel countDownLb;
    private UILabel countDownExitLb;
    private UILabel waitingLb;
    private UIGridItemList<OnlineGamePlayerListItem> itemList;
    private UIGridX uiGrid;

    private GameCtrlBase mvc;
    private uint timerId;

    /// <summary>
    /// One entry per slot, MaxPlayer long; 0 marks an empty slot, which the list item renders as
    /// waiting.
    /// </summary>
    private List<long> playerList = new List<long>();

    /// <summary>
    /// Maps the i-th player of a server list to a slot index in playerList; after Init it holds
    /// 0..MaxPlayer-1.
    /// </summary>
    private List<int> posList;

    /// <summary>
    /// Counts seconds up while waiting for a match and down from 5 during the start countdown;
    /// UpdateTime picks the direction by whether countDownBox is active.
    /// </summary>
    private int tickout;

    private int MaxPlayer = 6;
    /// <summary>
    /// Seconds after which the exit button replaces the exit countdown label; overwritten from the
    /// CancelMatching client setting on each show.
    /// </summary>
    private int secondCancelMatching = 30;

    private bool testMode = false;

    /// <summary>
    /// Player count from the last list update, used so the ready sound plays only when the count
    /// grows.
    /// </summary>
    private int iMatchCount = 0;

    /// <summary>
    /// timerId2 delays the start countdown and timerId3 delays the second sound; 0 means nothing is
    /// pending.
    /// </summary>
    private uint timerId2;
    private uint timerId3;

    public OnlineGamePanel()
    {
    }

    public override void Init()
    {
        showMode = UIShowMode.active;

        this.exitMatchBtn = this.GetChild("PlayerListBox/exitBtn");
        this.countDownBox = this.GetChild("countDownBox");
        this.statusLb = this.GetChild("PlayerListBox/statusLb").GetComponent<UILabel>();
        this.countDownLb = this.GetChild("countDownBox/countDownLb").GetComponent<UILabel>();
        this.waitingLb = this.GetChild("PlayerListBox/waitingLb").GetComponent<UILabel>();
        this.countDownExitLb = this.GetChild("PlayerListBox/countDownLb").GetComponent<UILabel>();
        this.itemList = new UIGridItemList<OnlineGamePlayerListItem>(GetChild("PlayerListBox/itemList"));
        uiGrid = (UIGridX)itemList.uiGrid;
        uiGrid.positionMode = UIGridX.ResetPositionMode.normal;

        this.toggle = new EasyToggle();
        // Items are added as countdown label first, then exit button; UpdateTime selects index 0
        // before the cancel time and 1 from it on.
        this.toggle.Add(this.countDownExitLb.gameObject);
        this.toggle.Add(this.exitMatchBtn);

        this.countDownLb.gameObject.SetActive(false);

        this.posList = new List<int>();
        for (var i = 0; i < MaxPlayer; i++)
        {
            this.posList.Add(i);
        }
    }

    protected override void OnDispose()
    {
        //这里为什么不释放itemList的子对象。而是直接释放，because 这个itemList只会有OnlineGamePlayerListItem子对象
        this.itemList.Dispose();
        this.toggle.Dispose();
        base.OnDispose();

        exitMatchBtn = null;
        countDownBox = null;
        statusLb = null;
        countDownLb = null;
        waitingLb = null;
        countDownExitLb = null;
        itemList = null;
        toggle = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        playerList.Clear();
        // posList is reassigned from MathUtil.GetRandomList on each show, which sets the slot
        // order that OnPlayerListResult uses.
        this.posList = MathUtil.GetRandomList(this.posList, 0);

        secondCancelMatching = GameClientConfig.Get<int>("CancelMatching");

        var userInfo = UserInfoVo.GetData(LocalDataMgr.UID);
        // Keeps the cached entry for the local user in step with the current player name.
        userInfo.nickName = LocalDataMgr.PlayerName;

        // The same GameCtrlBase is reused across shows, and OnHide removes its listeners so they
        // are not added twice.
        if (this.mvc == null)
        {
            this.mvc = new GameCtrlBase();
        }
        UIEventListener.Get(exitMatchBtn, true).onClick = OnCancelBtnClick;


        this.mvc.AddMsgListener(ProtocolConfig.GetMsgId(typeof(InitTeamInfoRes)), OnTeamInfoInitResult);
        this.mvc.AddMsgListener(ProtocolConfig.GetMsgId(typeof(ChangeTeamInfoRes)), OnTeamInfoChangedResult);

        this.mvc.AddListener(GameEvent.UPDATE_MATCH_STATUS, OnMatchChangedHandler);
        this.mvc.AddListener(GameEvent.ON_SOCKET_CONNECTED, onConnectedHandler);

        //如果没连接，会连接上，连接后会进入匹配
        this.StartQueue();

        // A null HTTP reply leads to the failure dialog in OnHttpResult.
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(OnHttpResult, UpdateUserStatus.InGame_Advance);


    }

    protected override void OnHide()
    {
        base.OnHide();

        playerList.Clear();

        UIEventListener.Get(exitMatchBtn, true).onClick = null;
        this.mvc.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(InitTeamInfoRes)), OnTeamInfoInitResult);
        this.mvc.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(ChangeTeamInfoRes)), OnTeamInfoChangedResult);

        this.mvc.RemoveListener(GameEvent.UPDATE_MATCH_STATUS, OnMatchChangedHandler);
        this.mvc.RemoveListener(GameEvent.ON_SOCKET_CONNECTED, onConnectedHandler);

        StopTimer();
    }

    void OnCancelBtnClick(GameObject go)
    {
        DialogViewData dvd = new DialogViewData();
        dvd.onDialogClick = OnDialogClick;
        dvd.noLabel = "继续等待";
        dvd.yesLabel = "退出排队";
        dvd.text = "确定要退出排队状态吗？";
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, dvd);

        Umeng.Analytics.Event("advancemode_02");
    }

    /// <summary>
    /// YES sends ExitMatchingReqs before closing this panel, then returns to LoginPanel and reports
    /// the user as Online; any other flag keeps waiting.
    /// </summary>
    void OnDialogClick(int flag)
    {
        if (flag == DialogViewData.YES)
        {
            this.mvc.SendProtocol<msg.ExitMatchingReqs>(new msg.ExitMatchingReqs());

            this.OnCloseBtnClick(null);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel, null);

            NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);

        }
    }


    /// <summary>
    /// Only Matched acts, scheduling the start countdown through BeforeReady.
    /// </summary>
    void OnMatchChangedHandler(object data)
    {
        if (data is MatchStatus)
        {
            var status = (MatchStatus)data;

            switch (status)
            {
                case MatchStatus.Matching:

                    break;
                case MatchStatus.Matched:

                    //匹配成功
                    this.BeforeReady();
                    break;
            }

        }
    }

    void onConnectedHandler(object data)
    {
        //当进入匹配中，会发送这两个协议
        this.mvc.SendProtocol(new msg.ChangeNicknameReq() { Name = LocalDataMgr.PlayerName});

        this.mvc.SendProtocol<msg.GoMatchingReqs>(new msg.GoMatchingReqs());
    }

    /// <summary>
    /// Resets the match count and the waiting counter, selects the exit countdown label, hides the
    /// start countdown and shows the local player alone until the server sends a team list.
    /// </summary>
    private void StartQueue()
    {
        iMatchCount = 0;

        this.mvc.SendMessage(GameEvent.CONNECT_SOCKET);
        this.toggle.selectedIndex = 0;
        this.countDownBox.SetActive(false);

        this.OnPlayerListResult(null);

        this.tickout = 0;
        this.StartTimer();
    }

    private void BeforeReady()
    {
        if (timerId2 > 0)
        {
            TimerHeap.DelTimer(timerId2);
            this.timerId2 = 0;
        }
        // ExcuteReady deletes this timer on its first run, so it acts once after the 700 ms delay.
        timerId2 = TimerHeap.AddTimer(700, 1000, ExcuteReady);
    }

    private void ExcuteReady()
    {
        if (this.timerId2 > 0)
        {
            TimerHeap.DelTimer(timerId2);
            this.timerId2 = 0;
        }

        this.toggle.selectedIndex = -1;
        this.countDownBox.SetActive(false);
        this.countDownBox.SetActive(true);

        // With countDownBox now active, UpdateTime switches to counting down from 5.
        this.tickout = 5;

                this.StartTimer();
            
    }

    private void StartTimer()
    {
        // StopTimer always leaves timerId at 0, so the check below passes and a fresh timer
        // replaces any running one.
        this.StopTimer();

        if (this.timerId == 0)
        {
            // Draws the current value at once without changing tickout; later ticks pass true and
            // step it.
            UpdateTime(false);
            this.timerId = TimerHeap.AddTimer(1000, 1000, OnTimer);
        }
    }

    private void StopTimer()
    {
        if (this.timerId > 0)
        {
            TimerHeap.DelTimer(this.timerId);
            this.timerId = 0;
        }
    }

    private void UpdateTime(bool operation)
    {
        // Countdown phase. Example: tickout 1 becomes 0 on a tick, which hides the box, stops the
        // timer and sends ENTER_ROOM once with LocalRoomType.CHAOS.
        if (this.countDownBox.activeSelf)
        {
            if (operation)
            {
                this.tickout--;
            }
            this.countDownLb.text = this.tickout.ToString();
            if (this.tickout <= 0)
            {
                this.countDownBox.SetActive(false);
                this.StopTimer();
                //发送进入房间的协议
                this.mvc.SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.CHAOS);

                SoundManager.instance.PlayEffectSound(SoundType.CountDownFinish);

                NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Advance);
            }
            else
            {
                SoundManager.instance.PlayEffectSound(SoundType.CountDown);
            }
        }
        else
        {
            // Waiting phase. Example: tickout 75 shows "01:15". With secondCancelMatching 30 and
            // tickout 12 the exit label reads "18秒", and from tickout 30 on the exit button is
            // selected instead.
            if (operation)
            {
                this.tickout++;
            }

            this.waitingLb.text = string.Format("{0:D2}:{1:D2}", this.tickout / 60, this.tickout % 60);

            var index = 0;

            if (this.tickout >= this.secondCancelMatching)
            {
                index = 1;
            }
            else
            {
                this.countDownExitLb.text = string.Format("{0:D2}秒", this.secondCancelMatching - this.tickout);
            }
            // The toggle is switched only when the index changes, not on every tick.
            if (index != this.toggle.selectedIndex)
            {
                this.toggle.selectedIndex = index;
            }
        }
    }

    private void OnTimer()
    {
        this.UpdateTime(true);
    }

    void OnTeamInfoInitResult(object e)
    {
        if (e is ByteBuffer)
        {
            var buf = (ByteBuffer)e;
            // Both team messages carry the whole player list, so each update rebuilds every slot.
            var res = Serializer.Deserialize<InitTeamInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            this.OnPlayerListResult(res.Player);
        }
    }

    void OnTeamInfoChangedResult(object e)
    {
        if (e is ByteBuffer)
        {
            var buf = (ByteBuffer)e;
            var res = Serializer.Deserialize<ChangeTeamInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            this.OnPlayerListResult(res.Player);
        }
    }



    /// <summary>
    /// Example: with posList starting [4,0] and two players, the first id goes to slot 4 and the
    /// second to slot 0. Players beyond MaxPlayer are left out of the slots but still counted in
    /// totalCount.
    /// </summary>
    private void OnPlayerListResult(List<PlayerInfo> infoList)
    {
        playerList.Clear();

        for (var i = 0; i < MaxPlayer; i++)
        {
            playerList.Add(0L);
        }

        var totalCount = 0;

        if (infoList != null)
        {
            totalCount = infoList.Count;
            var count = totalCount <= MaxPlayer ? totalCount : MaxPlayer;
            for (var i = 0; i < count; i++)
            {
                var item = infoList[i];
                var vo = UserInfoVo.GetData(item.PlayerId.ToString());
                vo.nickName = item.Name;
                playerList[this.posList[i]] = item.PlayerId;
            }
        }

        // A null or empty list still shows the local player in the first mapped slot and counts as
        // one.
        if (totalCount < 1)
        {
            totalCount = 1;
            playerList[this.posList[0]] = LocalDataMgr.PlayerId;
        }

        //有人数更新的时候,就播放声音提示
        if (totalCount > iMatchCount)
        {
            // Example: a count going from 2 to 3 plays the sound and sets iMatchCount to 3; a drop
            // back to 2 only lowers iMatchCount.
            iMatchCount = totalCount;

            PlayReadSound();
        }
        else if (totalCount < iMatchCount)
        {
            iMatchCount = totalCount;
        }

        this.statusLb.text = string.Format("已有{0}/{1}个玩家准备就绪，请耐心等待！", totalCount, MaxPlayer);
        this.itemList.SetDataList(playerList);
    }

    /// <summary>
    /// Plays the pre-ready sound now and the ready sound one second later; a new call replaces a
    /// second sound that is still pending.
    /// </summary>
    private void PlayReadSound()
    {
        SoundManager.instance.PlayEffectSound(SoundType.PreReday);

        if(timerId3 > 0)
        {
            TimerHeap.DelTimer(timerId3);
            timerId3 = 0;
        }

        timerId3 = TimerHeap.AddTimer(1000, 1000, PlayReadSound2);
    }

    /// <summary>
    /// Deletes its own timer first, so the ready sound plays once.
    /// </summary>
    private void PlayReadSound2()
    {
        if (timerId3 > 0)
        {
            TimerHeap.DelTimer(timerId3);
            timerId3 = 0;
        }

        SoundManager.instance.PlayEffectSound(SoundType.Ready);
    }

    /// <summary>
    /// Only a null reply is acted on, showing a one-button failure dialog whose YES returns to
    /// LoginPanel.
    /// </summary>
    void OnHttpResult(JsonData json)
    {
        if (json == null)
        {
            DialogViewData dvd = new DialogViewData();
            dvd.onDialogClick = OnDialogClick2;
            dvd.title = "网络连接失败";
            dvd.text = "网络连接失败，请检查网络正常后再开始。";
            dvd.yesLabel = "我知道了";
            dvd.flags = DialogViewData.YES;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, dvd);
        }
    }

    void OnDialogClick2(int flag)
    {
        if (flag == DialogViewData.YES)
        {
            OnCloseBtnClick(null);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel, null);
        }
    }
}

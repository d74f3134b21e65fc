/*
 * Shows a room-mode chooser where the player picks "create" or "join" and confirms with the OK
 * button to open the matching follow-up panel. OnShow wires the click handlers, refreshes the
 * highlight from curAction and picks a random tip. If RoomModeData holds a recent room number,
 * OnShow also starts a timer whose callback connects the socket, sends FindPlayRoomReq and, on the
 * reply, either shows that room's player count and phase or hides the tip area and clears the
 * stored data. The isClosed flag, set in OnShow and OnHide, stops replies that arrive after the
 * panel is hidden from touching widgets. OnHide unbinds the handlers and deletes the timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LocalMsg;
using galrera.mvc;
using msg;
using ProtoBuf;
using UnityEngine;
/// <summary>
/// A Mediator whose Init caches widget references once; OnShow and OnHide may then run in pairs
/// before OnDispose drops the button references.
/// </summary>
public class RoomModePanel : Mediator
{
    private GameObject closeBtn;
    private GameObject createBtn;
    private GameObject joinBtn;
    private GameObject okBtn;
    private UISprite createSp;
    private UISprite joinSp;
    private GameObject createFx;
    private GameObject joinFx;
    private GameObject createMask;
    private GameObject joinMask;
    private UISprite okSp;
    private UILabel okLabel;
    private UILabel tipLb;
    private GameObject tipBg;
    private UILabel recentRoomNumLb;
    private UILabel roomStateLb;
    private UILabel roomPlayerCountLb;
    private GameObject enterRecentRoom;
    private uint updateTimerId;
    /// <summary>
    /// Room id taken from RoomModeData on each show; 0 means there is no recent room, and no
    /// polling timer is started.
    /// </summary>
    private int recentRoomNum;
    /// <summary>
    /// Passed as the second argument to TimerHeap.AddTimer for the recent-room refresh.
    /// </summary>
    private int updateTime = 10000;
    /// <summary>
    /// Defaults to Create, the first enum member, so a first show highlights the create button.
    /// </summary>
    private RoomModePanel.RoomChooseAction curAction;
    private GameCtrlBase msgSender = new GameCtrlBase();
    /// <summary>
    /// Starts true and is only false between OnShow and OnHide; the async handlers check it before
    /// changing any widget.
    /// </summary>
    private bool isClosed = true;

    public RoomModePanel()
    {
    }

    public override void Init()
    {
        this.showMode = UIShowMode.destroy;
        this.closeBtn = base.GetChild("bg");
        this.createBtn = base.GetChild("createRoom");
        this.joinBtn = base.GetChild("enterGame");
        this.okBtn = base.GetChild("okBtn");
        this.createSp = this.createBtn.GetComponent<UISprite>();
        this.joinSp = this.joinBtn.GetComponent<UISprite>();
        this.createFx = base.GetChild(this.createBtn, "fx");
        this.joinFx = base.GetChild(this.joinBtn, "fx");
        this.createMask = base.GetChild(this.createBtn, "mask");
        this.joinMask = base.GetChild(this.joinBtn, "mask");
        this.okSp = this.okBtn.GetComponent<UISprite>();
        this.okLabel = base.GetChild(this.okBtn, "Label").GetComponent<UILabel>();
        this.tipBg = base.GetChild("tipbg");
        // The tip label is found by path from the panel root, while the other tip-area widgets are
        // looked up relative to tipBg.
        this.tipLb = base.GetChild("tipbg/tip").GetComponent<UILabel>();
        this.recentRoomNumLb = base.GetChild(this.tipBg, "num").GetComponent<UILabel>();
        this.roomStateLb = base.GetChild(this.tipBg, "state").GetComponent<UILabel>();
        this.roomPlayerCountLb = base.GetChild(this.tipBg, "playercount").GetComponent<UILabel>();
        this.enterRecentRoom = base.GetChild(this.tipBg, "enter");
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        this.closeBtn = null;
        this.createBtn = null;
        this.joinBtn = null;
        this.okBtn = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Handlers are assigned with "=", not "+=", so each OnShow replaces the delegate instead
        // of stacking another one.
        UIEventListener.Get(this.closeBtn, true).onClick = new UIEventListener.VoidDelegate(this.OnCloseBtnClick);
        UIEventListener.Get(this.createBtn, true).onClick = new UIEventListener.VoidDelegate(this.ChooseCreateRoom);
        UIEventListener.Get(this.joinBtn, true).onClick = new UIEventListener.VoidDelegate(this.ChooseJoinRoom);
        UIEventListener.Get(this.okBtn, true).onClick = new UIEventListener.VoidDelegate(this.ClickOK);
        UIEventListener.Get(this.enterRecentRoom, true).onClick = new UIEventListener.VoidDelegate(this.ClickEnterRecentRoom);
        this.UpdateState();
        this.SetTip();
        this.isClosed = false;
        this.recentRoomNum = RoomModeData.Instance.GetRecentRoom();
        if (this.recentRoomNum != 0)
        {
            // Any previous timer id is deleted before a new timer is added, so a repeated show
            // keeps a single refresh timer.
            if (this.updateTimerId != 0)
            {
                TimerHeap.DelTimer(this.updateTimerId);
            }
            this.updateTimerId = TimerHeap.AddTimer(0u, this.updateTime, new Action(this.UpdateRecentRoomState));
        }
        else
        {
            this.NoRecentRoom();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(this.closeBtn, true).onClick = null;
        UIEventListener.Get(this.createBtn, true).onClick = null;
        UIEventListener.Get(this.joinBtn, true).onClick = null;
        UIEventListener.Get(this.okBtn, true).onClick = null;
        UIEventListener.Get(this.enterRecentRoom, true).onClick = null;
        if (this.updateTimerId != 0)
        {
            TimerHeap.DelTimer(this.updateTimerId);
        }
        this.isClosed = true;
    }

    private void UpdateRecentRoomState()
    {
        // Each timer tick registers for the connect event and then asks for a connection; the room
        // query is only sent from onConnectedHandler once the socket reports it is connected.
        this.msgSender.AddListener(GameEvent.ON_SOCKET_CONNECTED, new EventListener(this.onConnectedHandler), 0);
        this.msgSender.SendMessage(GameEvent.CONNECT_SOCKET);
    }

    private void onConnectedHandler(object data)
    {
        UnityEngine.Debug.Log("RoomNumInputPanel.onConnectedHandler 成功");
        // The listener is removed at once, so one connect event sends exactly one FindPlayRoomReq.
        this.msgSender.RemoveListener(GameEvent.ON_SOCKET_CONNECTED, new EventListener(this.onConnectedHandler));
        this.msgSender.AddMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), new EventListener(this.OnFindPlayRoomResult), 0);
        this.msgSender.SendProtocol<FindPlayRoomReq>(new FindPlayRoomReq { PlayRoomId = this.recentRoomNum });
    }

    private void OnFindPlayRoomResult(object e)
    {
        // The listener is removed before the payload type is checked, so a reply that is not a
        // ByteBuffer still ends this wait.
        this.msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), new EventListener(this.OnFindPlayRoomResult));
        if (e is ByteBuffer)
        {
            ByteBuffer byteBuffer = (ByteBuffer) e;
            FindPlayRoomRes findPlayRoomRes = Serializer.Deserialize<FindPlayRoomRes>(new MemoryStream(byteBuffer.ReadProtobufBytes()));
            UnityEngine.Debug.Log("RoomModePanel.OnFindPlayRoomResult:" + findPlayRoomRes.Code);
            // Any code other than YES_ENTRANCE is treated as the room no longer being enterable,
            // which hides the tip area.
            if (findPlayRoomRes.Code == GoPlayRoomCode.YES_ENTRANCE)
            {
                this.UpdateRecentRoomState(findPlayRoomRes.Num, findPlayRoomRes.Phase);
            }
            else
            {
                this.NoRecentRoom();
            }
            UnityEngine.Debug.Log("self id:" + LocalDataMgr.PlayerId);
        }
    }

    private void NoRecentRoom()
    {
        // Returns early because the server reply can arrive after OnHide has already run.
        if (this.isClosed)
        {
            return;
        }
        this.tipBg.SetActive(false);
        Vector3 vector = this.createBtn.transform.localPosition;
        // With the tip area hidden, both buttons move down to y = 16. When it is shown they move
        // to y = 54.8 instead.
        vector.y = 16f;
        this.createBtn.transform.localPosition = vector;
        vector = this.joinBtn.transform.localPosition;
        vector.y = 16f;
        this.joinBtn.transform.localPosition = vector;
        RoomModeData.Instance.Clear();
    }

    private void UpdateRecentRoomState(int playerCount, int phase)
    {
        if (this.isClosed)
        {
            return;
        }
        this.recentRoomNumLb.text = this.recentRoomNum.ToString();
        // The capacity is written as a fixed 10, so a playerCount of 3 is shown as "3/10".
        this.roomPlayerCountLb.text = playerCount + "/10";
        // The raw phase int is converted first. END_PHASE is matched inside the default branch,
        // and any other value leaves the state label's previous text unchanged.
        PlayRoomPhase playRoomPhase = EnumUtil.ChangePlayRoomPhaseInt(phase);
        switch (playRoomPhase)
        {
            case PlayRoomPhase.PREPARE_PHASE:
                this.roomStateLb.text = "准备中...";
                break;
            case PlayRoomPhase.GAME_PHASE:
                this.roomStateLb.text = "游戏中...";
                break;
            case PlayRoomPhase.GAME_CLEARING_PHASE:
                this.roomStateLb.text = "结算中...";
                break;
            default:
                if (playRoomPhase == PlayRoomPhase.END_PHASE)
                {
                    this.roomStateLb.text = "游戏结束";
                }
                break;
        }
        this.tipBg.SetActive(true);
        Vector3 vector = this.createBtn.transform.localPosition;
        vector.y = 54.8f;
        this.createBtn.transform.localPosition = vector;
        vector = this.joinBtn.transform.localPosition;
        vector.y = 54.8f;
        this.joinBtn.transform.localPosition = vector;
    }

    private void ClickEnterRecentRoom(GameObject go)
    {
        // Listens for GoRoomInfoRes, and OnGoRoomInfoResResult removes the listener again on the
        // first reply.
        this.msgSender.AddMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), new EventListener(this.OnGoRoomInfoResResult), 0);
        this.msgSender.SendProtocol<FindPlayRoomReq>(new FindPlayRoomReq { PlayRoomId = this.recentRoomNum });
    }

    private void OnGoRoomInfoResResult(object e)
    {
        UnityEngine.Debug.Log("RoomModePanel.OnGoRoomInfoResResult()");
        this.msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), new EventListener(this.OnGoRoomInfoResResult));
        if (e is ByteBuffer)
        {
            // A ByteBuffer payload is enough to trigger ENTER_ROOM for a PLAYROOM; the content is
            // not deserialized here.
            this.msgSender.SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.PLAYROOM);
            // Closes through the same handler bound to the background click; it passes null
            // because the handler's GameObject argument is not needed here.
            this.OnCloseBtnClick(null);
        }
    }

    private void SetTip()
    {
        // Random.Range with int bounds excludes the upper bound, so a list of 3 tips gives index
        // 0, 1 or 2. The list must hold at least one entry for list[index] to succeed.
        List<RoomTipDesConfig> list = RoomTipDesConfig.Get(1);
        int index = UnityEngine.Random.Range(0, list.Count);
        this.tipLb.text = list[index].Des;
    }

    private void UpdateState()
    {
        // Each case sets the fx and mask state on both buttons, so the two options always show
        // opposite highlight states, plus the OK sprite and label.
        switch (this.curAction)
        {
            case RoomModePanel.RoomChooseAction.Create:
                this.createFx.SetActive(true);
                this.createMask.SetActive(false);
                this.joinFx.SetActive(false);
                this.joinMask.SetActive(true);
                this.okSp.spriteName = "g-shangchuanluyin1";
                this.okLabel.text = "创建房间";
                break;
            case RoomModePanel.RoomChooseAction.Join:
                this.createFx.SetActive(false);
                this.createMask.SetActive(true);
                this.joinFx.SetActive(true);
                this.joinMask.SetActive(false);
                this.okSp.spriteName = "z-yaoqinganniu";
                this.okLabel.text = "加入房间";
                break;
        }
    }

    private void ChooseCreateRoom(GameObject go)
    {
        this.curAction = RoomModePanel.RoomChooseAction.Create;
        this.UpdateState();
    }

    private void ChooseJoinRoom(GameObject go)
    {
        this.curAction = RoomModePanel.RoomChooseAction.Join;
        this.UpdateState();
    }

    private void ClickOK(GameObject go)
    {
        // The panel is closed before the next panel opens. isCreate in RoomModeData records the
        // choice for whichever panel is shown next.
        this.OnCloseBtnClick(null);
        switch (this.curAction)
        {
            case RoomModePanel.RoomChooseAction.Create:
                RoomModeData.Instance.isCreate = true;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RoomCreatePanel, null);
                break;
            case RoomModePanel.RoomChooseAction.Join:
                RoomModeData.Instance.isCreate = false;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RoomNumInputPanel, null);
                break;
        }
    }

    /// <summary>
    /// Order matters: Create is the default value that curAction starts with.
    /// </summary>
    private enum RoomChooseAction
    {
        Create,
        Join
    }
}

/*
 * Lets the player pick a map, a round count (1, 3 or 5) and a round length (5 or 10 minutes),
 * shows the coin total for that pick, and creates a play room. Clicking start closes the panel and
 * asks for a socket connection. The connected event sends CreationPlayRoomReq, and the
 * GoRoomInfoRes reply marks the player as room master, sends ENTER_ROOM and opens the room over
 * HTTP. The sliders and their icon buttons both write roundSelect and timeSelect, which
 * UpdateTotalScore and both requests read.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;
using playroom;
using galrera.mvc;

/// <summary>
/// 创建房间面板
/// </summary>
public class RoomCreatePanel : Mediator
{
    /// <summary>
    /// Map ids in popup order, one slot behind the popup items because item 0 is the random-map
    /// entry.
    /// </summary>
    private List<int> mapIds = new List<int>();
    private GameCtrlBase msgSender = new GameCtrlBase();

    private GameObject closeBtn;
    private GameObject startBtn;

    /// <summary>
    /// 地图列表
    /// </summary>
    private UIPopupList mapPopupList;
    /// <summary>
    /// 显示地图名字
    /// </summary>
    private UILabel chooseMapName;
    /// <summary>
    /// 显示地图图片
    /// </summary>
    private UISprite chooseMapSp;
    /// <summary>
    /// 当前地图Id 
    /// 0为随机
    /// </summary>
    private int chooseMapId;
    /// <summary>
    /// 地图配置
    /// </summary>
    private Dictionary<int, RoomMapNameConfig> mapconfig;

    /// <summary>
    /// 局数
    /// </summary>
    private int roundSelect;
    /// <summary>
    /// 局数滑动条
    /// </summary>
    private UISlider roundSlider;
    /// <summary> 
    /// 局数按钮
    /// </summary>
    private GameObject round1Bn ,round3Bn ,round5Bn;
    /// <summary>
    /// 局数文本 
    /// </summary>
    private UILabel round1Lb,round3Lb,round5Lb;
    /// <summary>
    /// 文本颜色
    /// </summary>
    private Color selectColor, notSelectColor;

    /// <summary>
    /// 时间
    /// </summary>
    private int timeSelect;
    /// <summary>
    /// 时间滑动条
    /// </summary>
    private UISlider timeSlider;
    /// <summary>
    /// 时间按钮
    /// </summary>
    private GameObject time5Bn, time10Bn;
    /// <summary>
    /// 时间文本
    /// </summary>
    private UILabel time5Lb, time10Lb;

    /// <summary>
    /// 总金币值
    /// </summary>
    private UILabel enterScore;

    /// <summary>
    /// 提醒
    /// </summary>
    private GameObject tipBn ,tipObj;

    public override void Init()
    {
        // 获取关闭按钮
        this.closeBtn = this.GetChild("Close");
        this.startBtn = this.GetChild("Start");

        this.mapPopupList = this.GetChild("mapPopList").GetComponent<UIPopupList>();
        this.chooseMapName = this.GetChild("mapName").GetComponent<UILabel>();
        this.chooseMapSp = this.GetChild("map").GetComponent<UISprite>();

        // Both lists are cleared before refilling so the popup items and mapIds stay aligned.
        this.mapIds.Clear();
        this.mapPopupList.Clear();
        this.mapconfig = RoomMapNameConfig.Get();
        this.mapPopupList.AddItem("随机地图");
        foreach (var item in mapconfig)
        {
            mapPopupList.AddItem(item.Value.Name);
            this.mapIds.Add(item.Key);
        }
        //局数
        roundSlider = GetChild("roundSlider").GetComponent<UISlider>();
        GameObject p = roundSlider.gameObject;
        round1Bn = GetChild(p, "icon1");
        round3Bn = GetChild(p, "icon2");
        round5Bn = GetChild(p, "icon3");

        round1Lb = GetChild(p, "round1").GetComponent<UILabel>();
        // The two colours come from the labels as laid out: round1's becomes the unselected colour
        // and round3's the selected one.
        notSelectColor = round1Lb.color;
        round3Lb = GetChild(p, "round3").GetComponent<UILabel>();
        selectColor = round3Lb.color;
        round5Lb = GetChild(p, "round5").GetComponent<UILabel>();
        //时间
        timeSlider = GetChild("timeSlider").GetComponent<UISlider>();
        p = timeSlider.gameObject;
        time5Bn = GetChild(p, "icon1");
        time10Bn = GetChild(p, "icon3");

        time5Lb = GetChild(p, "time5").GetComponent<UILabel>();
        time10Lb = GetChild(p, "time10").GetComponent<UILabel>();
        //总消费
        enterScore = GetChild("enterScore").GetComponent<UILabel>();

        tipBn = GetChild("help");
        tipObj = GetChild("tip");
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Every handler added here is removed again in OnHide.
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(startBtn).onClick = ClickStart;
        EventDelegate.Add(this.mapPopupList.onChange, ChangeMap);
        EventDelegate.Add(roundSlider.onChange, ChangeRound);
        EventDelegate.Add(timeSlider.onChange, ChangeTime);
        UIEventListener.Get(round1Bn).onClick = ChangeRound1;
        UIEventListener.Get(round3Bn).onClick= ChangeRound3;
        UIEventListener.Get(round5Bn).onClick = ChangeRound5;
        UIEventListener.Get(time5Bn).onClick = ChangeTime5;
        UIEventListener.Get(time10Bn).onClick = ChangeTime10;
        UIEventListener.Get(tipBn).onClick = PressTip;
        UIEventListener.Get(tipObj).onSelect = SelectTipObj; 
    }


    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(startBtn).onClick = null;
        EventDelegate.Remove(this.mapPopupList.onChange, ChangeMap);
        EventDelegate.Remove(roundSlider.onChange, ChangeRound);
        EventDelegate.Remove(timeSlider.onChange, ChangeTime);
        UIEventListener.Get(round1Bn).onClick = null;
        UIEventListener.Get(round3Bn).onClick = null;
        UIEventListener.Get(round5Bn).onClick = null;
        UIEventListener.Get(time5Bn).onClick = null;
        UIEventListener.Get(time10Bn).onClick = null;
        UIEventListener.Get(tipBn).onClick = null;
        UIEventListener.Get(tipObj).onSelect = null;
        // These drop any connect or reply listener still waiting from ClickStart.
        this.msgSender.RemoveListener(GameEvent.ON_SOCKET_CONNECTED, this.onConnectedHandler);
        this.msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), this.OnGoRoomInfoResResult);
        this.msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomLoginRes)), this.OnPlayRoomLoginResResult);
    }
    /// <summary>
    /// 按下开始游戏按钮
    /// </summary>
    void ClickStart(GameObject go)
    {
        // 关闭创建房间界面
        this.OnCloseBtnClick(null);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
        // The connect listener is added after OnCloseBtnClick, so if closing runs OnHide straight
        // away, its removals happen first and do not cancel this listener.
        this.msgSender.AddListener(GameEvent.ON_SOCKET_CONNECTED, this.onConnectedHandler);
        this.msgSender.SendMessage(GameEvent.CONNECT_SOCKET);
    }

    private void onConnectedHandler(object data)
    {
        Debug.Log("Room.CreatePanel.onConnectedHandler 成功");
        // One-shot: it removes itself and starts listening for the room reply before sending the
        // create request, so the reply cannot arrive unheard.
        this.msgSender.RemoveListener(GameEvent.ON_SOCKET_CONNECTED, this.onConnectedHandler);
        this.msgSender.AddMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), this.OnGoRoomInfoResResult);
        // TimeId and RoundId carry the 1-based selections (1-2 and 1-3), not minutes or a round
        // count.
        this.msgSender.SendProtocol(new CreationPlayRoomReq() { MapId = this.chooseMapId , TimeId = this.timeSelect, RoundId = this.roundSelect});
    }

    /// <summary>
    /// 进入房间信息返回，广播消息
    /// 创建房间/已经在房间内的人进入
    /// </summary>
    /// <param name="e">Data.</param>
    private void OnGoRoomInfoResResult(object e)
    {
        Debug.Log("RoomCreatePanel.OnGoRoomInfoResResult()");
        // Also one-shot; it stops listening before looking at the payload.
        this.msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), this.OnGoRoomInfoResResult);
        // Only a ByteBuffer payload counts as success; the buffer itself is not read.
        if (e is ByteBuffer)
        {
            
            var buff = (ByteBuffer)e;

            RoomModeData.Instance.SetIsMaster();
            // The HTTP open-room call after this converts the selections: 1+(roundSelect-1)*2 maps
            // 1/2/3 to 1/3/5 rounds, timeSelect*2000 gives the same 2000 or 4000 base that
            // UpdateTotalScore uses, and timeSelect*5*60 gives 300 or 600 seconds.
            this.msgSender.SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.PLAYROOM);
            //公开房间
            NetworkUpdater.Instance.HttpReqOpenRoom(null, chooseMapId,1+(roundSelect-1)*2,timeSelect*2000,timeSelect*5*60);
        }
    }

    private void OnPlayRoomLoginResResult(object e)
    {
        this.msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomLoginRes)), this.OnPlayRoomLoginResResult);
        if (e is ByteBuffer)
        {
            var buff = (ByteBuffer)e;
        }
    }

    void PressTip(GameObject go)
    {
        tipObj.SetActive(true);
        // Making the tip the selected object means that selecting anything else sends it
        // onSelect(false), which SelectTipObj uses to hide it.
        UICamera.selectedObject = tipObj;
    }

    void SelectTipObj(GameObject go,bool select)
    {
        if (!select)
        {
            tipObj.SetActive(false);
        }
    }

    /// <summary>
    /// 更换地图
    /// </summary>
    void ChangeMap()
    {
        this.chooseMapName.text = this.mapPopupList.value;
        // Position of the chosen text in the popup; with items [random, A, B], choosing B gives 2
        // and so mapIds[1].
        var index = this.mapPopupList.items.IndexOf(this.mapPopupList.value);
        if (index > 0)
        {
            this.chooseMapId = this.mapIds[index - 1];
            chooseMapSp.spriteName = mapconfig[chooseMapId].spName;
        }
        else
        {
            // The random entry, or a value not found in the items, is resolved here to one
            // configured map id picked at random, so the request carries a real id while the
            // sprite shows the random-map image.
            index = UnityEngine.Random.Range(0, this.mapIds.Count);
            this.chooseMapId = this.mapIds[index];
            chooseMapSp.spriteName = "f-ditu-suiji";
        }
    }

    void ChangeRound()
    {
        // Only the exact slider values 0, 0.5 and 1 map to roundSelect 1, 2 and 3 (1, 3 and 5
        // rounds); any other value keeps the last selection, though the total is still refreshed.
        if (roundSlider.value == 0f)
        {
            roundSelect = 1;
            round1Lb.color = selectColor;
            round3Lb.color = notSelectColor;
            round5Lb.color = notSelectColor;
        }
        else if (roundSlider.value == 0.5f)
        {
            roundSelect = 2;
            round1Lb.color = notSelectColor;
            round3Lb.color = selectColor;
            round5Lb.color = notSelectColor;
        }
        else if (roundSlider.value == 1)
        {
            roundSelect = 3;
            round1Lb.color = notSelectColor;
            round3Lb.color = notSelectColor;
            round5Lb.color = selectColor;
        }
        UpdateTotalScore();
    }
    void ChangeRound1(GameObject go)
    {
        // Icon clicks set the slider and the selection together, repeating ChangeRound's mapping
        // for their position.
        roundSlider.value = 0f;
        roundSelect = 1;
        round1Lb.color = selectColor;
        round3Lb.color = notSelectColor;
        round5Lb.color = notSelectColor;
        UpdateTotalScore();
    }
    void ChangeRound3(GameObject go)
    {
        roundSlider.value = 0.5f;
        roundSelect = 2;
        round1Lb.color = notSelectColor;
        round3Lb.color = selectColor;
        round5Lb.color = notSelectColor;
        UpdateTotalScore();
    }
    void ChangeRound5(GameObject go)
    {
        roundSlider.value = 1f;
        roundSelect = 3;
        round1Lb.color = notSelectColor;
        round3Lb.color = notSelectColor;
        round5Lb.color = selectColor;
        UpdateTotalScore();
    }

    void ChangeTime()
    {
        // Slider 0 is the 5-minute choice (timeSelect 1) and 1 is the 10-minute one (timeSelect
        // 2); other values keep the last choice.
        if (timeSlider.value == 0f)
        {
            timeSelect = 1;
            time5Lb.color = selectColor;
            time10Lb.color = notSelectColor;
        }
        else if (timeSlider.value == 1f)
        {
            timeSelect = 2;
            time5Lb.color = notSelectColor;
            time10Lb.color = selectColor;
        }
        UpdateTotalScore();
    }
    void ChangeTime5(GameObject go)
    {
        // Unlike the round icons, these do not recolour the labels themselves.
        timeSlider.value = 0f;
        timeSelect = 1;
        UpdateTotalScore();
    }

    void ChangeTime10(GameObject go)
    {
        timeSlider.value = 1f;
        timeSelect = 2;
        UpdateTotalScore();
    }

    void UpdateTotalScore()
    {
        // The base is 2000 for the 5-minute choice and 4000 otherwise, times 1, 3 or 5 for the
        // round choice, so 10 minutes over 5 rounds gives 4000*5 = 20000. A roundSelect other than
        // 2 or 3 counts as one round.
        var total = timeSelect == 1 ? 2000: 4000;
        var rmd = 1;
        if (roundSelect == 2)
        {
            rmd = 3;
        }
        else if (roundSelect == 3)
        {
            rmd = 5;
        }
        enterScore.text = (total * rmd).ToString();
    }
}

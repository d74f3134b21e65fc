/*
 * Runs a first-recharge activity panel, a parser for award entries and a controller that shows an
 * activity button once its time window opens. On show, the panel sets its button from the recharge
 * state cached in ActivityCtrl, then asks the server for that state and redraws the button from
 * the reply. A click either closes the panel and opens MagicRoomPanel, or requests the reward,
 * whose reply is turned into ActivityAwardVO entries for a popup. ActivityButtonCtrl fetches the
 * server time first, so its start and end checks use server time, not device time.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

/// <summary>
/// 首充活动面板
/// </summary>
public class Activity3Panel : Mediator
{
    private GameObject closeBtn;
    private GameObject getBtn;
    private UISprite getButtonSp;
    private UILabel getText;
    private UITexture bgTexture;
    /// <summary>
    /// Holds the background image request only while it is in flight; OnLoaded clears it, so OnShow
    /// cancels only a pending request.
    /// </summary>
    private HttpLoader loader;

    public override void Init()
    {
        closeBtn = GetChild("close");
        getBtn = GetChild("bn1");
        getButtonSp = getBtn.GetComponent<UISprite>();
        getText = GetChild("bn1/Label1").GetComponent<UILabel>();
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        bgTexture = GetChild("Texture").GetComponent<UITexture>();
        UIEventListener.Get(getBtn, true).onClick = OnClickGetBn;
    }

    protected override void OnShow()
    {
        base.OnShow();
        NetworkUpdater.Instance.HttpReqSignActivityList(GetSignActivityList,1);
        // A request left from an earlier show is cancelled before a new one starts, so only one
        // load can assign the texture.
        if(loader != null)
            loader.Cancel(OnLoaded);
        // The background is downloaded once; later shows reuse the texture already on the widget.
        if (bgTexture.mainTexture == null)
        {
            loader = HttpLoader.GetInstance("activity_images/sc_beijing.png", true);
            loader.Request(OnLoaded, 0);
        }
        // The cached state draws the button at once, before the server reply from the call below
        // overwrites it: 0 shows the recharge look, and any other value shows the claim look.
        if (ActivityCtrl.Instance.GetFirstRechargeState() == 0)
        {
            getButtonSp.spriteName = "sc_anniu";
            getText.text = "前往充值";
        }
        else
        {
            getButtonSp.spriteName = "g-shangchuanluyin1";
            getText.text = "领取";
        }
        NetworkUpdater.Instance.HttpGetVivoFistPayState(GetFirstRecharge);
    }
    //领取状态0 未领 1领取 2不可领取
    private void GetFirstRecharge(JsonData json)
    {
        // Every server callback in this panel closes OperatingPanel first, whatever the result.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        // Any result other than 1 leaves the cached state and the button as they were.
        int result = int.Parse(json["result"].ToString());

        if(result == 1)
        {
            int status = int.Parse(json["status"].ToString());
            // Stored before branching, so OnClickGetBn acts on the server's value rather than the
            // older cached one.
            ActivityCtrl.Instance.SetFirstRechargeState(status);
            if(status == 0)
            {
                getButtonSp.spriteName = "sc_anniu";
                getText.text = "前往充值";
            }
            else if (status == 1)
            {
                getButtonSp.spriteName = "g-shangchuanluyin1";
                getText.text = "领取";
            }
            else
            {
                // Any status other than 0 or 1, such as 2 (no longer claimable), closes the panel
                // instead of drawing a button.
                OnCloseBtnClick(null);
            }
        }
    }
    private void GetSignActivityList(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString());
        if(result == 1)
        {
            
        }

    }

    private void OnLoaded(WWW www)
    {
        // Cleared before use, so a later OnShow does not cancel a request that has already
        // finished.
        loader = null;

        bgTexture.mainTexture = www.texture;
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Detaches the click handlers set in Init.
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(getBtn, true).onClick = null;
        closeBtn = null;
    }

    private void OnClickGetBn(GameObject go)
    {
        // Only state 0 leads to recharge; states 1 and 2 both send the reward request.
        if (ActivityCtrl.Instance.GetFirstRechargeState() == 0)
        {
            ClickGoRecharge();
        }
        else
        {
            OnGetRewardClick();
        }
    }

    private void ClickGoRecharge()
    {
        // Closes this panel before opening MagicRoomPanel, passing it 1.
        OnCloseBtnClick(null);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MagicRoomPanel, 1);
    }

    private void OnGetRewardClick()
    {
        NetworkUpdater.Instance.HttpGetVivoFistPay(GetReward);
    }

    private void GetReward(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString());
        if(result == 1)
        {
            List<ActivityAwardVO> awardList = new List<ActivityAwardVO>();
            // Each entry of the award array becomes one ActivityAwardVO read by key; an array of
            // three entries gives three popup items.
            JsonData list = json["award"];
            for(int i=0;i<list.Count;i++)
            {
                ActivityAwardVO vo = new ActivityAwardVO();
                vo.Change(list[i]);
                awardList.Add(vo);
            }
            // A successful reply with an empty award list leaves the panel open and the state
            // unchanged.
            if (awardList.Count > 0)
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, awardList);
                 OnCloseBtnClick(null);
                // State 2 makes a reopened panel close itself once the server also reports a
                // status other than 0 or 1.
                ActivityCtrl.Instance.SetFirstRechargeState(2);
            }
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("领取失败!", PopType.Common);
        }
    }
}

public class ActivityAwardVO
{
    public int type;
    public int value;
    public int start_time;
    public int end_time;

    /// <summary>
    /// Stays -1 when an entry is filled by Change; only Change2 sets it.
    /// </summary>
    public int passtype = -1;
    public System.DateTime endTime;

    public ActivityAwardVO()
    {

    }

    public void Change(JsonData json)
    {
        type = int.Parse(json["type"].ToString());
        value = int.Parse(json["value"].ToString());
        start_time = int.Parse(json["start_time"].ToString());
        end_time = int.Parse(json["end_time"].ToString());
    }

    //通关记录
    public static ActivityAwardVO Change2(JsonData json)
    {
        ActivityAwardVO vo = new ActivityAwardVO();
        vo.type = int.Parse(json[0].ToString());
        vo.value = int.Parse(json[1].ToString());
        vo.passtype = int.Parse(json[2].ToString());
        vo.endTime = System.DateTime.Parse(json[3].ToString());

        return vo;
    }
}

public class ActivityButtonCtrl
{
    /// <summary>
    /// Zero means no countdown timer is pending.
    /// </summary>
    private uint timeId1;

    private int actId;
    private GameObject bn;
    private ActivityVO vo;

    public ActivityButtonCtrl(int id,GameObject bn)
    {
        this.actId = id;
        this.bn = bn;
    }

    public void SetBn(GameObject bn)
    {
        this.bn = bn;
    }

    public void HideBn()
    {
        if(bn != null)
        {
            bn.SetActive(false);
        }
        else
        {
            Debug.Log("this.bn == null");
        }
    }

    //倒计时
    public void GetGetServerTimestampCallBack(JsonData obj)
    {
        int timestamp = int.Parse(obj["timestamp"].ToString());
        int timestamp2 = MathUtil.GetTimestamp();
        // Offset is server minus local seconds; a server time of 1000 and a local time of 990 give
        // 10.
        CommonValue.TimestampOffset = timestamp - timestamp2;
        System.DateTime now = MathUtil.GetDateTime(timestamp);
        CalTime2(now);
    }

    public void CalTime(ActivityVO vo)
    {
        this.vo = vo;
        NetworkUpdater.Instance.HttpReqGetServerTimestamp(GetGetServerTimestampCallBack, LocalDataMgr.UID);
    }



    /// <summary>
    /// Needs vo set by CalTime; before the start it waits, between start and end it shows the
    /// button, and after the end it changes nothing.
    /// </summary>
    private void CalTime2(System.DateTime now)
    {
        System.DateTime startDateTime = MathUtil.GetDateTime(vo.start_time);
        Debug.Log("活动开启时间:" + startDateTime + "," + now);
        if (now < startDateTime)
        {
            int timeDiff = MathUtil.GetDateTimeDiff(now, startDateTime);
            if (timeDiff <= 0)
            {
                Debug.LogError("检测到时间计算错误," + vo.id);
                return;
            }
            // Deletes any earlier countdown, so repeated CalTime calls leave only one timer.
            if (timeId1 != 0)
                TimerHeap.DelTimer(timeId1);
            // Fires first after timeDiff seconds, 90 giving 90000 ms; Time1CallBack deletes the
            // timer on that first fire.
            timeId1 = TimerHeap.AddTimer((uint) (timeDiff*1000), 1000, Time1CallBack);

        }
        else
        {
            System.DateTime endDateTime = MathUtil.GetDateTime(vo.end_time);
            Debug.Log("活动结束时间:" + endDateTime);
            if (now > endDateTime)
            {
                Debug.LogError("检测到活动时间超时," + vo.id);
                return;
            }
            ShowActivityBtn();
        }
    }

    private void Time1CallBack()
    {
        TimerHeap.DelTimer(timeId1);
        timeId1 = 0;
        ShowActivityBtn();
    }

    private void ShowActivityBtn()
    {
        if(bn != null)
        {
            bn.SetActive(true);
        }
        else
        {
            Debug.LogError("ShowActivityBtn() bn == null");
        }
    }

    /// <summary>
    /// 显示特效
    /// </summary>
    /// <param name="show">true显示</param>
    public void ShowEffect(bool show,int id)
    {
        Debug.Log("ShowEffect()"+show + "," + id);
        // Only id 1001 has an effect to toggle; other ids do nothing.
        if (id == 1001)  //限时活动
        {
            if (bn != null)
            {
                var effect = bn.transform.GetChild(1);
                if(effect!= null)
                {
                    // Always turned off first and turned back on only when show is true, so false
                    // hides it.
                    effect.gameObject.SetActive(false);
                    if(show)
                        effect.gameObject.SetActive(true);
                }
            }
        }
    }
}

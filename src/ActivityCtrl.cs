/*
 * Drives the activity buttons in an entry grid and keeps the server's activity data for the
 * activity panels. UpdateActivityBtn(GameObject) finds three child buttons and prepares each one.
 * The list button requests the activity list, and that reply can chain up to two info requests
 * that set the button effect. The second button waits for two config loads and then checks channel
 * and date. The third button appears only on one channel and depends on a first-recharge state
 * request. The HTTP callbacks fill shared dictionaries (idDic, activityDic, actInfoDic), which
 * later GetActivityInfo, GetInfo and GetActivityReward calls read, and they report back through
 * the public delegates.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ActivityCtrl
{
    public delegate void GetActivityInfoFinish(int id);

    public delegate void GetActivityListFinish(bool result);

    public delegate void GetActivityRewardFinish(int id);

    /// <summary>
    /// Lazily created singleton with no locking, so it assumes single-threaded access from Unity's
    /// main thread.
    /// </summary>
    private static ActivityCtrl _instance;

    public GetActivityInfoFinish onGetActivityInfoFinish;

    public GetActivityRewardFinish onGetActivityRewardFinish;

    public GetActivityListFinish onGetActivityListFinish;

    /// <summary>
    /// Button controllers keyed by activity type, or by subtype for type-0 activities, matching the
    /// keys used in activityDic.
    /// </summary>
    private Dictionary<int, ActivityButtonCtrl> actBnCtrlDic = new Dictionary<int, ActivityButtonCtrl>();

    /// <summary>
    /// Latest detail reply per subtype. Each new reply replaces the stored one, so GetInfo always
    /// returns the most recent server data.
    /// </summary>
    private Dictionary<int, ActivityInfoVO> actInfoDic = new Dictionary<int, ActivityInfoVO>();

    /// <summary>
    /// Grouped activity list from the last list reply. It is cleared on every successful reply
    /// before being rebuilt.
    /// </summary>
    private Dictionary<int, List<ActivityVO>> activityDic = new Dictionary<int, List<ActivityVO>>();

    private GameObject activityGrid;

    private UIGrid uigrid;

    private GameObject zhongqiuBn;

    private GameObject firstRechargeBn;

    private TweenScale ts;

    private int firstRechargeState;

    /// <summary>
    /// Maps subtype to server activity id. When a subtype repeats in one list reply, the last entry
    /// wins. Info and reward requests use it to turn a subtype into the id the server expects.
    /// </summary>
    private Dictionary<int, int> idDic = new Dictionary<int, int>();

    /// <summary>
    /// One-shot flag set by GetLoginAward and consumed by GetIsFirst.
    /// </summary>
    private bool first;

    public static ActivityCtrl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ActivityCtrl();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Expects children named activityBtn, activityBtn2 and activityBtn3 under the grid. Each is
    /// hidden first and shown later only by its own async check. The grid and UIGrid stored here
    /// are used by later callbacks to reposition.
    /// </summary>
    public void UpdateActivityBtn(GameObject activityGrid)
    {
        this.activityGrid = activityGrid;
        uigrid                  = activityGrid.GetComponent<UIGrid>();
        GameObject bn;
        bn = activityGrid.transform.Find("activityBtn").gameObject;
        UpdateActivityBtn(bn, 1001);
        bn = activityGrid.transform.Find("activityBtn2").gameObject;
        UpdateActivity2Btn(bn, 1);
        bn = activityGrid.transform.Find("activityBtn3").gameObject;
        UpdateActivity3Btn(bn);
    }

    /// <summary>
    /// Re-binding an existing controller to the new GameObject keeps its state when the grid is
    /// rebuilt. Clearing onClick before assigning it prevents duplicate handlers.
    /// </summary>
    private void UpdateActivityBtn(GameObject bn, int id)
    {
        bn.SetActive(false);
        if (actBnCtrlDic.ContainsKey(id))
        {
            actBnCtrlDic[id].SetBn(bn);
        }
        else
        {
            actBnCtrlDic.Add(id, new ActivityButtonCtrl(id, bn));
        }

        GetActivityList();
        if (id == 1001)
        {
            UIEventListener.Get(bn, true).onClick = null;
            UIEventListener.Get(bn, true).onClick = OnActivityBtnClick;
        }
    }

    /// <summary>
    /// Shows the operating panel while ActivityOpenConfig and then ActivityAwardConfig load one
    /// after the other. LoadAwardFinish closes the panel and only then wires the click, so the
    /// button never responds before both configs exist.
    /// </summary>
    private void UpdateActivity2Btn(GameObject bn, int id)
    {
        bn.SetActive(false);
        if (id == 1)
        {
            zhongqiuBn = bn;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            ActivityOpenConfig.LoadXml(LoadOpenFinish);
        }
    }

    private void LoadOpenFinish()
    {
        ActivityAwardConfig.LoadXml(LoadAwardFinish);
    }

    private void LoadAwardFinish()
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        UIEventListener.Get(zhongqiuBn, true).onClick = null;
        UIEventListener.Get(zhongqiuBn, true).onClick = OnActivity2BtnClick;
        CheckZhongqiu();
    }

    public int GetFirstRechargeState()
    {
        return firstRechargeState;
    }

    /// <summary>
    /// Relies on firstRechargeBn and ts having been set by UpdateActivity3Btn, which only happens
    /// when the channel check there matches. On other channels both are null.
    /// </summary>
    public void SetFirstRechargeState(int state)
    {
        firstRechargeState = state;
        // State 2 hides the button and state 1 starts the scale tween as a claim hint. Any other
        // value only updates the stored state.
        if (state == 2) //已完成
        {
            firstRechargeBn.SetActive(false);
        }
        else if (state == 1) //可领取
        {
            ts.enabled = true;
        }
    }

    private void UpdateActivity3Btn(GameObject bn)
    {
        bn.SetActive(false);
        // The channel name is lowercased before the comparison, so any casing of the channel
        // matches.
        if (CommonValue.ChannelName.ToLower().Equals("vivo"))
        {
            firstRechargeBn                = bn;
            ts                             = bn.transform.Find("sp").GetComponent<TweenScale>();
            ts.enabled                     = false;
            NetworkUpdater.Instance.HttpGetVivoFistPayState(GetFirstRecharge);
            UIEventListener.Get(firstRechargeBn, true).onClick = null;
            UIEventListener.Get(firstRechargeBn, true).onClick = OnActivity3BtnClick;
        }
    }

    private void OnActivity3BtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.Activity3Panel);
    }

    /// <summary>
    /// Shows the button only for states 0 and 1, then asks the grid to reposition so the newly
    /// visible button gets laid out. Only state 1 also starts the tween.
    /// </summary>
    private void GetFirstRecharge(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            firstRechargeState = int.Parse(json["status"].ToString());
            //0未充值,1可领取,2已领取
            if (firstRechargeState == 0 || firstRechargeState == 1)
            {
                firstRechargeBn.SetActive(true);
                uigrid.repositionNow = true;
                if (firstRechargeState == 1)
                {
                    ts.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// platfor_list works as an exclusion list. The button is a candidate when the list is empty or
    /// when the lowercased channel is absent from it. For example, the list ["a"] with channel "b"
    /// gives show = true, while channel "a" keeps the button hidden.
    /// </summary>
    private void CheckZhongqiu()
    {
        var config         = ActivityOpenConfig.Get(1);
        if (config == null)
        {
            Debug.LogError("获取活动1为空");
            return;
        }
        var show           = false;
        if (config.platfor_list.Count == 0)
        {
            show = true;
        }
        else if (!config.platfor_list.Contains(CommonValue.ChannelName.ToLower()))
        {
            show = true;
        }
        if (show)
        {
            var data = MathUtil.GetDateTime(MathUtil.GetServerTimestamp());
            // Both bounds are exclusive. A server time exactly equal to start_time or end_time
            // keeps the button hidden.
            if (data.CompareTo(config.start_time) > 0
                && data.CompareTo(config.end_time) < 0)
            {
                zhongqiuBn.SetActive(true);
                NetworkUpdater.Instance.HttpReqSignActivityList(GetSignActivityList, 1);
            }
        }
        // Repositions even when nothing was shown, so the grid closes the gap left by the hidden
        // button.
        uigrid.repositionNow = true;
    }

    private void GetSignActivityList(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            var num                 = int.Parse(json["sign_num"].ToString());
            var sum                 = 0;
            // ActivityAwardConfig.Get is dereferenced directly, so award entries 1001 and 1002
            // must exist in the loaded config.
            if (num >= ActivityAwardConfig.Get(1002).need_days)
            {
                sum++;
            }
            if (num >= ActivityAwardConfig.Get(1001).need_days)
            {
                sum++;
            }
            var list                = json["activity_id_list"];
        }
    }

    private void OnActivityBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ActivityPanel);
    }

    private void OnActivity2BtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.Activity2Panel);
        // Child index 1 of the button is hidden on the first click after it is visible. This
        // depends on the button prefab's child order.
        if (zhongqiuBn.transform.GetChild(1).gameObject.activeSelf)
        {
            zhongqiuBn.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void ShowBnEffect(bool show, int type)
    {
        Debug.Log("ShowBnEffect()" + show + "," + type);
        if (actBnCtrlDic.ContainsKey(type))
        {
            actBnCtrlDic[type].ShowEffect(show, type);
        }
    }

    private void GetActivityList()
    {
        NetworkUpdater.Instance.HttpReqActivityList(OnHttpResultGetList);
    }

    /// <summary>
    /// Always invokes onGetActivityListFinish. It passes false on a failed reply, on the ended code
    /// 20070, or when the list is empty, and true only when at least one group was built.
    /// </summary>
    private void OnHttpResultGetList(JsonData json)
    {
        var result = false;
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var r = int.Parse(json["result"].ToString());
        if (r == 1)
        {
            activityDic.Clear();
            var list = json["list"];
            for (var i = 0; i < list.Count; i++)
            {
                var data = list[i];
                var vo   = new ActivityVO();
                vo.Change(data);
                // idDic is filled for every entry before grouping, so ids stay resolvable even for
                // entries whose group has no button.
                if (idDic.ContainsKey(vo.subtype))
                {
                    idDic[vo.subtype] = vo.id;
                }
                else
                {
                    idDic.Add(vo.subtype, vo.id);
                }
                // Type-0 entries stand alone under their subtype key. Add throws on a repeat, so
                // each type-0 subtype must appear once per reply. Other entries are grouped under
                // their type. For example, entries (type 1001, subtype 10001) and (type 1001,
                // subtype 10002) both land in activityDic[1001], in reply order.
                if (vo.type == 0)
                {
                    activityDic.Add(vo.subtype, new List<ActivityVO>());
                    activityDic[vo.subtype].Add(vo);
                }
                else
                {
                    if (activityDic.ContainsKey(vo.type))
                    {
                        activityDic[vo.type].Add(vo);
                    }
                    else
                    {
                        activityDic.Add(vo.type, new List<ActivityVO>());
                        activityDic[vo.type].Add(vo);
                    }
                }
            }
            if (activityDic.Count > 0)
            {
                result = true;
                List<ActivityVO> alist = null;
                // Only groups that have a button controller get CalTime with their first entry.
                // The loop breaks at key 1001, so keys enumerated after it are not visited.
                foreach (var type in activityDic.Keys)
                {
                    if (actBnCtrlDic.ContainsKey(type))
                    {
                        alist = activityDic[type];
                        actBnCtrlDic[type].CalTime(alist[0]);
                        if (type == 1001)
                        {
                            var time = MathUtil.GetServerTimestamp();
                            // Requests detail only while the first 1001 entry is running, with
                            // start inclusive and end exclusive. The result chain then continues
                            // in GetActivityInfo1.
                            if (time >= alist[0].start_time && time < alist[0].end_time)
                            {
                                //获取活动数据
                                NetworkUpdater.Instance.HttpReqActivityInfo(GetActivityInfo1, alist[0].id);
                            }
                            break; //只处理积分孔明灯活动
                        }
                    }
                }
            }
        }
        else if (r == 20070)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("活动已结束！");
        }
        if (onGetActivityListFinish != null)
        {
            onGetActivityListFinish(result);
        }
    }

    /// <summary>
    /// Handles the first 1001 entry's detail. If that entry's countdown is over and its status is
    /// 0, the button effect turns on. Either way, a second 1001 entry, if present, is fetched next
    /// through GetActivityInfo2.
    /// </summary>
    private void GetActivityInfo1(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var res = int.Parse(json["result"].ToString());
        if (res == 1)
        {
            var info = new ActivityInfoVO();
            info.Change(json);
            if (actInfoDic.ContainsKey(info.subtype))
            {
                actInfoDic[info.subtype] = info;
            }
            else
            {
                actInfoDic.Add(info.subtype, info);
            }
            //活动倒计时结束,有可以领取的奖励
            if (info.status == 0 && info.left_time <= 0)
            {
                // Indexes actBnCtrlDic without a check, so a controller must exist for info.type.
                actBnCtrlDic[info.type].ShowEffect(true, info.type);
            }
            List<ActivityVO> vo = null;
            if (activityDic.ContainsKey(1001))
            {
                vo = activityDic[1001];
            }
            if (vo != null && vo.Count > 1)
            {
                NetworkUpdater.Instance.HttpReqActivityInfo(GetActivityInfo2, vo[1].id);
            }
        }
        else if (res == 20070)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("活动已结束！");
            if (actBnCtrlDic.ContainsKey(1001))
            {
                actBnCtrlDic[1001].HideBn();
            }
            else
            {
                Debug.Log("not contains 1001");
            }
        }
    }

    /// <summary>
    /// Decides the final effect state for the 1001 button from both subtypes 10001 and 10002. The
    /// effect turns on if this reply is claimable. Otherwise it checks the stored info of the other
    /// subtype.
    /// </summary>
    private void GetActivityInfo2(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var res = int.Parse(json["result"].ToString());
        if (res == 1)
        {
            var info = new ActivityInfoVO();
            info.Change(json);
            if (actInfoDic.ContainsKey(info.subtype))
            {
                actInfoDic[info.subtype] = info;
            }
            else
            {
                actInfoDic.Add(info.subtype, info);
            }
            //活动倒计时结束,有可以领取的奖励
            if (info.status == 0 && info.left_time <= 0)
            {
                actBnCtrlDic[info.type].ShowEffect(true, info.type);
            }
            else
            {
                // Picks the sibling subtype. Subtype 10001 maps to 10002, and any other subtype,
                // including 10002, maps to 10001. For example, a reply for 10002 with left_time 30
                // checks stored 10001. If that one has status 0 and left_time 0, the effect turns
                // on.
                var subType = 10001;
                if (info.subtype == 10001)
                {
                    subType = 10002;
                }
                var info2   = GetInfo(subType);
                if (info2 == null)
                {
                    actBnCtrlDic[info.type].ShowEffect(false, info.type);
                }
                else
                {
                    if (info2.status == 0 && info2.left_time <= 0)
                    {
                        actBnCtrlDic[info.type].ShowEffect(true, info.type);
                    }
                    else
                    {
                        actBnCtrlDic[info.type].ShowEffect(false, info.type);
                    }
                }
            }
        }
        else if (res == 20070)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("活动已结束！");
            if (actBnCtrlDic.ContainsKey(1001))
            {
                actBnCtrlDic[1001].HideBn();
            }
            else
            {
                Debug.Log("not contains 1001");
            }
        }
    }

    /// <summary>
    /// Translates a subtype to its server id through idDic. When the subtype is missing, it only
    /// logs and still sends the raw subtype value as the id.
    /// </summary>
    public void GetActivityInfo(int subtype)
    {
        if (idDic.ContainsKey(subtype))
        {
            subtype = idDic[subtype];
        }
        else
        {
            Debug.LogError("actInfoDic.ContainsKey " + subtype);
        }
        NetworkUpdater.Instance.HttpReqActivityInfo(OnHttpResultGetInfo, subtype);
    }

    /// <summary>
    /// Stores the reply under info.subtype and reports that subtype, not the id that was requested,
    /// to onGetActivityInfoFinish. Listeners should then read it back with GetInfo.
    /// </summary>
    private void OnHttpResultGetInfo(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            var info = new ActivityInfoVO();
            info.Change(json);
            if (actInfoDic.ContainsKey(info.subtype))
            {
                actInfoDic[info.subtype] = info;
            }
            else
            {
                actInfoDic.Add(info.subtype, info);
            }
            if (onGetActivityInfoFinish != null)
            {
                onGetActivityInfoFinish(info.subtype);
            }
        }
        else if (result == 20070)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("活动已结束！");
            if (actBnCtrlDic.ContainsKey(1001))
            {
                actBnCtrlDic[1001].HideBn();
            }
            else
            {
                Debug.Log("not contains 1001");
            }
        }
    }

    /// <summary>
    /// Returns null when no detail reply has been stored for the subtype.
    /// </summary>
    public ActivityInfoVO GetInfo(int subtype)
    {
        if (actInfoDic.ContainsKey(subtype))
        {
            return actInfoDic[subtype];
        }
        return null;
    }

    /// <summary>
    /// Same id translation as GetActivityInfo, but a missing subtype is sent unchanged without
    /// logging.
    /// </summary>
    public void GetActivityReward(int subtype)
    {
        if (idDic.ContainsKey(subtype))
        {
            subtype                = idDic[subtype];
        }
        NetworkUpdater.Instance.HttpReqActivityReward(OnHttpResultGetReward, subtype);
    }

    /// <summary>
    /// Every branch reads subtype from the reply, so the server must include it on success and on
    /// code 20070.
    /// </summary>
    private void OnHttpResultGetReward(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var result             = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            var subType        = int.Parse(json["subtype"].ToString());
            if (onGetActivityRewardFinish != null)
            {
                onGetActivityRewardFinish(subType);
            }
        }
        else if (result == 20070)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("活动已结束！");
            var subType        = int.Parse(json["subtype"].ToString());
            // Hiding needs a stored detail reply to know which controller key applies. Without
            // one, the method returns after the message. The key rule matches the grouping in
            // OnHttpResultGetList: subtype for type 0, type otherwise.
            var info           = GetInfo(subType);
            if (info == null)
            {
                return;
            }
            if (info.type == 0)
            {
                if (actBnCtrlDic.ContainsKey(info.subtype))
                {
                    actBnCtrlDic[info.subtype].HideBn();
                }
            }
            else
            {
                if (actBnCtrlDic.ContainsKey(info.type))
                {
                    actBnCtrlDic[info.type].HideBn();
                }
            }
        }
        else if (result == 20073)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("奖励已被领完，请明天再来！");
        }
    }

    /// <summary>
    /// The flag is stored before the request and consumed when the reply arrives, so a second call
    /// made before the reply overwrites it.
    /// </summary>
    public void GetLoginAward(bool isFist)
    {
        first = isFist;
        NetworkUpdater.Instance.HttpReqLoginAward(OnHttpReqLoginAward);
    }

    /// <summary>
    /// Returns the flag and clears it. Only the first call after GetLoginAward(true) returns true.
    /// </summary>
    public bool GetIsFirst()
    {
        var f = first;
        if (first)
        {
            first = false;
        }
        return f;
    }

    /// <summary>
    /// When no award popup is shown, either because the request failed or the award list was empty,
    /// and this is the first login request, the method sends CLIENT_IS_READY directly. The award
    /// popup path skips that message here.
    /// </summary>
    private void OnHttpReqLoginAward(JsonData json)
    {
        var show                   = false;
        var result                 = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            var awards             = new List<ActivityAwardVO>();
            var list               = json["award"];
            for (var i = 0; i < list.Count; i++)
            {
                var data           = new ActivityAwardVO();
                data.Change(list[i]);
                awards.Add(data);
            }
            if (awards.Count > 0)
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, awards);
                show               = true;
            }
        }
        if (!show && GetIsFirst())
        {
            var ctrl          = new GameCtrlBase();
            ctrl.SendMessage(GameEvent.CLIENT_IS_READY);
        }
    }
}

/// <summary>
/// Detail reply for one activity, filled by Change. Fields mirror the reply keys one to one.
/// </summary>
public class ActivityInfoVO
{
    public int id;

    public int type;

    public int subtype;

    public string desc;

    public int start_time;

    public int end_time;

    public int left; //剩余个数

    public int sum;

    public int status;

    public int left_time; //领取时间剩余

    public List<ActivityAwardVO> award;

    /// <summary>
    /// Every key read here must be present, and numeric fields must parse with int.Parse, which
    /// throws on bad text. The award list is rebuilt on each call rather than appended to.
    /// </summary>
    public void Change(JsonData json)
    {
        id         = int.Parse(json["id"].ToString());
        type       = int.Parse(json["type"].ToString());
        subtype    = int.Parse(json["subtype"].ToString());
        desc       = json["desc"].ToString();
        start_time = int.Parse(json["start_time"].ToString());
        end_time   = int.Parse(json["end_time"].ToString());
        left       = int.Parse(json["left"].ToString());
        sum        = int.Parse(json["sum"].ToString());
        status     = int.Parse(json["status"].ToString());
        left_time  = int.Parse(json["left_time"].ToString());
        award      = new List<ActivityAwardVO>();
        var list   = json["award"];
        for (var i = 0; i < list.Count; i++)
        {
            var data = new ActivityAwardVO();
            data.Change(list[i]);
            award.Add(data);
        }
    }
}

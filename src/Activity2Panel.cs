/*
 * Displays a sign-in activity with two rewards, IDs 1002 and 1001, and each one becomes claimable
 * once the player's sign-in count reaches that reward's need_days. OnShow disables both buttons,
 * requests the sign-in state for activity 1, and loads the background image if none is set yet.
 * GetSignActivityList turns the reply into a progress text and one of three button states per
 * reward through SetHasGet. SetHasGet calls SetBnEnable to toggle both the collider and the sprite
 * of a button. Each claim button disables itself and sends a reward request, and its reply handler
 * shows the awards and marks the reward as claimed.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;


public class Activity2Panel : Mediator
{
    GameObject closeBtn;
    GameObject getRewardSweetBtn;
    BoxCollider getRewardSweetButton;
    UILabel rewardSweetText;
    UISprite getRewardSweetButtonSp;
    GameObject getRewardSkinBtn;
    BoxCollider getRewardSkinButton;
    UILabel rewardSkinText;
    UISprite getRewardSkinButtonSp;
    UILabel activityDuration;//时间
    UILabel sweetRemain;//糖果倒计时
    UILabel skinRemain;//皮肤倒计时


    uint timeId1;
    int left_time;
    UITexture bgTexture;
    GameObject goSign;
    #region BC

    public override void Init()
    {
        closeBtn = GetChild("close");
        getRewardSweetBtn = GetChild("bn1");
        getRewardSweetButton = getRewardSweetBtn.GetComponent<BoxCollider>();
        getRewardSweetButtonSp = getRewardSweetBtn.GetComponent<UISprite>();
        rewardSweetText = GetChild("bn1/Label1").GetComponent<UILabel>();

        getRewardSkinBtn = GetChild("bn2");
        getRewardSkinButton = getRewardSkinBtn.GetComponent<BoxCollider>();
        getRewardSkinButtonSp = getRewardSkinBtn.GetComponent<UISprite>();
        rewardSkinText = GetChild("bn2/Label2").GetComponent<UILabel>();

        activityDuration = GetChild("duration").GetComponent<UILabel>();
        sweetRemain = GetChild("count1").GetComponent<UILabel>();
        skinRemain = GetChild("count2").GetComponent<UILabel>();
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(getRewardSweetBtn).onClick = OnGetRewardSweetBtnClick;
        UIEventListener.Get(getRewardSkinBtn).onClick = OnGetRewardSkinBtnClick;

        bgTexture = GetChild("Texture").GetComponent<UITexture>();
        goSign = GetChild("goLb");
        UIEventListener.Get(goSign).onClick = ClickGoSign;

    }

    protected override void OnShow()
    {
        base.OnShow();
        // Both buttons start disabled, so nothing can be claimed before the server reply sets
        // their real state.
        this.SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
        this.SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
        NetworkUpdater.Instance.HttpReqSignActivityList(GetSignActivityList, 1);

        var node = ActivityOpenConfig.Get(1);
        // The end date comes from the config for activity 1 and is formatted as month and day
        // after the fixed prefix text.
        activityDuration.text = "活动时间：即日起至2017年" + node.end_time.ToString("M月d日");

        // A request still pending from an earlier show is cancelled before a new one can start.
        if (loader != null)
        {
            loader.Cancel(OnLoaded);
        }
        // The image is fetched only when no texture is set, so one loaded during an earlier show
        // is reused.
        if (bgTexture.mainTexture == null)
        {
            loader = HttpLoader.GetInstance("activity_images/h-zhongqiuhuoqin.png", true);
            loader.Request(OnLoaded, 0);
        }
    }

    void GetSignActivityList(JsonData json)
    {
        // The operating panel is closed before the result is checked, so it closes whether or not
        // the request succeeded.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var result = int.Parse(json["result"].ToString());
        // Any result other than 1 leaves both buttons disabled, as OnShow set them.
        if (result == 1)
        {
            var num = int.Parse(json["sign_num"].ToString());
            var dayNum = num;
            // The count is capped at need_days for display. With need_days 7, a count of 9 shows
            // (7/7) and makes the reward claimable, while a count of 3 shows (3/7) and marks it
            // unfinished.
            if (dayNum >= ActivityAwardConfig.Get(1002).need_days)
            {
                dayNum = ActivityAwardConfig.Get(1002).need_days;
                SetHasGet(1002, false, true);
            }
            else
            {
                SetHasGet(1002, false, false);
            }
            // Index 1 appears twice, so the required day count fills both the label and the
            // denominator.
            sweetRemain.text = string.Format("累计签到{1}天  ({0}/{1})", dayNum, ActivityAwardConfig.Get(1002).need_days);

            // num is read again because dayNum may have been capped for the first reward.
            dayNum = num;
            if (dayNum >= ActivityAwardConfig.Get(1001).need_days)
            {
                dayNum = ActivityAwardConfig.Get(1001).need_days;
                SetHasGet(1001, false, true);
            }
            else
            {
                SetHasGet(1001, false, false);
            }

            skinRemain.text = string.Format("累计签到{1}天  ({0}/{1})", dayNum, ActivityAwardConfig.Get(1001).need_days);

            // Rewards already claimed are listed here and handled last, so their claimed state
            // overrides the claimable state set above.
            var ary = json["activity_id_list"];
            for (int i = 0; i < ary.Count; i++)
            {
                var activityId = int.Parse(ary[i]["activity_id"].ToString());
                SetHasGet(activityId, true, true);
            }
        }
    }

    HttpLoader loader;
    /// <summary>
    /// Clearing loader records that no request is pending, so OnShow has nothing to cancel next
    /// time.
    /// </summary>
    void OnLoaded(WWW www)
    {
        loader = null;
        bgTexture.mainTexture = www.texture;
    }

    void ClickGoSign(GameObject go)
    {
        // Closes this panel before opening the sign panel.
        OnCloseBtnClick(null);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignPanel, null);
    }

    /// <summary>
    /// hasget takes priority over canget. A claimed reward disables its button, a claimable one
    /// enables it, and otherwise the button shows unfinished and stays disabled. IDs other than
    /// 1002 and 1001 are ignored.
    /// </summary>
    void SetHasGet(int id, bool hasget, bool canget)
    {
        if (id == 1002)
        {
            if (hasget)
            {
                rewardSweetText.text = "已领取";
                SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
            }
            else if (canget)
            {
                rewardSweetText.text = "领取";
                SetBnEnable(true, getRewardSweetButton, getRewardSweetButtonSp);
            }
            else
            {
                rewardSweetText.text = "未完成";
                SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
            }
        }
        else if (id == 1001)
        {
            if (hasget)
            {
                rewardSkinText.text = "已领取";
                SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
            }
            else if (canget)
            {
                rewardSkinText.text = "领取";
                SetBnEnable(true, getRewardSkinButton, getRewardSkinButtonSp);
            }
            else
            {
                rewardSkinText.text = "未完成";
                SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
            }
        }
    }

    /// <summary>
    /// 设置按钮的可用性
    /// </summary>
    void SetBnEnable(bool show, BoxCollider bn, UISprite sp)
    {
        // Disabling the collider stops click events, while the sprite swap changes only the look.
        bn.enabled = show;
        if (show)
        {
            sp.spriteName = "g-shangchuanluyin1";
        }
        else
        {
            sp.spriteName = "g-shangchuanluyin2";
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }
    #endregion BC
    protected override void OnDispose()
    {
        base.OnDispose();

        // Handlers are detached before the references are dropped.
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(getRewardSweetBtn).onClick = null;
        UIEventListener.Get(getRewardSkinBtn).onClick = null;

        closeBtn = null;
        getRewardSweetBtn = null;
        getRewardSweetButton = null;

        getRewardSkinBtn = null;
        getRewardSkinButton = null;

        activityDuration = null;
        sweetRemain = null;
        skinRemain = null;
    }

    void OnGetRewardSweetBtnClick(GameObject go=null)
    {
        Debug.Log("点击领取糖果");
        // Disabling the button before the request means a second tap cannot send a duplicate
        // request while the first is waiting.
        this.SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
        NetworkUpdater.Instance.HttpReqSignActivityReward(GetRewarSweet, 1, 1002);
    }

    void GetRewarSweet(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        var result = int.Parse(json["result"].ToString());
        // On success each award entry is converted, and the popup opens only if there is at least
        // one. The reward is then marked claimed. On failure a message is shown and the button
        // stays disabled.
        if (result == 1)
        {
            List<ActivityAwardVO> awards = new List<ActivityAwardVO>();
            JsonData ary = json["award"];
            for (int i = 0; i < ary.Count; i++)
            {
                ActivityAwardVO award = new ActivityAwardVO();
                award.Change(ary[i]);
                awards.Add(award);
            }
            if (awards.Count > 0)
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, awards);
            }
            SetHasGet(1002, true, true);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("领取失败!", PopType.Common);
        }
    }

    void OnGetRewardSkinBtnClick(GameObject go = null)
    {
        Debug.Log("点击领取皮肤");
        this.SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
        NetworkUpdater.Instance.HttpReqSignActivityReward(GetRewarSkin, 1
            , 1001);

    }

    void GetRewarSkin(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        // Same handling as GetRewarSweet, but for reward 1001.
        var result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            List<ActivityAwardVO> awards = new List<ActivityAwardVO>();
            JsonData ary = json["award"];
            for (int i = 0; i < ary.Count; i++)
            {
                ActivityAwardVO award = new ActivityAwardVO();
                award.Change(ary[i]);
                awards.Add(award);
            }
            if (awards.Count > 0)
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, awards);
            }
            SetHasGet(1001, true, true);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("领取失败!", PopType.Common);
        }
    }
}

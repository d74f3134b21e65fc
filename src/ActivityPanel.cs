/*
 * Shows two claimable rewards, subtypes 10001 and 10002, with their remaining counts, the
 * activity's date range and a countdown. OnShow disables both claim buttons, registers
 * GetInfoFinish as the only info callback and requests info for both subtypes. It downloads the
 * background only while none is set. GetInfoFinish sets labels and button states for each subtype
 * and starts a per-second countdown from subtype 10001's left_time. Time1CallBack redraws the
 * countdown and, at zero, re-checks both buttons against cached info. A claim click requests the
 * reward, and GetRewardFinish shows the award popup and requests both infos again so the panel
 * refreshes.
 */
using UnityEngine;
using System;
using System.Text;

//礼物岛面板
public class ActivityPanel : Mediator
{
    private GameObject closeBtn;

    //领糖果
    private GameObject getRewardSweetBtn;
    private BoxCollider getRewardSweetButton;
    //按钮文字提示
    private UILabel rewardSweetText;
    private UISprite getRewardSweetButtonSp;
    //领皮肤
    private GameObject getRewardSkinBtn;
    private BoxCollider getRewardSkinButton;
    private UILabel rewardSkinText;
    private UISprite getRewardSkinButtonSp;
    //倒计时
    private UILabel countdownTime;
    private GameObject timeBar;
    //活动时间
    private UILabel activityDuration;
    //剩余糖果
    private UILabel sweetRemain;
    //剩余皮肤
    private UILabel skinRemain;
    private UILabel gift1;
    private UILabel gift2;
    /// <summary>
    /// Handle of the countdown timer in TimerHeap; 0 means no timer, and every path that deletes
    /// the timer resets it to 0.
    /// </summary>
    private uint timeId1;
    /// <summary>
    /// Seconds left, copied from subtype 10001's info and lowered by one on each Time1CallBack.
    /// </summary>
    private int left_time;
    private UITexture bgTexture;
    /// <summary>
    /// Background request still in progress; OnLoaded clears it, and OnShow cancels it before it
    /// may start another.
    /// </summary>
    private HttpLoader loader;

    public ActivityPanel()
        : base()
    {

    }

    /// <summary>
    /// Finds child objects by path and wires the three click handlers; the paths must match the
    /// panel's hierarchy or the GetComponent calls get nothing to work on.
    /// </summary>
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

        timeBar = GetChild("timebar");
        countdownTime = GetChild("timebar/time").GetComponent<UILabel>();
        activityDuration = GetChild("duration").GetComponent<UILabel>();

        sweetRemain = GetChild("count1").GetComponent<UILabel>();
        skinRemain = GetChild("count2").GetComponent<UILabel>();
        gift1 = GetChild("gift1").GetComponent<UILabel>();
        gift2 = GetChild("gift2").GetComponent<UILabel>();
        bgTexture = GetChild("Texute").GetComponent<UITexture>();

        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(getRewardSweetBtn).onClick = OnGetRewardSweetBtnClick;
        UIEventListener.Get(getRewardSkinBtn).onClick = OnGetRewardSkinBtnClick;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Both buttons start disabled so neither can be pressed before GetInfoFinish has set their
        // state from fresh info.
        SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
        SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);

        // Setting null before += leaves GetInfoFinish as the only subscriber, so showing the panel
        // again does not stack duplicate handlers.
        ActivityCtrl.Instance.onGetActivityInfoFinish = null;
        ActivityCtrl.Instance.onGetActivityInfoFinish += GetInfoFinish;
        // GetInfoFinish gets the subtype as its argument and handles each of the two separately.
        ActivityCtrl.Instance.GetActivityInfo(10001);
        ActivityCtrl.Instance.GetActivityInfo(10002);

        // Cancels a load left over from an earlier show before another may start.
        if (loader != null)
            loader.Cancel(OnLoaded);
        // The background is fetched once; after OnLoaded sets mainTexture, later shows skip the
        // request.
        if (bgTexture.mainTexture == null)
        {
            loader = HttpLoader.GetInstance("activity_images/h-beijing.png", true);
            loader.Request(OnLoaded, 0);
        }
    }

    private void OnLoaded(WWW www)
    {
        loader = null;
        bgTexture.mainTexture = www.texture;
    }

    //领取乐园礼物以及活动的部分信息
    private void GetInfoFinish(int subtype)
    {
        // Works in three passes on the subtype: countdown and dates (10001 only), then claim
        // status, then remaining stock. A later pass can override the text and button state an
        // earlier pass set.
        ActivityInfoVO vo = ActivityCtrl.Instance.GetInfo(subtype);
        if (subtype == 10001)
        {
            // Any existing timer is deleted before a new one is added, so repeated info updates
            // never leave two timers lowering left_time.
            if (vo.left_time > 0)
            {
                left_time = vo.left_time;
                if (timeId1 != 0)
                {
                    TimerHeap.DelTimer(timeId1);
                    timeId1 = 0;
                }
                timeId1 = TimerHeap.AddTimer(0, 1000, Time1CallBack);
            }
            // "M.d" gives month and day without padding, so March 5 to March 12 shows
            // 活动时间:3.5-3.12.
            DateTime dt1 = MathUtil.GetDateTime(vo.start_time);
            DateTime dt2 = MathUtil.GetDateTime(vo.end_time);
            activityDuration.text = "活动时间:" + dt1.ToString("M.d") + "-" + dt2.ToString("M.d");
        }

        if (subtype == 10001)
        {
            // Status 0 means not yet claimed. The button is enabled only if the countdown has
            // already run out; otherwise Time1CallBack enables it when left_time reaches zero.
            if (vo.status == 0)
            {
                rewardSweetText.text = "领取";
                if (vo.left_time > 0)
                {
                    SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
                }
                else
                {
                    SetBnEnable(true, getRewardSweetButton, getRewardSweetButtonSp);
                }
            }
            else
            {
                rewardSweetText.text = "已领取";
                SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);

                // Once this subtype is claimed, effect 1001 is switched off if the other subtype's
                // status is also 1.
                ActivityInfoVO aVo = ActivityCtrl.Instance.GetInfo(10002);

                if (aVo.status == 1)
                {
                    ActivityCtrl.Instance.ShowBnEffect(false, 1001);
                }
            }
        }
        else if (subtype == 10002)
        {
            // Same rules as the 10001 branch, applied to the second button.
            if (vo.status == 0)
            {
                rewardSkinText.text = "领取";

                if (vo.left_time > 0)
                {
                    SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
                }
                else
                {
                    SetBnEnable(true, getRewardSkinButton, getRewardSkinButtonSp);
                }
            }
            else
            {
                rewardSkinText.text = "已领取";
                SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);

                ActivityInfoVO aVo = ActivityCtrl.Instance.GetInfo(10001);
                if (aVo.status == 1)
                {
                    ActivityCtrl.Instance.ShowBnEffect(false, 1001);
                }
            }
        }

        

        // The font is reset to 40 first so that a 32 left from an earlier update does not linger.
        // When left <= 0 the button is forced off whatever the status pass decided, showing 今日已领完
        // at size 32 if unclaimed or 已领取 if claimed.
        if (subtype == 10001)
        {
            rewardSweetText.fontSize = 40;
            // Remaining over total, e.g. left 3 and sum 10 show "3/10".
            sweetRemain.text = vo.left + "/" + vo.sum;
            if (vo.left <= 0)
            {
                if (vo.status == 0)
                {
                    rewardSweetText.text = "今日已领完";
                    rewardSweetText.fontSize = 32;
                }
                else
                {
                    rewardSweetText.text = "已领取";
                }
                SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
                Color color1 = new Color(0.98f, 0.7098f, 0.6353f);
                sweetRemain.color = color1;
            }
            else
            {
                Color color2 = new Color(1f, 1f, 1f);
                sweetRemain.color = color2;
            }
            // Resizes the label to fit its new text and font size.
            rewardSweetText.MakePixelPerfect();
        }
        if (subtype == 10002)
        {
            rewardSkinText.fontSize = 40;
            skinRemain.text = vo.left + "/" + vo.sum;
            if (vo.left <= 0)
            {
                if (vo.status == 0)
                {
                    rewardSkinText.text = "今日已领完";
                    rewardSkinText.fontSize = 32;
                }
                else
                {
                    rewardSkinText.text = "已领取";
                }
                SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);

                Color color1 = new Color(0.98f, 0.7098f, 0.6353f);
                skinRemain.color = color1;
                // With this subtype out of stock and 10001 also at left <= 0, the countdown is
                // stopped, since its end could enable neither button.
                ActivityInfoVO aVo = ActivityCtrl.Instance.GetInfo(10001);
                if (aVo.left <= 0 && timeId1 != 0)
                {
                    TimerHeap.DelTimer(timeId1);
                    timeId1 = 0;
                }

            }
            else
            {
                Color color2 = new Color(1f, 1f, 1f);
                skinRemain.color = color2;
            }
            rewardSkinText.MakePixelPerfect();
        }
    }

    //领取多常久时间回调
    private void Time1CallBack()
    {
        // Called once per timer tick; either finishes the countdown or redraws its label.
        left_time--;
        if (left_time <= 0)
        {
            // At zero the timer is removed and each button is enabled only if its cached status is
            // 0 and left > 0; the countdown label keeps its last text.
            TimerHeap.DelTimer(timeId1);
            timeId1 = 0;

            ActivityInfoVO vo = ActivityCtrl.Instance.GetInfo(10001);
            if (vo != null)
            {
                if (vo.status == 0)
                {
                    if (vo.left > 0)
                    {
                        SetBnEnable(true, getRewardSweetButton, getRewardSweetButtonSp);
                    }
                    else
                    {
                        SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
                    }
                }
                else
                {
                    SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
                }
            }

            vo = ActivityCtrl.Instance.GetInfo(10002);
            if (vo != null)
            {
                if (vo.status == 0)
                {
                    if (vo.left > 0)
                    {
                        SetBnEnable(true, getRewardSkinButton, getRewardSkinButtonSp);
                    }
                    else
                    {
                        SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
                    }
                }
                else
                {
                    SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
                }
            }

        }
        else
        {
            // Hours are always written, but minutes only when at least 60 seconds remain after
            // taking out hours. For example, 3725 gives 01:02:05, 3605 gives 01:05 and 45 gives
            // 00:45, each followed by 后可领取.
            StringBuilder builder = new StringBuilder();
            int time = left_time;
            if (time >= 3600)
            {
                int hour = time / 3600;
                builder.Append(hour.ToString().PadLeft(2, '0'));
                time -= hour * 3600;
                builder.Append(":");
            }
            else
            {
                builder.Append("00:");
            }
            if (time >= 60)
            {
                int minute = time / 60;
                builder.Append(minute.ToString().PadLeft(2, '0'));
                time -= minute * 60;
                builder.Append(":");
            }
            builder.Append(time.ToString().PadLeft(2, '0'));
            builder.Append("后可领取");
            countdownTime.text = builder.ToString();
        }
    }

    //设置领取按钮是否可用
    private void SetBnEnable(bool show, BoxCollider bn, UISprite sp)
    {
        // Disabling the BoxCollider stops the button from getting NGUI events; the sprite name
        // switches between the enabled and disabled look.
        bn.enabled = show;
        if (show)
        {
            sp.spriteName = "g-shangchuanluyin1";
        }
        else {
            sp.spriteName = "g-shangchuanluyin2";
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        // The timer stops while the panel is hidden; OnShow starts it again from fresh info.
        if (timeId1 != 0)
        {
            TimerHeap.DelTimer(timeId1);
            timeId1 = 0;
        }
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        // Removes the click handlers that Init set.
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(getRewardSweetBtn).onClick = null;
        UIEventListener.Get(getRewardSkinBtn).onClick = null;

        closeBtn = null;
        getRewardSweetBtn = null;
        getRewardSweetButton = null;
        getRewardSkinBtn = null;
        getRewardSkinButton = null;
        countdownTime = null;
        activityDuration = null;
        sweetRemain = null;
        skinRemain = null;
        timeBar = null;

        if (timeId1 != 0)
        {
            TimerHeap.DelTimer(timeId1);
            timeId1 = 0;
        }
    }

    private void OnGetRewardSweetBtnClick(GameObject go = null)
    {
        Debug.Log("点击领取糖果");

        ActivityInfoVO vo = ActivityCtrl.Instance.GetInfo(10001);
        // Requests only while the cached status is 0, and disables the button at once so a second
        // click can't send another request while waiting.
        if (vo != null && vo.status == 0)
        {
            // Null-then-add keeps GetRewardFinish as the only reward callback.
            ActivityCtrl.Instance.onGetActivityRewardFinish = null;
            ActivityCtrl.Instance.onGetActivityRewardFinish += GetRewardFinish;
            ActivityCtrl.Instance.GetActivityReward(10001);
            SetBnEnable(false, getRewardSweetButton, getRewardSweetButtonSp);
        }
    }

    private void GetRewardFinish(int subtype)
    {
        if (subtype == 10001)
        {
            Debug.Log("领取糖果成功");

            //添加物品获得后的弹出面板 
            ActivityInfoVO vo = ActivityCtrl.Instance.GetInfo(10001);
            // The popup gets the award list from the cached info for this subtype.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, vo.award);

        }
        else if (subtype == 10002)
        {
            Debug.Log("领取皮肤成功");

            //添加物品获得后的弹出面板
            ActivityInfoVO vo = ActivityCtrl.Instance.GetInfo(10002);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, vo.award);
        }
        // Both infos are requested again, with the handler registered as in OnShow, so labels,
        // counts and buttons show the result of the claim.
        ActivityCtrl.Instance.onGetActivityInfoFinish = null;
        ActivityCtrl.Instance.onGetActivityInfoFinish += GetInfoFinish;
        ActivityCtrl.Instance.GetActivityInfo(10001);
        ActivityCtrl.Instance.GetActivityInfo(10002);


    }

    private void OnGetRewardSkinBtnClick(GameObject go = null)
    {
        Debug.Log("点击领取皮肤");

        ActivityInfoVO vo = ActivityCtrl.Instance.GetInfo(10002);
        // Mirrors the first claim handler for subtype 10002 and the second button.
        if (vo != null && vo.status == 0)
        {
            ActivityCtrl.Instance.onGetActivityRewardFinish = null;
            ActivityCtrl.Instance.onGetActivityRewardFinish += GetRewardFinish;
            ActivityCtrl.Instance.GetActivityReward(10002);
            SetBnEnable(false, getRewardSkinButton, getRewardSkinButtonSp);
        }
    }
}

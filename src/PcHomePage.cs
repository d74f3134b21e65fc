/*
 * Drives a user profile page that shows either the local player's own profile or another user's,
 * chosen by the page data. On activation it wires click handlers and an upload event, resolves the
 * uid, switches between own and other controls, and sends HTTP requests. Their callbacks fill the
 * shared userVo record and then redraw through ShowUserInfo. Voice playback loads the file, runs a
 * one-second TimerHeap countdown that cycles three wave icons, and on mobile pauses global audio
 * while the record plays. A popup menu holds subscribe, remark and report actions whose labels are
 * refreshed from status queries, and deactivation removes the handlers and stops the timer.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The widget fields are filled in OnConfig from paths under the root object passed to the base
/// constructor.
/// </summary>
public class PcHomePage : UIBaseItem
{
    /// <summary>
    /// Uid of the profile being shown, set in onShow and used as the target of subscribe,
    /// report-status and blacklist requests.
    /// </summary>
    protected string currUid;
    int subscribeStatus = -1; // 订阅状态

    GameObject voiceBtn;
    UserInfoBox userInfo;
    GameObject paopaoBtn;
    GameObject btnList;
    TweenAlpha tipBox;
    GameObject headBtn;
    GameObject newVoiceTip;
    GameObject voiceBox;
    GameObject playBtn;
    GameObject playVoiceBg1;
    GameObject playVoiceBg2;
    GameObject playVoiceIcon;
    GameObject playVoiceIcon1;
    GameObject playVoiceIcon2;
    GameObject playVoiceIcon3;
    UILabel voiceTimeLb;
    UILabel playTimesLb;
    GameObject followBtn; //关注
    GameObject witnessABattleBtn; //围观约战
    GameObject joinGameBtn; //加入
    GameObject blackListBtn;  //拉黑
    GameObject moreBtn; // 更多
    UIPopMenuBase popMenu;
    UIButton subscribeBtn; //订阅
    UILabel subscribeBtnLb; //订阅label
    UIButton remarkBtn; //备注
    UIButton reportHeadBtn; //举报头像
    UILabel reportLb;
    UIButton reportVoiceBtn;  //举报录音
    UILabel reportVoiceLb;
    LikeButton likeBtn;
    UILabel likeCountLb;
    UIButton followStateUI;
    UIGridItemList<LikeMiniHeadListItem> itemList;

    UILabel followLb;
    UILabel fansLb;
    UILabel likeLb;

    UIInputAutoSubmit inputText;
    UIInputAutoSubmit inputAddress;

    UISprite inputTextBg;

    /// <summary>
    /// Which of the three wave icons the next PlayTime tick lights; it cycles 1, 2, 3 and then back
    /// to 1.
    /// </summary>
    int playStepCount = 1;


    /// <summary>
    /// Appended to the uid to form the PlayerPrefs key in OnVoiceBtnClick.
    /// </summary>
    private string voiceVer = "";

    /// <summary>
    /// Shared record of the shown user, taken from UserInfoVo.GetData; the HTTP callbacks write
    /// into it and ShowUserInfo reads from it.
    /// </summary>
    private UserInfoVo userVo;

    /// <summary>
    /// Integer read from PlayerPrefs before a voice load; LoadVoiceFinish reports a play to the
    /// server only when userVo.voiceVer is greater than it.
    /// </summary>
    int oldVersionVoice = 0;

    /// <summary>
    /// Seconds left in the current playback, counted down by PlayTime.
    /// </summary>
    int playTimeCount = 0;

    /// <summary>
    /// Handle of the repeating playback timer; 0 means no timer, which is why every DelTimer call
    /// is followed by a reset to 0.
    /// </summary>
    uint playTimeId = 0;

	public PcHomePage(GameObject go) : base(go)
	{
        
	}

    /// <summary>
    /// Caches each child widget by its hierarchy path, so the handlers never search the hierarchy
    /// again.
    /// </summary>
    protected override void OnConfig()
    {
        base.OnConfig();

        voiceBtn = GetChild("voiceBtn");
        userInfo = new UserInfoBox(GetChild("userInfoBox"));
        paopaoBtn = GetChild("userInfoBox/ppidBg");
        btnList = GetChild("btnList");
        tipBox = GetChild("tipBox").GetComponent<TweenAlpha>();
        // Starts hidden; OnIntroResult shows it and replays its alpha tween after a signature is
        // saved.
        tipBox.gameObject.SetActive(false);
        headBtn = GetChild("headBtn");
        newVoiceTip = GetChild("voiceBtn/newIcon");
        voiceBox = GetChild("voiceBox");
        playBtn = GetChild(voiceBox, "playBtn");
        playVoiceBg1 = GetChild(voiceBox, "bg1");
        playVoiceBg2 = GetChild(voiceBox, "bg2");
        playVoiceIcon = GetChild(playBtn, "Background");
        playVoiceIcon1 = GetChild(playBtn, "bg1");
        playVoiceIcon2 = GetChild(playBtn, "bg2");
        playVoiceIcon3 = GetChild(playBtn, "bg3");
        voiceTimeLb = GetChild(playBtn, "Label").GetComponent<UILabel>();
        playTimesLb = GetChild(voiceBox, "voiceLabel").GetComponent<UILabel>();
        followBtn = GetChild(btnList, "button (1)");
        witnessABattleBtn = GetChild(btnList, "button (2)");
        joinGameBtn = GetChild(btnList, "button (3)");
        blackListBtn = GetChild(btnList, "button (4)");
        moreBtn = GetChild(btnList, "button (5)");
        popMenu = new UIPopMenuBase(GetChild("menuListBox"));
        subscribeBtn = GetChild(popMenu.gameObject, "Grid/button (1)").GetComponent<UIButton>();
        subscribeBtnLb = GetChild(subscribeBtn.gameObject, "Label").GetComponent<UILabel>();
        remarkBtn = GetChild(popMenu.gameObject, "Grid/button (2)").GetComponent<UIButton>();
        reportHeadBtn = GetChild(popMenu.gameObject, "Grid/button (3)").GetComponent<UIButton>();
        reportLb = GetChild(reportHeadBtn.gameObject, "Label").GetComponent<UILabel>();
        reportVoiceBtn = GetChild(popMenu.gameObject, "Grid/button (4)").GetComponent<UIButton>();
        reportVoiceLb = GetChild(reportVoiceBtn.gameObject, "Label").GetComponent<UILabel>();
        inputText = new UIInputAutoSubmit(GetChild("inputText"));
        inputAddress = new UIInputAutoSubmit(GetChild("inputAddress"));

        inputText.autoResize = true;

        followStateUI = followBtn.GetComponent<UIButton>();

        itemList = new UIGridItemList<LikeMiniHeadListItem>(GetChild("likeBox/iconList"));

        followLb = GetChild("fansList/button (1)/valueLb").GetComponent<UILabel>();
        fansLb = GetChild("fansList/button (2)/valueLb").GetComponent<UILabel>();
        likeLb = GetChild("fansList/button (3)/valueLb").GetComponent<UILabel>();
        likeBtn = new LikeButton(GetChild("likeBox/likeBtn"));
        likeCountLb = GetChild("likeBox/countLb").GetComponent<UILabel>();
    }

    /// <summary>
    /// Handlers and any playback timer are removed before the child wrappers are disposed, so no
    /// tick or click reaches a released widget.
    /// </summary>
    public override void Dispose()
    {
        removeEvents();
        if (playTimeId > 0)
        {
            TimerHeap.DelTimer(playTimeId);
            playTimeId = 0;
        }

        userInfo.Dispose();
        itemList.Dispose();
        likeBtn.Dispose();
        inputText.Dispose();
        popMenu.Dispose();
        inputAddress.Dispose();

        voiceBtn = null;
        userInfo = null;
        paopaoBtn = null;
        btnList = null;
        popMenu = null;
        tipBox = null;
        headBtn = null;
        newVoiceTip = null;
        voiceBox = null;
        playBtn = null;
        voiceTimeLb = null;
        playTimesLb = null;
        followBtn = null;
        witnessABattleBtn = null;
        joinGameBtn = null;
        blackListBtn = null;
        moreBtn = null;
        subscribeBtn = null;
        remarkBtn = null;
        reportHeadBtn = null;
        reportLb = null;
        subscribeBtnLb = null;
        followStateUI = null;
        likeBtn = null;
        likeCountLb = null;

        itemList = null;

        followLb = null;
        fansLb = null;
        likeLb = null;
        base.Dispose();
    }

    /// <summary>
    /// Ties handler registration to visibility: showing wires events before loading data, and
    /// hiding unwires them before stopping playback.
    /// </summary>
    protected override void OnActive(bool value)
    {
        if (value)
        {
            addEvents();
            onShow();

        }
        else
        {
            removeEvents();
            onHide();
        }
    }

    /// <summary>
    /// Plain GameObjects use UIEventListener's single onClick slot, which assignment replaces,
    /// while the popup menu UIButtons use EventDelegate lists that need the matching Remove calls
    /// in removeEvents.
    /// </summary>
    private void addEvents()
    {
        UIEventListener.Get(voiceBtn).onClick = OnVoiceBtnClick;
        UIEventListener.Get(playBtn).onClick = OnPlayBtnClick;
        UIEventListener.Get(headBtn).onClick = OnHeadBtnClick;
        UIEventListener.Get(paopaoBtn).onClick = OnPaoPaoBtnClick;

        UIEventListener.Get(followBtn).onClick = OnFollowBtnClick;
        // Both battle-related buttons only show a not-open message.
        UIEventListener.Get(witnessABattleBtn).onClick = NotReady;
        UIEventListener.Get(joinGameBtn).onClick = NotReady;
        UIEventListener.Get(blackListBtn).onClick = OnBlackBtnClick;
        UIEventListener.Get(moreBtn).onClick = OnMoreBtnClick;
        UIEventListener.Get(inputText.gameObject).onClick = OnNameClick;
        UIEventListener.Get(inputAddress.gameObject).onClick = OnAddressClick;

        EventDelegate.Add(subscribeBtn.onClick, OnSubscribeBtnClick);
        EventDelegate.Add(remarkBtn.onClick, OnRemarkBtnClick);
        EventDelegate.Add(reportHeadBtn.onClick, OnReportHeadBtnClick);
        EventDelegate.Add(reportVoiceBtn.onClick, OnReportVoiceBtnClick);

        inputText.onFinished = OnFinished;

        // After a new intro recording is uploaded, voice info is fetched again.
        Singleton<EventManager>.Instance.AddEventListener("UploadVoiceSuccMessage", UploadVoiceSuccEventHandler);
    }

    private void removeEvents()
    {
        UIEventListener.Get(voiceBtn).onClick = null;
        UIEventListener.Get(playBtn).onClick = null;
        UIEventListener.Get(headBtn).onClick = null;
        UIEventListener.Get(paopaoBtn).onClick = null;

        UIEventListener.Get(followBtn).onClick = null;
        UIEventListener.Get(witnessABattleBtn).onClick = null;
        UIEventListener.Get(joinGameBtn).onClick = null;
        UIEventListener.Get(blackListBtn).onClick = null;
        UIEventListener.Get(moreBtn).onClick = null;
        UIEventListener.Get(inputAddress.gameObject).onClick = null;

        EventDelegate.Remove(subscribeBtn.onClick, OnSubscribeBtnClick);
        EventDelegate.Remove(remarkBtn.onClick, OnRemarkBtnClick);
        EventDelegate.Remove(reportHeadBtn.onClick, OnReportHeadBtnClick);
        EventDelegate.Remove(reportVoiceBtn.onClick, OnReportVoiceBtnClick);

        inputText.onFinished = null;

        Singleton<EventManager>.Instance.RemoveEventListener("UploadVoiceSuccMessage", UploadVoiceSuccEventHandler);
    }

    private void onShow()
    {
        // Detaches from the previous user's record first, so a page reused for another uid does
        // not redraw on that user's changes.
        if (userVo != null)
            userVo.RemoveEvent(UserInfoVo.INFO_CHANGED, onInfoChanged);

        string uid = LocalDataMgr.UID;
        // A string passed as page data selects another user; any other data shows the local
        // player.
        if (data is string)
        {
            uid = (string)data;
        }
        currUid = uid;
        userVo = UserInfoVo.GetData(uid);
        // The own profile shows the voice record, head and signature controls and hides the social
        // buttons; another user's profile is the reverse.
        bool IsOwn = uid == LocalDataMgr.UID;
        btnList.SetActive(!IsOwn);
        voiceBtn.SetActive(IsOwn);
        headBtn.SetActive(IsOwn);
        inputText.SetActive(IsOwn);
        inputAddress.SetActive(false);
        if (IsOwn)
        {
            // For the own profile the locally stored head image values overwrite the cached
            // record.
            userVo.headImage = LocalDataMgr.HeadImage;
            userVo.headImageVersion = LocalDataMgr.HeadImageVersion;
            // The voice box sits at x = -380 on the own page and at -480 on another user's.
            Vector3 pos = voiceBox.transform.localPosition;
            pos.x = -380f;
            voiceBox.transform.localPosition = pos;
        }
         else
        {
            Vector3 pos = voiceBox.transform.localPosition;
            pos.x = -480f;
            voiceBox.transform.localPosition = pos;
        }

        tipBox.gameObject.SetActive(false);

        // The shown user's status is reset on every show. The value -1 means not yet queried.
        userVo.subscribeStatus = -1;

        likeBtn.SetData(uid);
        itemList.SetActive(false);

        userVo.AddEvent(UserInfoVo.INFO_CHANGED, onInfoChanged);

        // A valid cached record only needs head image info, which OnGetImageInfoResult then chains
        // into a voice-info request; otherwise the loading panel is shown and the full user info
        // is fetched.
        if (userVo.IsValid())
        {
            NetworkUpdater.Instance.HttpReqGetHeadImageInfo(OnGetImageInfoResult, uid);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, uid);
        }

        // The like list stays hidden from here until OnHttpLikeListResult gets a successful
        // result.
        NetworkUpdater.Instance.HttpReqGetLikeList(OnHttpLikeListResult, uid, 1);

        // Resets the play button to its idle look, with the duration label showing the full voice
        // time.
        UpdatePlayState(false, 1);
    }

    // 播放状态更新
    private void UpdatePlayState(bool isPlay, int num)
    {
        // Only the idle state rewrites the duration label; while playing, PlayTime owns it.
        if (!isPlay)
        {
            voiceTimeLb.text = string.Format("{0}\"", userVo.voiceTime);
        }
        playVoiceBg1.SetActive(!isPlay);
        playVoiceBg2.SetActive(isPlay);
        playVoiceIcon.SetActive(!isPlay);
        // Icons light cumulatively: num 2 shows bg1 and bg2, and num 3 shows all three.
        playVoiceIcon1.SetActive(num >= 1);
        playVoiceIcon2.SetActive(num >= 2);
        playVoiceIcon3.SetActive(num >= 3);
    }

    private void OnGetImageInfoResult(JsonData json)
    {
        // The loading panel is closed whether or not the request succeeded.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        // Any result other than 1 leaves the record unchanged and ends the chain, so voice info is
        // not requested.
        if (result == 1)
        {
            int headImage = int.Parse(json["head_image"].ToString());
            int headImageVersion = int.Parse(json["head_image_version"].ToString());
            userVo.headImage = headImage;
            userVo.headImageVersion = headImageVersion;
            // Keeps local storage in step when the shown user is the local player.
            if (userVo.uid == LocalDataMgr.UID)
            {
                LocalDataMgr.HeadImage = headImage;
                LocalDataMgr.HeadImageVersion = headImageVersion;
            }
            NetworkUpdater.Instance.HttpReqVoiceInfo(OnGetVoiceInfoResult, userVo.uid);
        }
    }

    private void OnGetVoiceInfoResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // intro_voice is the duration in seconds, which PlayTime counts down one per tick.
            userVo.voiceTime = int.Parse(json["intro_voice"].ToString());
            userVo.voiceVer = int.Parse(json["intro_voice_version"].ToString());
            userVo.voicePlayTimes = int.Parse(json["intro_voice_play_num"].ToString());
            ShowUserInfo(userVo);
        }
    }

    private void UploadVoiceSuccEventHandler(object sender, System.EventArgs e)
    {
        // Reuses the voice-info callback so the page redraws with the new version and duration.
        NetworkUpdater.Instance.HttpReqVoiceInfo(OnGetVoiceInfoResult, userVo.uid);
    }

    private void ShowUserInfo(UserInfoVo vo)
    {
        userInfo.uid = vo.uid;
        userInfo.SetName(vo.userName);
        userInfo.SetPPID(vo.ppid.ToString());
        userInfo.SetSex(vo.sex);
        userInfo.SetHeadIcon(vo.headIcon, vo.headImage, vo.headImageVersion);
        userInfo.SetSignature(vo.intro);
        userInfo.SetRemark(vo.remark, 1);

        bool isOwn = userInfo.uid == LocalDataMgr.UID;

        playTimesLb.text = "播放次数：" + userVo.voicePlayTimes;
        voiceTimeLb.text = string.Format("{0}\"", userVo.voiceTime);
        // A voice version of 0 means no recording: the play box hides, and on the own page the
        // record button's new marker shows instead.
        voiceBox.SetActive(userVo.voiceVer > 0);
        newVoiceTip.SetActive(false);

        if (userVo.voiceVer == 0)
        {
            if (isOwn)
            {
                newVoiceTip.SetActive(true);
            }
        }

        followLb.text = vo.followNum.ToString();
        fansLb.text = vo.fansNum.ToString();
        likeLb.text = vo.likeNum.ToString();
        likeCountLb.text = vo.GetFormatLike();
        UpdateFollowState(userVo.relation);
    }

    private void onHide()
    {
        if (playTimeId > 0)
        {
            TimerHeap.DelTimer(playTimeId);
            playTimeId = 0;
        }
        // Stops listening to the record so a hidden page does not redraw; onShow attaches again.
        userVo.RemoveEvent(UserInfoVo.INFO_CHANGED, onInfoChanged);
        // Unpauses game audio in case the page is hidden while a record is playing.
        AudioListener.pause = false;
    }

    /// <summary>
    /// Called through UserInfoVo.INFO_CHANGED on the shown record.
    /// </summary>
    private void onInfoChanged()
    {
        ShowUserInfo(userVo);
    }

    private void OnHttpResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The response is parsed into the record GetData returns for its fid, and the page
            // then redraws from userVo.
            UserInfoVo vo = UserInfoVo.GetData(json["fid"].ToString());
            vo.ParseJson(json);

            // Mirrors the head values into local storage when the loaded user is the local player.
            if (vo.uid == LocalDataMgr.UID)
            {
                LocalDataMgr.Touxiang = vo.headIcon;
                LocalDataMgr.HeadImage = vo.headImage;
                LocalDataMgr.HeadImageVersion = vo.headImageVersion;
            }

            ShowUserInfo(userVo);
        }

    }

    void OnHttpLikeListResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }

            // The LitJson array is copied into a List for SetDataList; an empty array still shows
            // the list, with no items.
            JsonData likes = json["likes"];
            List<JsonData> list = new List<JsonData>();
            for (int i = 0; i < likes.Count; i++)
            {
                list.Add(likes[i]);
            }
            itemList.SetDataList(list);
        }
    }

    private void UpdateFollowState(int status)
    {
        // Any relation below 2 shows the follow sprite and 2 or more the followed sprite;
        // OnFollowBtnClick and OnRemarkBtnClick use the same threshold.
        if (status < 2)
        {
            followStateUI.normalSprite = "g-guanzhu";
        }
        else
        {
            followStateUI.normalSprite = "g-yiguanzhu";
        }
    }

    private void UpdateSubscribeState()
    {
        // Only 0 offers subscribing; any other value, including the -1 set in onShow, offers
        // unsubscribing.
        if (userVo.subscribeStatus == 0)
        {
            subscribeBtnLb.text = "订阅";
        }
        else
        {
            subscribeBtnLb.text = "取消订阅";
        }
    }

    private void OnHttpFollowStateChanged(JsonData json)
    {
        // Takes the new relation from the response, redraws the sprite, passes it to
        // UserInfoVo.UpdateRelation and re-enables the button that OnFollowBtnClick disabled.
        userVo.eventable = false;
        userVo.relation = int.Parse(json["relation"].ToString());
        UpdateFollowState(userVo.relation);
        UserInfoVo.UpdateRelation(userVo);
        followStateUI.isEnabled = true;
    }

    private void OnIntroResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // On success the tip box fades in again from the start of its tween.
            tipBox.gameObject.SetActive(true);
            tipBox.ResetToBeginning();
            tipBox.Play(true);
        }
    }

    /// <summary>
    /// Handles the status query and both subscribe toggles; the label is only redrawn while the
    /// menu is open, otherwise the next OnMoreBtnClick draws it from the stored status.
    /// </summary>
    private void OnSubscribeResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            userVo.subscribeStatus = int.Parse(json["status"].ToString());
            if (popMenu.isActived)
                UpdateSubscribeState();
        }
    }
    private void OnBlackAddResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("已经加入黑名单!", PopType.Common);
        }
    }

    private void NotReady(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnVoiceBtnClick(GameObject go)
    {
        // Recording opens only on mobile builds.
        if (!CommonValue.IsMobile)
        {
            return;
        }
        
        // Before opening the recorder, it increments a PlayerPrefs counter keyed by the prefix,
        // the uid and voiceVer.
        string key = "VoicePlayTimes" + userInfo.uid + this.voiceVer;
        int playTimes = UnityEngine.PlayerPrefs.GetInt(key, 0);
        UnityEngine.PlayerPrefs.SetInt(key, playTimes + 1);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RecordVoicePopPanel);
    }

    private void OnPlayBtnClick(GameObject go)
    {
        // bg2 is only active during playback, so a second press while playing is ignored.
        if (playVoiceBg2.activeInHierarchy)
            return;
        string path = HeadImageCtrl.Instance.downLoadUrlPre + "voice/" + userVo.uid + "voice.amr";
        // The integer stored under the voice download path is read before LoadVoice, so
        // LoadVoiceFinish can compare it with the current version.
        oldVersionVoice = UnityEngine.PlayerPrefs.GetInt(path, 0);
        DownloadHeadImage.Instance.LoadVoice(userVo.uid, LoadVoiceFinish, userVo.voiceVer);
    }

    private void LoadVoiceFinish(string fileName)
    {
        // A play is reported only for another user's voice with a newer version: stored 2 and
        // current 3 reports, stored 3 and current 3 does not.
        if (userVo.voiceVer > oldVersionVoice)
        {
            if (!userVo.uid.Equals(LocalDataMgr.UID))
            {
                NetworkUpdater.Instance.HttpReqPlayVoice(OnPlayVoiceResult, userVo.uid);
            }
        }
        // An empty or null file name skips playback.
        if(!string.IsNullOrEmpty(fileName))
        {
            playStepCount = 1;
            playTimeCount = userVo.voiceTime;
            // Any running countdown is dropped first, so only one timer ever ticks.
            if (playTimeId > 0)
            {
                TimerHeap.DelTimer(playTimeId);
                playTimeId = 0;
            }
            // Icon 1 lights now, and the timer first fires after 1000 ms and then every 1000 ms.
            UpdatePlayState(true, playStepCount);
            playStepCount++;
            playTimeId = TimerHeap.AddTimer(1000, 1000, PlayTime);
            if (CommonValue.IsMobile)
            {
                // Game audio is paused while the record plays and resumes in the completion
                // callback.
                AudioListener.pause = true;
                string filePath = string.Format("{0}/{1}.amr", Application.persistentDataPath, fileName);
                VoiceCtrl.Instance.PlayRecord(filePath , () =>
                {
                    AudioListener.pause = false;
                    return;
                });
            }
        }
    }

    /// <summary>
    /// Each tick removes one second and advances the icons. With voiceTime 3: tick one shows 2 with
    /// icon step 2, tick two shows 1 with step 3 and wraps the step to 1, and tick three reaches 0,
    /// stops the timer and restores the idle look.
    /// </summary>
    private void PlayTime()
    {
        playTimeCount--;
        voiceTimeLb.text = string.Format("{0}\"", playTimeCount);
        if (playTimeCount <= 0)
        {
            if (playTimeId > 0)
            {
                TimerHeap.DelTimer(playTimeId);
                playTimeId = 0;
            }
            UpdatePlayState(false, 1);
            return;
        }
        else
        {
            UpdatePlayState(true, playStepCount++);
            if (playStepCount > 3)
            {
                playStepCount = 1;
            }
        }
    }

    private void OnPlayVoiceResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The shown play count is incremented locally rather than fetched again.
            userVo.voicePlayTimes++;
            playTimesLb.text = "播放次数：" + userVo.voicePlayTimes;
        }
    }

    private void OnHeadBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("personalcenter_01_01");

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.HeadIconsPopPanel);
    }

    private void OnPaoPaoBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PaoPaoHelpPopPanel);
    }

    private void OnFollowBtnClick(GameObject go)
    {
        // Disabled until OnHttpFollowStateChanged answers. A relation below 2 sends a follow, and
        // any other value sends an unfollow.
        followStateUI.isEnabled = false;
        if (userVo.relation < 2)
        {
            NetworkUpdater.Instance.HttpReqGetFollowAdd(OnHttpFollowStateChanged, userInfo.uid);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqGetFollowDel(OnHttpFollowStateChanged, userInfo.uid);
        }
    }

    private void OnBlackBtnClick(GameObject go)
    {

        // Shows a confirmation dialog; the blacklist request is only sent from OnDialogClick.
        DialogViewData date = new DialogViewData();
        date.text = string.Format("你确定要把[F0384A]{0}[-]加入\n黑名单吗?", userVo.userName);
        date.onDialogClick = OnDialogClick;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, date);
    }

    private void OnMoreBtnClick(GameObject go)
    {
        popMenu.SetActive(true);
        reportLb.text = "举报头像";
        // The -1 set in onShow triggers a status query; once a status is stored, the label is
        // drawn from it without a request.
        if (userVo.subscribeStatus < 0)
            NetworkUpdater.Instance.HttpReqSubscribeStatus(OnSubscribeResult, currUid);
        else
            UpdateSubscribeState();

        reportHeadBtn.GetComponent<BoxCollider>().enabled = true;
        // Head report state is only adjusted when headImage is 1, the same value
        // OnReportHeadBtnClick requires.
        if (userVo.headImage == 1)
        {
            if (userVo.hasReportHead)
            {
                reportLb.text = "已举报";
            }
            else
            {
                reportHeadBtn.isEnabled = true;
            }
        }

        // Both report labels are refreshed from the server each time the menu opens, replacing the
        // cached text set above.
        NetworkUpdater.Instance.HttpReqReportHeadImageStatus(OnReportHeadStatusResult, currUid);
        NetworkUpdater.Instance.HttpReqVoiceReportStatus(OnReportVoiceStatusResult, currUid);

    }

    private void OnReportHeadStatusResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            int status = int.Parse(json["status"].ToString());
            if (status == 1)
            {
                userVo.hasReportHead = true;
                reportLb.text = "已举报";
            }
            else
            {
                reportLb.text = "举报头像";
                userVo.hasReportHead = false;
            }
        }
    }

    private void OnReportVoiceStatusResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            int status = int.Parse(json["status"].ToString());
            if (status == 1)
            {
                userVo.hasReportVoice = true;
                reportVoiceLb.text = "已举报";
            }
            else
            {
                userVo.hasReportVoice = false;
                reportVoiceLb.text = "举报录音";
            }
        }
    }

    private void OnFinished()
    {
        string val = inputText.value;
        // Text rejected by the check keeps focus in the field and is not sent.
        if (!UnsafeConfig.CheckTextSafe(val))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("个性签名包含敏感词汇！", PopType.Warning);
            inputText.isSelected = true;
            return;
        }
        // The record takes the new signature before the request is sent; OnIntroResult only shows
        // the tip.
        userVo.intro = val;
        NetworkUpdater.Instance.HttpReqModifyIntro(OnIntroResult, val);
    }

    private void OnSubscribeBtnClick()
    {
        popMenu.SetActive(false);
        // Status 0 subscribes; any other value, including -1 if the status query has not answered,
        // unsubscribes.
        if (userVo.subscribeStatus == 0)
        {
            NetworkUpdater.Instance.HttpReqSubscribeAdd(OnSubscribeResult, currUid);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqSubscribeDel(OnSubscribeResult, currUid);
        }
    }

    private void OnRemarkBtnClick()
    {
        popMenu.SetActive(false);
        // Remarks need a relation of 2 or more, the same threshold that shows the followed sprite.
        if (userVo.relation >= 2)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RemarkEditPopPanel, userVo.uid);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("先关注才能改备注", PopType.Common);
        }
    }

    private void OnReportHeadBtnClick()
    {
        // Every branch closes the menu; only an unreported record with headImage 1 opens the
        // report panel.
        if (!userVo.hasReportHead)
        {
            if (userVo.headImage != 1)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("不能举报默认头像", PopType.Common);
                popMenu.SetActive(false);
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MessageReportPopPanel, userVo);
                popMenu.SetActive(false);
            }
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("已举报", PopType.Common);
            popMenu.SetActive(false);
        }
    }

    private void OnReportVoiceBtnClick()
    {
        if (!userVo.hasReportVoice)
        {
            if (userVo.voiceVer == 0)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("不能举报空录音", PopType.Common);
                popMenu.SetActive(false);
            }
            else
            {
                // Flags the record as a voice report before passing it to the same report panel
                // that head reports use.
                userVo.isReportVoice = true;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MessageReportPopPanel, userVo);
                popMenu.SetActive(false);
            }
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("已举报", PopType.Common);
            popMenu.SetActive(false);
        }
    }

    private void OnDialogClick(int flag)
    {
        // Only flag 1 from the dialog sends the blacklist request.
        if (flag == 1)
        {
            NetworkUpdater.Instance.HttpReqGetBlackListAdd(OnBlackAddResult, currUid);
        }
    }

    private void OnNameClick(GameObject go)
    {
        // Only records an analytics event; the field itself handles the editing.
        Umeng.Analytics.Event("personalcenter_01_03");
    }

    private void OnAddressClick(GameObject go)
    {
        Umeng.Analytics.Event("personalcenter_01_02");
    }
}

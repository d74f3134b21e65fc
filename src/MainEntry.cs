/*
 * Acts as the persistent entry object of the game: it keeps a single instance alive across scenes,
 * boots resources, runs login, ticks the stage machine each frame and hosts share, invite-link and
 * payment callbacks. Startup flows from Start through GameResMgr.Init to OnGameResInited, which
 * starts a repeating timer that requests the server timestamp. The first reply records the clock
 * offset and sends the login request, whose reply leads to a version check and then LoginSuccess,
 * which loads version config before switching to the login stage. Log messages can be captured
 * into a bounded queue and drawn on screen. Payment keeps order fields from the order reply so the
 * later success report can send them back.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Umeng;
using System.Runtime.InteropServices;

using cn.sharesdk.unity3d;
using LitJson;

public class MainEntry : MonoBehaviour
{
    #region 自定义GUI日志输出终端

    /// <summary>
    /// Captured log messages for the on-screen console; CustomLogCallback caps it at 100 entries by
    /// dropping the oldest.
    /// </summary>
    private Queue<string> logQueue;
    private StringBuilder logSB;
    /// <summary>
    /// Escape presses counted toward the press-twice-to-quit check; reset to zero whenever
    /// tapCountResetTime runs out.
    /// </summary>
    private int tapCount;
    private float tapCountResetTime = 3f;
    /// <summary>
    /// Id of the repeating login timer, kept so TryLogin can delete it.
    /// </summary>
    private uint timeID;
    /// <summary>
    /// Number of TryLogin ticks so far; the timer is deleted once it reaches 10.
    /// </summary>
    private uint tryCount;
    /// <summary>
    /// Set when the first server timestamp reply arrives, before any login reply, so it ends the
    /// retry timer and turns later timestamp replies into no-ops; also set again on a successful
    /// login result.
    /// </summary>
    private bool IsLoginSuccess;
    /// <summary>
    /// Marks that a failed login was already retried with the UID-only request, so a second failure
    /// shows the error confirm instead of retrying again.
    /// </summary>
    private bool IsUIDLoginRetried;


    /// <summary>
    /// __Internal binds to a natively linked plugin function, the form Unity uses for iOS;
    /// GetURLString is its only caller.
    /// </summary>
    [DllImport("__Internal")]
    private static extern string _GetURLString();
    /// <summary>
    /// Room id taken from an invite link's room parameter.
    /// </summary>
    public static int roomId;

    #region SS 支付需要的参数
    private string store_order;//本地订单

    private string vivo_order;//支付平台订单
    private string money;
    #endregion


    void CustomLogCallback(string condition, string stackTrace, LogType type)
    {
        if (CommonValue.IsReceiveLog)
        {
            if (logQueue == null)
            {
                // 50 is only the starting capacity; the check below bounds the size.
                logQueue = new Queue<string>(50);
            }

            // Once 100 messages are held, the oldest is dropped before adding, so the queue keeps
            // the latest 100.
            if (logQueue.Count >= 100)
            {
                logQueue.Dequeue();
            }

            logQueue.Enqueue(condition);
        }
    }

    void OnClickExtCallBack(GameObject go)
    {
        // Installed as UIEventListener.onClickExt in Awake; plays the click sound for clicks
        // reported through it.
        SoundManager.instance.PlayEffectSound(SoundType.ButtonClick);
    }

    #endregion
    #region 单例模式

    public static MainEntry Instance
    {
        get ;
        private set;
    }
    #endregion

    void Awake()
    {
        // A second copy destroys its own object and returns before installing any hook or
        // replacing Instance, leaving the first copy in charge.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 45;

        Debug.logger.logEnabled = CommonValue.IsMobile ? false : true;
        Application.logMessageReceived += CustomLogCallback;
        UIEventListener.onClickExt = OnClickExtCallBack;

        // The ShareSDK component must already be on this object; the five result handlers are
        // attached to it here.
        ImplUtil.ssdk = gameObject.GetComponent<ShareSDK>();
        ImplUtil.ssdk.authHandler = OnAuthResultHandler;
        ImplUtil.ssdk.shareHandler = OnShareResultHandler;
        ImplUtil.ssdk.showUserHandler = OnGetUserInfoResultHandler;
        ImplUtil.ssdk.getFriendsHandler = OnGetFriendsResultHandler;
        ImplUtil.ssdk.followFriendHandler = OnFollowFriendResultHandler;

        Instance = this;
        CameraMgr.main.enabled = false;
        
        // Keeps this object, and the components InitMonoComponet later adds to it, alive across
        // scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start ()
    {
        // The first UI root is kept across scene loads along with this object.
        DontDestroyOnLoad(UIRoot.list[0].gameObject);

        // The loading panel stays up until GameResMgr.Init calls back into OnGameResInited, which
        // closes it and continues startup.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ResLoadingPanel);
        ////资源初始化
        Singleton<GameResMgr>.Instance.Init(OnGameResInited);
        PlatformSDK.Start(gameObject);

        // When the server reports a clock mismatch, the timestamp is fetched again and only the
        // offset is updated, without logging in again.
        Singleton<EventManager>.Instance.AddEventListener("ServerTimeNotSameError10021", OnServerTimeEventHandler);
    }

    private void OnServerTimeEventHandler(object sender, EventArgs e)
    {
        NetworkUpdater.Instance.HttpReqGetServerTimestamp(ReGetServerTimestampCallBack, LocalDataMgr.UID);
    }

    public void ReGetServerTimestampCallBack(JsonData obj)
    {
        int serverTimestamp = int.Parse(obj["timestamp"].ToString());
        int locaTimestamp = MathUtil.GetTimestamp();

        // Offset is server minus local timestamp; a server value of 1000 and a local value of 990
        // give 10.
        CommonValue.TimestampOffset = serverTimestamp - locaTimestamp;

    }

    private void OnGameResInited()
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ResLoadingPanel);
        InitUMeng();
        InitMonoComponet();
        // InitMonoComponet must run first, because the timer StartLogin starts calls
        // NetworkUpdater.Instance.
        StartLogin();
    }

    void Update ()
    {
        Singleton<GameStageMachine>.Instance.Update();
        Singleton<PopMessageItemMgr>.Instance.Update();
        TimerHeap.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape counts toward quitting only when the platform SDK does not handle exit
            // itself: the first press shows a warning and the second within the same reset window
            // quits.
            if (!PlatformSDK.DoExitGame())
            {
                tapCount++;

                if (tapCount == 1)
                {
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg("再按一次退出游戏！", PopType.Warning);
                }

                if (tapCount >= 2)
                {
                    Application.Quit();
                }
            }
        }

        // The 3-second window counts down every frame whether or not keys are pressed, so the time
        // left for a second press depends on when the first came; a first press 2.5 s into the
        // window leaves 0.5 s.
        tapCountResetTime -= Time.deltaTime;
        if (tapCountResetTime <= 0f)
        {
            tapCountResetTime = 3f;
            tapCount = 0;
        }
    }

    Vector2 scrollPosition = Vector2.zero;
    void OnGUI()
    {
        if (CommonValue.IsShowLog)
        {
            if (logSB == null)
            {
                logSB = new StringBuilder(1024 * 1024);
            }

            if (logQueue == null)
            {
                logQueue = new Queue<string>(50);
            }

            // The builder is reused and rebuilt from the queue each frame; the content area is
            // fixed at 1200 high inside a 667 by 375 view.
            logSB.Remove(0, logSB.Length);
            foreach (string log in logQueue)
            {
                logSB.Append(log);
                logSB.AppendLine();
            }
            scrollPosition = GUI.BeginScrollView(new Rect(0f, 0f, 667f, 375f), scrollPosition, new Rect(0f, 0f, 667f, 1200f));
            GUI.TextArea(new Rect(new Vector2(0f, 0f), new Vector2(667f, 1200f)), logSB.ToString());
            GUI.EndScrollView();
        }
    }

    void LateUpdate()
    {
        Singleton<GameStageMachine>.Instance.LateUpdate();
    }

    void OnApplicationQuit()
    {
        GA.ProfileSignOff();
        // Offline status is reported only when the network component exists.
        if (NetworkUpdater.Instance != null)
        {
            NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Offline);
        }
    }
    void OnDestroy()
    {
        // Removes the hooks installed in Awake and Start.
        Application.logMessageReceived -= CustomLogCallback;
        UIEventListener.onClickExt = null;
        Singleton<EventManager>.Instance.RemoveEventListener("ServerTimeNotSameError10021", OnServerTimeEventHandler);
    }

    #region Custom Function

    /// <summary>
    /// The push setup uses AndroidJavaClass directly, so it runs only on an Android player.
    /// </summary>
    private void InitUMeng()
    {
        // Analytics starts on every platform; only the push channel setup below is Android-only.
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", CommonValue.ChannelName);

        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pushAgent = new AndroidJavaClass("com.umeng.message.PushAgent");
        AndroidJavaObject instance = pushAgent.CallStatic<AndroidJavaObject>("getInstance", currentActivity);
        // Reaches the current Activity through UnityPlayer and sets the push message channel to
        // the same channel name used for analytics.
        instance.Call("setMessageChannel", CommonValue.ChannelName);
    }

    /**
     * 初始化GameObject上的常用组件
     */
    private void InitMonoComponet()
    {
        gameObject.AddComponent<NetworkUpdater>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<MvcMono>();
        // NetworkMgr is added only when no instance exists yet, unlike the other three components,
        // which are always added.
        if (NetworkMgr.Instance == null)
        {
            gameObject.AddComponent<NetworkMgr>();
        }
    }

    void StartLogin()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
        Singleton<GameStageMachine>.Instance.Init();
        Singleton<ConfigManager>.Instance.Parse();

        LocalDataMgr.Init();
        // Reports loading progress as complete before login starts; the timer created next calls
        // TryLogin repeatedly and its id is kept in timeID.
        Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = 1.0f });
        //多次调用
        timeID = TimerHeap.AddTimer(100, 3000, TryLogin);
    }

    void TryLogin() {
        // Because of the post-increment, ticks with tryCount 0 through 9 send a timestamp request
        // and the eleventh tick deletes the timer; it is also deleted on the first tick after
        // IsLoginSuccess is set.
        if (tryCount++ >= 10 || IsLoginSuccess) {
            TimerHeap.DelTimer(timeID);
            timeID = 0;
            return;
        }
        TryGetServerTimestamp();
    }

    void ReqLoginCallBack(JsonData data)
    {
        // A null reply is ignored without any message.
        if (data == null)
        {
            return;
        }

        if (!data.Keys.Contains("result"))
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
            {
                text = "登录异常！",
                ToDo = ConfirmToDo.LoginException
            });
            return;
        }

        // Only result 1 counts as success; any other value takes the retry path.
        int result = int.Parse(data["result"].ToString());
        if (result == 1)
        {
            IsLoginSuccess = true;
            LocalDataMgr.ParseJson(data);
            LocalDataMgr.ReLoadSetting();
            // Login finishes in GetClientVersionCallBack, which decides from the status whether
            // LoginSuccess runs.
            NetworkUpdater.Instance.HttpReqGetClientVersion_New(GetClientVersionCallBack, LocalDataMgr.UID, GameConfig.ClientVersion);
        }
        else
        {
            // On failure the saved password is cleared and the login is retried with the UID-only
            // overload. Its callback is this same method; if that retry also fails, the login
            // error confirm is shown instead.
            if (IsUIDLoginRetried)
            {
                IsUIDLoginRetried = false;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
                {
                    text = "登录异常！",
                    ToDo = ConfirmToDo.LoginException
                });
                return;
            }
            IsUIDLoginRetried = true;
            LocalDataMgr.Password = string.Empty;
            NetworkUpdater.Instance.HttpReqUIDLogin(ReqLoginCallBack);
        }
    }

    void GetShortUrlCallBack(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            string url = json["website"].ToString();
            string platform_url = json["platform_url"].ToString();
            // An empty platform_url means the short URL is fetched from the given website host;
            // otherwise the platform's own short URL is saved directly.
            if (string.IsNullOrEmpty(platform_url))
            {
                ShorUrlDownloadCtrl.host = url;
                ShorUrlDownloadCtrl.Instance.GetShortUrl();
            }
            else
            {
                ShorUrlDownloadCtrl.Instance.SavePlatformShortUrl(platform_url);
            }

        }
    }

    public void GetClientVersionCallBack(JsonData obj)
    {
        // A reply without status shows the version error and never calls LoginSuccess.
        if (!obj.Keys.Contains("status"))
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
            {
                text = "版本检测异常！",
                ToDo = ConfirmToDo.ClientVersionOut
            });

            return;
        }

        int version = int.Parse(obj["status"].ToString());
        // Status 1 logs in silently, 2 logs in and shows a dismissible update notice, and any
        // other value shows the update prompt with ClientVersionOut and does not log in.
        switch (version)
        {
            case 1:
                {
                    LoginSuccess();
                }
                break;
            case 2:
                {
                    LoginSuccess();
                    Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
                    {
                        buttonLabel = "知道了",
                        text = "已有新的版本，请更新！",
                        ToDo = ConfirmToDo.None
                    });
                }
                break;
            default:

                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
                {
                    buttonLabel = "知道了",
                    text = "已有新的版本，请更新！",
                    ToDo = ConfirmToDo.ClientVersionOut
                });
                break;
        }
    }

    void TryGetServerTimestamp() { 
        NetworkUpdater.Instance.HttpReqGetServerTimestamp(GetGetServerTimestampCallBack, LocalDataMgr.UID);
    }

    public void GetGetServerTimestampCallBack(JsonData obj) {
        // Only the first timestamp reply goes on; the flag is set at once, so replies to earlier
        // timer ticks return here and the retry timer stops on its next tick.
        if (IsLoginSuccess) {
            return;
        }
        IsLoginSuccess = true;

        int serverTimestamp = int.Parse(obj["timestamp"].ToString());
        int locaTimestamp = MathUtil.GetTimestamp();

        CommonValue.TimestampOffset = serverTimestamp - locaTimestamp;

        // Logs in with the stored UID and password; a failed result makes ReqLoginCallBack retry
        // once without the password.
        NetworkUpdater.Instance.HttpReqUIDLogin(ReqLoginCallBack, LocalDataMgr.UID, LocalDataMgr.Password);
    }

    void LoginSuccess()
    {
        // SwitchToLoginStage is the callback of VersionConfig.LoadXml, so the loading panel stays
        // up until the version config has loaded.
        VersionConfig.LoadXml(SwitchToLoginStage);
        HeadImageCtrl.Instance.Init();
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
        //播放欢迎语音
        Invoke("PlayWelcome", 1);
        //友盟统计
        GA.ProfileSignIn(LocalDataMgr.UID);
        //加载缩短网址短信
        NetworkUpdater.Instance.HttpReqShortUrlConfig(GetShortUrlCallBack);

        //语音初始化
        VoiceCtrl.Instance.Init();

        Singleton<EventManager>.Instance.FireEvent("FirstLoginMessage", this,null);
    }

    void SwitchToLoginStage()
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        ItemDesConfig.LoadXml();
    }

    void PlayWelcome()
    {
        SoundManager.instance.PlayEffectSound(SoundType.Welcome);
    }

    #endregion

    #region 分享SDK回调方法

    /**
    *回调方法
    */
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        bool resault = false;
        if (state == ResponseState.Success)
        {
            resault = true;
            Debug.Log("share result :");
            if (result != null)
            {
                Debug.Log(MiniJSON.jsonEncode(result));
            }

            Singleton<PopMessageItemMgr>.Instance.ShowMsg("分享成功!", PopType.Common);//分享成功
        }
        else if (state == ResponseState.Fail)
        {
            if (result != null)
                Debug.Log("share fail! error code = " + result["error_code"]
                          + "; error msg = " + result["error_msg"] + "," + result.ToString());

            Singleton<PopMessageItemMgr>.Instance.ShowMsg("分享失败!", PopType.Common);//分享失败
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("share cancel !");
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("分享取消!", PopType.Common);//取消分享
        }
        if (result != null)
        {
            foreach (DictionaryEntry entry in result)
            {
                
                Debug.Log(string.Format("{0}-{1}", entry.Key, entry.Value));
            }
        }

        // Listeners receive true only for Success; Fail and Cancel both report false.
        Singleton<EventManager>.Instance.FireEvent("ShareResultMessage", this, new BoolResultEventArgs() { 
                                        Result  = resault
        });

    }

    /// <summary>
    /// The authorization result is only written to the log.
    /// </summary>
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            if (result.Count > 0)
            {
                print("authorize success !" + "Platform :" + type +
                      "result:" + MiniJSON.jsonEncode(result));
            }
            else
            {
                print("authorize success !" + "Platform :" + type);
            }
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"]
                + "; error msg = " + result["msg"] + "," + result.ToString());
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }

        if (result != null)
        {
            foreach (DictionaryEntry entry in result)
            {
                Debug.Log(string.Format("{0}-{1}", entry.Key, entry.Value));
            }
        }
    }

    /// <summary>
    /// The user info result is only written to the log.
    /// </summary>
    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
            print("Get userInfo success !" + "Platform :" + type);
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"]
                + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
        if (result != null)
        {
            foreach (DictionaryEntry entry in result)
            {
                Debug.Log(string.Format("{0}-{1}", entry.Key, entry.Value));
            }
        }
    }

    /// <summary>
    /// The friend list result is only written to the log.
    /// </summary>
    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get friend list result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"]
                + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
        if (result != null)
        {
            foreach (DictionaryEntry entry in result)
            {
                Debug.Log(string.Format("{0}-{1}", entry.Key, entry.Value));
            }
        }
    }

    /// <summary>
    /// The follow result is only written to the log.
    /// </summary>
    void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("Follow friend successfully !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"]
                + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
        if (result != null)
        {
            foreach (DictionaryEntry entry in result)
            {
                Debug.Log(string.Format("{0}-{1}", entry.Key, entry.Value));
            }
        }
    }

    #endregion

    public void GetNotice(UILabel lbl) {
        StartCoroutine(DoGetNotice(lbl));
    }

    IEnumerator DoGetNotice(UILabel lbl)
    {
        // The appended time string makes the URL differ between requests.
        string noticeURL = CommonValue.ResWebUrl + MathUtil.GetPlatformDir(Application.platform) + "/Notice.txt?v=" + DateTime.Now.ToString("yyyymmddhhmmss");
        
        WWW www = new WWW(noticeURL);
        yield return www;
        // On a download error the label keeps its previous text.
        if (www.error != null)
        {
            Debug.LogError("下载文件失败:>" + noticeURL);
            yield break;
        }

        lbl.text = www.text;
    }

    /// <summary>
    /// Returns the URL string from the native function; CheckInviteRoom calls it only when
    /// CommonValue.IsIOS is true.
    /// </summary>
    public static string GetURLString() {
        return _GetURLString();
    }
    public void OpenIosApp(string content)
    {
        Debug.Log("ios openUrl传参数为:" + content);
        if (string.IsNullOrEmpty(content))
        {
            return;
        }
        string[] s1 = null;
        // Only the part after the first '?' is parsed, with the same key=value handling as other
        // platforms; for x?room=12&token=ab that part is room=12&token=ab.
        s1 = content.Split('?');
        if (s1.Length > 1)
        {
            OpenAndroidApp(s1[1]);
        }
    }

    void OpenAndroidApp(string content)
    {
        Debug.Log("openUrl传参数为:" + content);

        string[] s1 = null;
        string[] s2 = null;

        // Pairs are split on '&' and each one on '='; pairs without '=' are skipped and unknown
        // keys are ignored.
        s1 = content.Split('&');

        if (s1.Length == 0)
        {
            return;
        }

        for (int i = 0; i < s1.Length; i++)
        {
            string str = s1[i];
            s2 = str.Split('=');
            if (s2.Length > 1)
            {
                // room sets both the static roomId and RoomModeData's waitRoomId; int.Parse throws
                // FormatException on a non-numeric value.
                if (s2[0].Equals("room"))
                {
                    //解析房间ID
                    roomId = int.Parse(s2[1]);
                    RoomModeData.Instance.waitRoomId = roomId;
                }
                else if(s2[0].Equals("team_id"))
                {
                    // team_id marks the game as entered from a link, stores the group room id and
                    // reports the link click to the server.
                    Singleton<TeamModeDataMgr>.Instance.IsLinkEnterGame = true;
                    Singleton<TeamModeDataMgr>.Instance.GroupRoomId = int.Parse(s2[1]);
                    NetworkUpdater.Instance.HttpReqTeamClickInviteLink(null);
                }
                else if (s2[0].Equals("token"))
                {
                    // token also marks link entry and stores the group room token as text.
                    Singleton<TeamModeDataMgr>.Instance.IsLinkEnterGame = true;
                    Singleton<TeamModeDataMgr>.Instance.GroupRoomToken = s2[1];
                }
            }
        }
    }

    public void CheckInviteRoom()
    {
        // Invite links are checked only on mobile; iOS reads the URL from the native plugin and
        // keeps its query part, while other platforms pass ImplUtil.GetUriData straight to the
        // pair parser.
        if (CommonValue.IsMobile)
        {
            if ((CommonValue.IsIOS))
            {

                OpenIosApp(GetURLString());

            }
            else
            {
                OpenAndroidApp(ImplUtil.GetUriData());

            }
        }
    }

    #region 支付相关

    /// <summary>
    /// Recharge id sent with the order request; VivoPaySuccCallBack uses it again to find the
    /// config whose buyCount is raised.
    /// </summary>
    public int pay_id = 1;


    public void VivoPay() {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
        // The operating panel stays up until GetVivoOrderCallBack closes it, whatever the result.
        NetworkUpdater.Instance.HttpGetVivoOrder(GetVivoOrderCallBack, pay_id);
    }

    void GetVivoOrderCallBack(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // Order ids and money are kept in fields because VivoPaySucc sends them back to the
            // server after the platform payment.
            store_order = json["store_order"].ToString();
            vivo_order = json["vivo_order"].ToString();
            string signature = json["signature"].ToString();
            money = json["money"].ToString();
            // The config is looked up by the pay_id in the reply, not by the pay_id field.
            int payId = int.Parse(json["pay_id"].ToString());
            string str = string.Empty;
            StringBuilder sb = new StringBuilder();
            RechargeConfig rc = RechargeConfig.Get(payId);
            // The platform string is title, des, money, signature and vivo_order joined by commas,
            // in that order.
            sb.Append(rc.title);
            sb.Append(",");

            sb.Append(rc.des);
            sb.Append(",");
            sb.Append(money);//价格
            sb.Append(",");

            sb.Append(signature);
            sb.Append(",");

            sb.Append(vivo_order);
            str = sb.ToString();

            PlatformSDK.VivoPay(str);

        }
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

    }




    public void VivoPaySucc() {
        // Must follow a successful GetVivoOrderCallBack, because it reports the order fields
        // stored there.
        NetworkUpdater.Instance.HttpPayVivoSucc(VivoPaySuccCallBack, store_order, vivo_order, money);
    }

    void VivoPaySuccCallBack(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("支付成功",PopType.Common);
            RechargeConfig rc = RechargeConfig.Get(pay_id);
            // A successful payment raises the buy count of the config for pay_id, refreshes money,
            // and moves the first-recharge state from 0 to 1 if it was still 0.
            rc.buyCount++;
            NetworkUpdater.Instance.UpdateMoney();
            //首冲礼卡
            if (ActivityCtrl.Instance.GetFirstRechargeState() == 0)
            {
                ActivityCtrl.Instance.SetFirstRechargeState(1);

            }

        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("支付失败",PopType.Common);
        }

    }

    #endregion
}

/*
 * Runs the in-battle HUD as one MonoBehaviour: it finds every widget by child path, then keeps
 * labels, rank lists, minimap dots, pickup tips and effects in step with game state through
 * EventManager events and network message listeners. The value of LocalDataMgr.isOnlineMode picks
 * the data source. Zero or below uses Player and PlayerMgr; above zero uses PlayerOL and
 * PlayerMgrOL, with extra branches for play-room and team modes. Awake fixes the setup order
 * (widgets, effect pool, voice widgets, listeners), and SetHero or SetHeroOL must run before
 * handlers that read the hero. Gold-pickup and score effects pass objects through a small named
 * pool, and incoming voice messages wait in a queue and play one at a time in five-second slots.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.IO;
using LocalMsg;
using room;
using playroom;
using grouproom;
using UnityEngine;
using Umeng;
using LitJson;

/// <summary>
/// 战斗界面
/// </summary>
public class BattlePanel : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first live panel and cleared in OnDestroy; other code reaches the HUD
    /// through this property.
    /// </summary>
    public static BattlePanel Instance
    {
        get;
        private set;
    }

    //ui
    private UIButton BallUIBtn;
    private UIButton PropUIBtn;
    private UILabel PropNumUILbl;
    private UILabel BattleTimeLeftUILbl;

    private GameObject BallUIBtnFx;
    private GameObject PropUIBtnFx;
    private GameObject hand;
    private UILabel NeedleCount;
    private Transform rankTrans;
    private GameObject myRank;
    private GameRankListItem myRankItem;
    private GameObject teamRank;
    private GameTeamRankMyItem myTeamRankItem;
    private UIGridItemList<GameRankListItem> rankList;
    private UIGridItemList<GameTeamRankListItem> teamRankList;
    private UIPanel TouchControl;
    private UIPanel ButtonsPanel;
    private GameObject NameLblProp;
    private GameObject TeamSprite_RedProp;
    private GameObject TeamSprite_GreenProp;
    private GameObject TeamSprite_BlueProp;
    private GameObject PointLblProp;
    private Transform crownTF;
    private Transform PickUpTipsTF;
    private UISprite PickUpIcon;
    private UILabel PickUpLbl;
    private Transform CountDownTF;

    //积分UI版本
    private UILabel PointLbl;
    private GameObject GoldSp;
    private GameObject Gold3D;

    private GameObject questionBtn;
    private GameObject quitBtn;
    private GameObject showMinimapBtn;
    private GameObject hideMinimapBtn;
    private GameObject minimap;
    private UITexture minimapBG;
    private GameObject redPoint;
    private GameObject bluePoint;
    private GameObject addLabel;
    private Transform addRoot;
    private UILabel bombCountLbl;
    private UILabel bombCountLb2;
    private UILabel powerCountLbl;
    private UILabel shoeCountLbl;
    private UITexture dying;
    private UILabel todayBestNameLbl;
    private UILabel todayBestPointLbl;

    /// <summary>
    /// Format shared by the bomb, power and shoe labels to show current over maximum, so 3 and 8
    /// render as "3/8".
    /// </summary>
    private string countStrFormat = "{0}/{1}";

    /// <summary>
    /// Length in seconds of each averaging window in CalcuFPS; the three accumulators below are
    /// reset whenever a window closes.
    /// </summary>
    private float _updateInterval = 1f;

    private UITweener[] PickUpTipsUITweeners;

    private float m_timeLeft;
    private float m_accum;
    private int m_frames;

    /// <summary>
    /// Set by SetHero for offline play and cleared by SetHeroOL, so at most one of the two hero
    /// fields is non-null; handlers choose which one to read from isOnlineMode.
    /// </summary>
    private Player ownerHero;
    private PlayerOL ownerHeroOL;
    /// <summary>
    /// Built from the hero's skill cooldown in SetHero or SetHeroOL, ticked in Update and reset by
    /// the SkillCDReset event; it stays null until a hero is set, which is why Update checks it.
    /// </summary>
    private CountDown SkillCD;
    private Color originalColor, heroColor;

    /// <summary>
    /// Used in two ways: as the number of copies of each pooled effect created in Awake, and as the
    /// number of rows kept in the online rank list.
    /// </summary>
    private readonly int MAX_PLAYERS = 6;

    /// <summary>
    /// Pool keyed by resource name ("Gold3D", "GoldSp", "addLabel"); each list holds inactive
    /// objects ready for reuse and is capped at 100 by ReturnBattlePanelRes.
    /// </summary>
    private Dictionary<string, List<GameObject>> _dictBattlePanelResPool;

    /// <summary>
    /// Guards OnEnable so PickupTipsPanel is opened once per enable even though Start and
    /// OnGameStartEventHandler call OnEnable again; OnDisable clears it and closes that panel.
    /// </summary>
    private bool isShowing;

    /// <summary>
    /// Scene instance of the gold3DRoot prefab that parents the pooled 3D coins; Gold3D itself is a
    /// child of the prefab asset and serves only as the template to clone.
    /// </summary>
    private GameObject gold3DRoot;

    #region room mode

    private GameObject scoreIcon;

    private GameObject viewing;
    private GameObject addScore;
    private GameObject changeView;
    private GameObject todayBest;

    /// <summary>
    /// Room-mode score popup toggled by scoreIcon; its labels are filled in ClickScoreIcon and its
    /// grid in OnBattlePointChangeEventHandler.
    /// </summary>
    private GameObject rankScore;  //观看、追分、得分note
    private UILabel roomScore_round;
    private UILabel roomScore_kill;
    private UILabel roomScore_death;
    private UILabel roomScore_allKill;
    private UILabel roomScore_allDeath;
    private GameObject roomScore_close;
    private UIGridItemList<RoomScoreListItem> roomScoreList;

    /// <summary>
    /// True only when the online mode equals SocketInfo.PlayRoom; EnterViewing returns early when
    /// it is false.
    /// </summary>
    private bool isRoomMode;

    #endregion

    #region 语音

    private UISprite voiceIcon;
    private UISprite voiceFlag;
    private BoxCollider voiceIconCol;
    private GameObject voiceCountDown;
    private UILabel voiceTime;
    private GameObject voiceRecording;
    private UILabel recordTip;
    private UIGrid volumeGrid;
    private GameObject[] volume6;
    private GameObject voiceMsg;
    private GameObject lockIcon;
    private UILabel voiceMsgName;
    private GameObject lockBn;
    private UILabel lockText;

    /// <summary>
    /// Voice message on screen now; null means PlayVoiceMsg may take the next one from voiceQueue.
    /// </summary>
    private PlayerVoiceUrl curVoice;
    private Queue<PlayerVoiceUrl> voiceQueue = new Queue<PlayerVoiceUrl>();
    /// <summary>
    /// Used both to send protocol messages and to receive the chat-lock, chat-info and re-entry
    /// replies registered in AddEvent.
    /// </summary>
    private GameCtrlBase voiceProto;
    private long selfPlayerID;
    /// <summary>
    /// Player IDs toggled by the lock button; the meaning flips with autoPlayVoice: with auto-play
    /// on, listed players are shown silently, and with it off, only listed players are heard.
    /// </summary>
    private List<long> playerCanSound = new List<long>();
    private bool autoPlayVoice;
    /// <summary>
    /// Set on GameOver so that PlayVoiceMsgEnd stops the battle background music again after a
    /// voice message ends.
    /// </summary>
    private bool gameIsOver;

    #endregion

    #region 摇杆

    /// <summary>
    /// OnEnable enables the online stick when isOnlineMode is above zero and the offline stick
    /// otherwise, so only one of them drives the hero.
    /// </summary>
    private JoyStickMgrOL joyStickMgrOL;
    private JoyStickMgr joyStickMgr;

    #endregion

    /// <summary>
    /// Resolves every widget from hierarchy paths, so the paths must match the prefab; later
    /// methods read these fields without null checks. It ends by setting mIsInited, which lets
    /// SetHero and SetHeroOL write hero values into the labels.
    /// </summary>
    void ConfigUI()
    {
        Transform transform = base.transform;

        BallUIBtn = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/BallBtn").GetComponent<UIButton>();
        PropUIBtn = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/PropBtn").GetComponent<UIButton>();
        PropNumUILbl = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/PropBtn/Label").GetComponent<UILabel>();
        BattleTimeLeftUILbl = UIBaseItem.FindChild(gameObject, "timeBG/time").GetComponent<UILabel>();
        BallUIBtnFx = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/BallBtn/fx_anjianchufa");
        PropUIBtnFx = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/PropBtn/fx_anjianchufa");
        // Wrapping the two action buttons lets OnLeftRightSetChangeEventHandler mirror each button
        // together with its count bar when the left/right setting changes.
        bombBtnItem = new JoystickSubItem(BallUIBtn.gameObject);
        needlebBtnItem = new JoystickSubItem(PropUIBtn.gameObject);
        bombBtnItem.AddLeftRigthItem(UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/BallBtn/countbar"));
        needlebBtnItem.AddLeftRigthItem(UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/PropBtn/countbar"));
        
        bombCountLb2 = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/BallBtn/countbar/count").GetComponent<UILabel>();
        hand = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/PropBtn/hand");
        NeedleCount = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel/PropBtn/countbar/count").GetComponent<UILabel>();
        
        rankTrans = transform.Find("rank");
        myRank = transform.Find("myRank").gameObject;
        // Row for the local player's own rank, filled from the entry flagged isHero in
        // OnBattlePointChangeEventHandler, so the player sees their own row even outside the top
        // rows.
        myRankItem = new GameRankListItem(myRank.transform.Find("Item").gameObject);
        myRankItem.SetActive(true);

        #region room mode
        scoreIcon = transform.Find("scoreIcon").gameObject;

        viewing = transform.Find("viewing").gameObject;
        addScore = transform.Find("addScore").gameObject;
        changeView = transform.Find("changeview").gameObject;

        rankScore = transform.Find("rankScore").gameObject;
        Transform rankScoreTrans = rankScore.transform;
        roomScore_round = rankScoreTrans.Find("round").GetComponent<UILabel>();
        roomScore_kill = rankScoreTrans.Find("cur_kill").GetComponent<UILabel>();
        roomScore_death = rankScoreTrans.Find("cur_death").GetComponent<UILabel>();
        roomScore_allKill = rankScoreTrans.Find("total_kill").GetComponent<UILabel>();
        roomScore_allDeath = rankScoreTrans.Find("total_death").GetComponent<UILabel>();
        roomScore_close = rankScoreTrans.Find("close").gameObject;
        roomScoreList = new UIGridItemList<RoomScoreListItem>(rankScoreTrans.Find("rankGrid").gameObject);

        waringObj = transform.Find("Warning").gameObject;
        waringLb = transform.Find("Warning/time").GetComponent<UILabel>();
        #endregion
        #region team mode
        todayBest = transform.Find("todayBest").gameObject;

        teamRank = transform.Find("teamRank").gameObject;
        teamRankList = new UIGridItemList<GameTeamRankListItem>(UIBaseItem.FindChild(teamRank, "rankGrid"));
        myTeamRankItem = new GameTeamRankMyItem(transform.Find("myTeamRank/Item").gameObject);
        #endregion

        rankList = new UIGridItemList<GameRankListItem>(UIBaseItem.FindChild(gameObject, "rank/rankGrid"));
        TouchControl = UIBaseItem.FindChild(gameObject, "TouchControl").GetComponent<UIPanel>();
        ButtonsPanel = UIBaseItem.FindChild(gameObject, "ButtonsSubPanel").GetComponent<UIPanel>();
        NameLblProp = UIBaseItem.FindChild(gameObject, "NameSubPanel/NameLblProp");
        PointLblProp = UIBaseItem.FindChild(gameObject, "NameSubPanel/PointLblProp");
        TeamSprite_BlueProp = UIBaseItem.FindChild(gameObject, "NameSubPanel/blue");
        TeamSprite_RedProp = UIBaseItem.FindChild(gameObject, "NameSubPanel/red");
        TeamSprite_GreenProp = UIBaseItem.FindChild(gameObject, "NameSubPanel/green");

        crownTF = UIBaseItem.FindChild(gameObject, "MiscPanel/crownSp").transform;
        PickUpTipsTF = UIBaseItem.FindChild(gameObject, "MiscPanel/getPropTips").transform;
        PickUpIcon = UIBaseItem.FindChild(gameObject, "MiscPanel/getPropTips/BG/Icon").GetComponent<UISprite>();
        PickUpLbl = UIBaseItem.FindChild(gameObject, "MiscPanel/getPropTips/BG/Count").GetComponent<UILabel>();
        // The countdown effect is created once, parked at (1000, 1000, 1000), hidden and kept
        // across scene loads; BattleTimeLeftChangeEventHandler shows it at nine seconds left and
        // UpdateCDPos keeps it in front of the main camera while it is active.
        if (CountDownTF == null)
        {
			ResourceRequest request = Resources.LoadAsync<GameObject>("fx/fx_daojishi");
			GameObject prefab = request.asset as GameObject;
			GameObject go = (GameObject)GameObject.Instantiate(prefab);
            CountDownTF = go.transform;
            CountDownTF.position = new Vector3(1000, 1000, 1000);
            go.SetActive(false);
            GameObject.DontDestroyOnLoad(go);
        }

        //积分UI版本
        PointLbl = UIBaseItem.FindChild(gameObject, "Point/Label").GetComponent<UILabel>();

        GoldSp = UIBaseItem.FindChild(gameObject, "MiscPanel/goldSp");
        // The template is taken from the prefab asset, while a separate instance of the same
        // prefab becomes gold3DRoot, which parents the pooled copies.
        if (Gold3D == null)
        {
            GameObject gold3DRootPrefab = Resources.Load<GameObject>("Prefab/gold3DRoot");
            Gold3D = UIBaseItem.FindChild(gold3DRootPrefab, "gold3D");
            gold3DRoot = GameObject.Instantiate(gold3DRootPrefab);
        }

        questionBtn = UIBaseItem.FindChild(gameObject, "rankTitle/questionBtn");
        quitBtn = UIBaseItem.FindChild(gameObject, "rankTitle/quitBtn");
        showMinimapBtn = UIBaseItem.FindChild(gameObject, "showMinimapBtn");
        hideMinimapBtn = UIBaseItem.FindChild(gameObject, "Minimap/hideMinimapBtn");
        minimap = UIBaseItem.FindChild(gameObject, "Minimap");
        minimapBG = UIBaseItem.FindChild(gameObject, "Minimap/MinimapBG").GetComponent<UITexture>();
        redPoint = UIBaseItem.FindChild(gameObject, "Minimap/MinimapBG/redPoint");
        bluePoint = UIBaseItem.FindChild(gameObject, "Minimap/MinimapBG/bulePoint");
        addLabel = UIBaseItem.FindChild(gameObject, "Point/addRoot/addLabel");

        addRoot = UIBaseItem.FindChild(gameObject, "Point/addRoot").transform;
        bombCountLbl = UIBaseItem.FindChild(gameObject, "Info/Grid/bombIcon/bombCount").GetComponent<UILabel>();
        powerCountLbl = UIBaseItem.FindChild(gameObject, "Info/Grid/powerIcon/powerCount").GetComponent<UILabel>();
        shoeCountLbl = UIBaseItem.FindChild(gameObject, "Info/Grid/shoeIcon/shoeCount").GetComponent<UILabel>();
        dying = UIBaseItem.FindChild(gameObject, "dying").GetComponent<UITexture>();
        todayBestNameLbl = UIBaseItem.FindChild(gameObject, "todayBest/name").GetComponent<UILabel>();
        todayBestPointLbl = UIBaseItem.FindChild(gameObject, "todayBest/point").GetComponent<UILabel>();

        // Both stick managers sit on the TouchControl object; OnEnable decides which one is
        // enabled.
        joyStickMgr = UIBaseItem.FindChild(gameObject, "TouchControl").GetComponent<JoyStickMgr>();
        joyStickMgrOL = UIBaseItem.FindChild(gameObject, "TouchControl").GetComponent<JoyStickMgrOL>();

        mIsInited = true;
    }

    /// <summary>
    /// Order matters: the duplicate check comes first, ConfigUI fills the fields that the pool
    /// warm-up clones, voiceProto must exist before AddEvent registers its listeners, and the two
    /// setting handlers run last so the saved alpha and side are applied to widgets that already
    /// exist.
    /// </summary>
    void Awake()
    {
        // A second panel destroys its own GameObject and returns, leaving the existing Instance in
        // place.
        if (BattlePanel.Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        BattlePanel.Instance = this;

        pointMap = new Dictionary<string, GameObject>();

        ConfigUI();

        _dictBattlePanelResPool = new Dictionary<string, List<GameObject>>();
        // Each pass puts one copy of each effect into the pool, so with MAX_PLAYERS at 6 the pool
        // starts with six 3D coins, six coin sprites and six score labels.
        int i = 0;
        for (; i < MAX_PLAYERS; i++)
        {
            ReturnBattlePanelRes("Gold3D", NGUITools.AddChild(gold3DRoot, Gold3D));
            ReturnBattlePanelRes("GoldSp", NGUITools.AddChild(GoldSp.transform.parent.gameObject, GoldSp));
            ReturnBattlePanelRes("addLabel", NGUITools.AddChild(addLabel.transform.parent.gameObject, addLabel));
        }

        #region 语音

        Transform trans = transform;
        Transform vtrans = trans.FindChild("voiceIcon");
        voiceIcon = vtrans.GetComponent<UISprite>();
        voiceFlag = vtrans.FindChild("icon").GetComponent<UISprite>();
        voiceIconCol = vtrans.GetComponent<BoxCollider>();
        Transform voicecd = vtrans.FindChild("Voice");
        voiceCountDown = voicecd.gameObject;
        voiceTime = voicecd.FindChild("voicetime").GetComponent<UILabel>();
        Transform vertrans = trans.FindChild("voiceRecording");
        voiceRecording = vertrans.gameObject;
        recordTip = vertrans.FindChild("tip").GetComponent<UILabel>();
        Transform voltrans = vertrans.FindChild("icon/Grid");
        volumeGrid = voltrans.GetComponent<UIGrid>();
        // Holds the children of icon/Grid in hierarchy order; ShowVolume6 shows a tail of this
        // array to draw the volume level.
        volume6 = new GameObject[voltrans.childCount];
        for (int j = 0; j < volume6.Length; j++)
        {
            volume6[j] = voltrans.GetChild(j).gameObject;
        }
        Transform voimsgtrans = trans.FindChild("voiceMsg");
        voiceMsg = voimsgtrans.gameObject;
        voiceMsgName = voimsgtrans.FindChild("name").GetComponent<UILabel>();
        lockBn = voimsgtrans.FindChild("bn").gameObject;
        lockIcon = voimsgtrans.FindChild("lock").gameObject;
        lockText = lockBn.transform.FindChild("text").GetComponent<UILabel>();

        // Created here, before AddEvent, because AddEvent registers the voice and re-entry
        // listeners on it.
        voiceProto = new GameCtrlBase();

        #endregion

        AddEvent();

        // The two hex strings are parsed into the colour fields; TryParseHtmlString leaves the
        // field unchanged if parsing fails.
        ColorUtility.TryParseHtmlString("#DBEED9FF", out originalColor);
        ColorUtility.TryParseHtmlString("#25DF12FF", out heroColor);

        // The handlers are called directly with null arguments so the stored settings take effect
        // at startup as well as when the settings events fire later.
        OnAlphaSetChangeEventHandler(this, null);
        OnLeftRightSetChangeEventHandler(this, null);
    }

    /// <summary>
    /// Makes sure UICamera.currentCamera is set, because LateUpdate and the gold effects convert
    /// positions through it, then reruns OnEnable so the layout is applied with that camera in
    /// place.
    /// </summary>
    void Start()
    {
        if (UICamera.currentCamera == null)
        {
            UICamera.currentCamera = UnityEngine.GameObject.Find("UI Root/Camera").GetComponent<Camera>();
        }

        OnEnable();
    }

    /// <summary>
    /// Clearing Instance lets a later panel register in Awake; RemoveEvent detaches every handler
    /// AddEvent attached.
    /// </summary>
    void OnDestroy()
    {
        BattlePanel.Instance = null;

        RemoveEvent();
    }

    void Update()
    {
        CalcuFPS();

        if (SkillCD != null)
        {
            SkillCD.Tick(Time.deltaTime);
        }
    }

    /// <summary>
    /// Resets the voice state and lays out the HUD for the current mode. It runs on enable, from
    /// Start and on every GameStart event, so each step must be safe to repeat. The play-room
    /// layout moves the rank list to y 330 and the mic to y -50; other modes use 264 and 24.
    /// </summary>
    void OnEnable()
    {
        if (!isShowing)
        {
            isShowing = true;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PickupTipsPanel);
        }
        // Online mode drives the hero through JoyStickMgrOL and offline through JoyStickMgr; the
        // quit button is shown only offline.
        joyStickMgrOL.SetEnabled(LocalDataMgr.isOnlineMode > 0);
        joyStickMgr.SetEnabled(LocalDataMgr.isOnlineMode <= 0);

        quitBtn.SetActive(LocalDataMgr.isOnlineMode <= 0);

        selfPlayerID = LocalDataMgr.PlayerId;
        playerCanSound.Clear();
        voiceIconCol.enabled = true;
        voiceFlag.spriteName = "z-x-anniu-2-1";
        curVoice = null;
        // Auto-play is read once per enable from the stored setting value 1; playerCanSound is
        // cleared above, so mute choices do not carry over between battles.
        autoPlayVoice = LocalDataMgr.VoiceAutoOn == 1;
        voiceQueue.Clear();
        gameIsOver = false;

        voiceIcon.gameObject.SetActive(LocalDataMgr.isOnlineMode > 0);
        rankTrans.gameObject.SetActive(true);

        isRoomMode = LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom;

        Vector3 rankPos = rankTrans.localPosition;
        Vector3 mikePos = voiceIcon.transform.localPosition;
        if (isRoomMode)
        {
            rankPos.y = 330;
            mikePos.y = -50;
            myRank.SetActive(true);
            todayBest.SetActive(false);
            scoreIcon.SetActive(true);
            teamRank.SetActive(false);
            myTeamRankItem.parent.SetActive(false);
            //是否在观看
            if (!TouchControl.gameObject.activeSelf)
            {
                ExitViewing();
            }
            if (ownerHeroOL != null && ownerHeroOL.DataModel.BattlePoint <= 0)
            {
                EnterViewing();
            }
            // Starts the coroutine that fills the resource pool with warning and obstacle units
            // for this map.
            CheckStoneAndWarning();
        }
        else
        {
            rankPos.y = 264;
            mikePos.y = 24;
            myRank.SetActive(false);
            todayBest.SetActive(true);
            scoreIcon.SetActive(false);
            teamRank.SetActive(false);
            if (myTeamRankItem != null)
            {
                myTeamRankItem.parent.SetActive(false);
            }
           
        }
        rankTrans.localPosition = rankPos;
        voiceIcon.transform.localPosition = mikePos;
        waringObj.SetActive(false);

        // A stored IsLeft of 1 puts the mic and score icons at x -615, and any other value puts
        // them at x 615.
        if (LocalDataMgr.IsLeft == 1)
        {
            Vector3 pos = voiceIcon.transform.localPosition;
            pos.x = -615;
            voiceIcon.transform.localPosition = pos;
            pos = scoreIcon.transform.localPosition;
            pos.x = -615;
            scoreIcon.transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = voiceIcon.transform.localPosition;
            pos.x = 615;
            voiceIcon.transform.localPosition = pos;
            pos = scoreIcon.transform.localPosition;
            pos.x = 615;
            scoreIcon.transform.localPosition = pos;
        }

        // Runs last so that in team mode it overrides the rank widgets shown or hidden by the
        // branches above.
        InitTeamRank();
    }

    /// <summary>
    /// In team mode only the team rank list and the own-team row stay visible; other modes keep the
    /// layout set by OnEnable.
    /// </summary>
    void InitTeamRank()
    {
        if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
        {
            rankTrans.gameObject.SetActive(false);
            myRank.SetActive(false);
            todayBest.SetActive(false);
            teamRank.SetActive(true);
            myTeamRankItem.parent.SetActive(true);
        }
    }


    void CheckStoneAndWarning()
    {
        StopCoroutine(AddToPool());
        StartCoroutine(AddToPool());
    }

    /// <summary>
    /// Waits for the end of the frame, then on each frame takes one unit from GameResPool and hands
    /// it back for each name still under its target, until the pool reports at least 70 "warning_2"
    /// units and 200 of the map's UnDestroy resource. Without a MapConfig it does nothing. For
    /// example, counts of 68 and 200 run only the warning branch until the first count reaches 70.
    /// </summary>
    IEnumerator AddToPool()
    {
        yield return new WaitForEndOfFrame();
        if (Singleton<BattleDataModelOL>.Instance.MapConfig == null)
            yield break;
        String stoneName = Singleton<BattleDataModelOL>.Instance.MapConfig.UnDestroy;
        String warningName = "warning_2";
        int count = Singleton<GameResPool>.Instance.GetResCount(warningName);
        int count2 = Singleton<GameResPool>.Instance.GetResCount(stoneName);
        while (count < 70 || count2 < 200)
        {
            if (count < 70)
            {
                Singleton<GameResPool>.Instance.ReturnUnitRes(warningName, Singleton<GameResPool>.Instance.GetNPCUnitRes(warningName));
            }
            if (count2 < 200)
            {
                Singleton<GameResPool>.Instance.ReturnUnitRes(stoneName, Singleton<GameResPool>.Instance.GetNPCUnitRes(stoneName));
            }
            count = Singleton<GameResPool>.Instance.GetResCount(warningName);
            count2 = Singleton<GameResPool>.Instance.GetResCount(stoneName);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Undoes per-battle state: returns score labels still in flight, resets the label counter,
    /// unpauses audio, stops any recording on mobile, hides the voice widgets, sends queued coins
    /// back to the pool and, in play-room mode, leaves spectate mode.
    /// </summary>
    void OnDisable()
    {
        isShowing = false;
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.PickupTipsPanel);
        // Labels in this list belong to ShowAddPoint coroutines that have not finished; those
        // coroutines do not resume once the GameObject goes inactive, so their labels are returned
        // here.
        if (addPointNotRecycle.Count > 0)
        {
            for (int i = 0; i < addPointNotRecycle.Count; i++)
            {
                ReturnBattlePanelRes("addLabel", addPointNotRecycle[i]);
            }
        }

        addPointNotRecycle.Clear();
        // Reset so the next ShowAddPoint does not wait on a slot held by a coroutine that was
        // stopped.
        this.addPointMoveCount = 0;

        // Reverses the pause that recording or voice playback may have set.
        AudioListener.pause = false;
        if (CommonValue.IsMobile)
            VoiceCtrl.Instance.StopRecordUrl();

        voiceMsg.SetActive(false);
        voiceRecording.SetActive(false);
        voiceCountDown.SetActive(false);
        if (hand != null)
            hand.SetActive(false);

        // Coins still tweening sit in these queues; returning them keeps the pool counts whole for
        // the next battle.
        while (collectQ3D.Count > 0)
        {
            ReturnBattlePanelRes("Gold3D", collectQ3D.Dequeue());
        }
        collectQ3D.Clear();

        while (disappearQ.Count > 0)
        {
            ReturnBattlePanelRes("GoldSp", disappearQ.Dequeue());
        }
        disappearQ.Clear();

        rankScore.SetActive(false);
        if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
        {
            ExitViewing();
        }
    }

    #region room mode  

    /// <summary>
    /// 房间模式的积分处理
    /// </summary>
    void ClickScoreIcon(GameObject go)
    {
        if (!rankScore.activeSelf)
        {
            roomScore_round.text = string.Format("{0}/{1}", RoomModeData.Instance.RoundNum, RoomModeData.Instance.roundCount);
            roomScore_kill.text = ownerHeroOL.DataModel.KillCount.ToString();
            roomScore_death.text = ownerHeroOL.DataModel.BeKillCount.ToString();
            roomScore_allKill.text = RoomModeData.Instance.GetTotalKill(selfPlayerID).ToString();
            roomScore_allDeath.text = RoomModeData.Instance.GetTotalDeath(selfPlayerID).ToString();
            rankScore.SetActive(true);
        }
        else
        {
            rankScore.SetActive(false);
        }
    }

    void ClickScoreRoomClose(GameObject go)
    {
        rankScore.SetActive(false);
    }

    /// <summary>
    /// Runs on every death event, but only a hero whose battle points have reached zero or below is
    /// put into spectate mode; it reads ownerHeroOL, so SetHeroOL must have run.
    /// </summary>
    void PlayerDeadEventHandler(object sender, System.EventArgs e)
    {
        if (ownerHeroOL.DataModel.BattlePoint <= 0)
        {
            EnterViewing();
        }
    }

    /// <summary>
    /// Shows the shrink warning with a five-second countdown. Any running warning timer is deleted
    /// first, so a repeated warning restarts the count instead of running two timers; the new timer
    /// calls ShowWarningTime once a second.
    /// </summary>
    void RoomWaringEventHandler(object sender, System.EventArgs e)
    {
        waringObj.SetActive(true);
        waringTimeCount = 5;
        waringLb.text = string.Format(warningStr, waringTimeCount);
        if (waringTimerId > 0)
        {
            TimerHeap.DelTimer(waringTimerId);
            waringTimerId = 0;
        }
        waringTimerId = TimerHeap.AddTimer(1000, 1000, ShowWarningTime);
    }

    /// <summary>
    /// NGUI colour-tagged text; {0} receives the seconds left.
    /// </summary>
    private string warningStr = "[FFA800]{0}秒后[-][FF0000]活动区域即将缩小[-]";

    /// <summary>
    /// Called by name through Invoke from OnGameStartEventHandler, so renaming it breaks that call
    /// silently.
    /// </summary>
    void ShowEnterScore()
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("游戏开始，已经带入{0}积分", RoomModeData.Instance.oneEnterScore), PopType.Common);
    }
    /// <summary>
    /// Counts down once per timer tick: starting from 5 the label shows 4, 3, 2, 1, 0, and on the
    /// tick that reaches 0 the timer is deleted and the banner hidden.
    /// </summary>
    void ShowWarningTime()
    {
        waringTimeCount--;
        waringLb.text = string.Format(warningStr, waringTimeCount);
        if (waringTimeCount <= 0)
        {
            TimerHeap.DelTimer(waringTimerId);
            waringTimerId = 0;
            waringObj.SetActive(false);
        }
    }

    void ClickAddScore(GameObject go)
    {
        PopAddScore();
    }

    /// <summary>
    /// Moves the spectator camera to the next player through PlayerMgrOL.
    /// </summary>
    void ClickChangeView(GameObject go)
    {
        PlayerMgrOL.Instance.LookNextPlayer();
    }

    /// <summary>
    /// Spectate mode for the play room: it hides the touch stick and action buttons, disables the
    /// online stick, shows the viewing banner and the change-view button, points the camera at the
    /// next player and fires ShowBuffBnMessage with false.
    /// </summary>
    void EnterViewing()
    {
        if (!isRoomMode)
            return;
        TouchControl.gameObject.SetActive(false);
        joyStickMgrOL.SetEnabled(false);
        ButtonsPanel.gameObject.SetActive(false);
        viewing.SetActive(true);
        changeView.SetActive(true);
        PlayerMgrOL.Instance.LookNextPlayer(true);
        EventManager.Instance.FireEvent("ShowBuffBnMessage", this, new BoolResultEventArgs() { Result = false });
    }

    /// <summary>
    /// Shows a yes-only dialog; the amount in the text is 2000 when TimeId is 1 and 4000 otherwise,
    /// and it appears only in the dialog text, not in the request that OnAddScoreClick sends.
    /// </summary>
    void PopAddScore()
    {
        DialogViewData data = new DialogViewData();
        data.onDialogClick = OnAddScoreClick;
        data.title = string.Empty;
        data.text = string.Format("增加{0}积分并继续游戏?", RoomModeData.Instance.TimeId != 1 ? 4000 : 2000);
        data.yesLabel = "确定";
        data.flags = DialogViewData.YES;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, data);
    }

    /// <summary>
    /// Only the YES flag sends the re-entry request; the reply arrives in OnPlayerAnewMsgResult.
    /// </summary>
    void OnAddScoreClick(int flag)
    {
        if (flag == DialogViewData.YES)
        {
            voiceProto.SendProtocol(new playroom.PlayerAnewReqs());
        }
    }

    /// <summary>
    /// Runs when a PlayerAnewReqs message arrives; after parsing it, the panel leaves spectate mode
    /// and asks the network layer to revive the hero.
    /// </summary>
    void OnPlayerAnewMsgResult(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer bf = e as ByteBuffer;
            byte[] buffer = bf.ReadProtobufBytes();
            MemoryStream mStream = new MemoryStream(buffer);
            playroom.PlayerAnewReqs req = ProtoBuf.Serializer.Deserialize<playroom.PlayerAnewReqs>(mStream);
            ExitViewing();

            NetworkMgr.Instance.SendPlayerReviveReq();
        }
    }

    /// <summary>
    /// Reverses EnterViewing: it shows the controls, binds the online stick to ownerHeroOL cast to
    /// HeroOL, hides the viewing, add-score and change-view widgets and fires ShowBuffBnMessage
    /// with true. A null ownerHeroOL casts to null.
    /// </summary>
    void ExitViewing()
    {
        Debug.Log("ExitViewing()");
        TouchControl.gameObject.SetActive(true);
        joyStickMgrOL.SetHero((HeroOL)ownerHeroOL);
        joyStickMgrOL.SetEnabled(true);
        ButtonsPanel.gameObject.SetActive(true);
        viewing.SetActive(false);
        addScore.SetActive(false);
        changeView.SetActive(false);
        EventManager.Instance.FireEvent("ShowBuffBnMessage", this, new BoolResultEventArgs() { Result = true });
    }
    #endregion

    /// <summary>
    /// Runs after the frame's movement, so the crown, pickup tips and score labels track this
    /// frame's positions. The crown follows the top player: from PlayerMgrOL when online with a
    /// hero model, otherwise from PlayerMgr. Its position is projected from the main camera to the
    /// screen, raised by crownYOffset, and mapped back into UI space.
    /// </summary>
    void LateUpdate()
    {
        if (Camera.main != null && UICamera.currentCamera != null && crownTF != null)
        {
            Vector3 srceenPos = Vector3.zero;
            GameObject curMax = null;
            if (LocalDataMgr.isOnlineMode > 0 && ownerHeroOL != null && ownerHeroOL.modelContainerTF != null)
            {
                PlayerOL unitOl = PlayerMgrOL.Instance.GetTheTop();
                if (unitOl != null)
                {
                    curMax = unitOl.ResModel;
                }
            }
            else
            {
                UnitBase max = PlayerMgr.Instance.GetTheTop();
                if (max != null && max.modelContainerTF != null)
                {
                    curMax = max.ResModel;
                }
            }
            if (curMax != null)
            {
                srceenPos = Camera.main.WorldToScreenPoint(curMax.transform.position);
            }
            // Depth is cleared so the UI camera maps only the screen x and y; the crown is hidden
            // when there is no top player or its model is inactive.
            srceenPos.z = 0;
            crownTF.position = UICamera.currentCamera.ScreenToWorldPoint(srceenPos + new Vector3(0, CommonValue.crownYOffset, 0));
            crownTF.gameObject.SetActive(curMax != null && curMax.activeSelf);

        }

        // The pickup tips and the floating score labels both sit pickUpYOffset above the local
        // hero on screen, using the hero object that belongs to the current mode.
        if (LocalDataMgr.isOnlineMode > 0)
        {
            if (Camera.main != null && UICamera.currentCamera != null && ownerHeroOL != null && ownerHeroOL.modelContainerTF != null)
            {
                Vector3 screenPos = Camera.main.WorldToScreenPoint(ownerHeroOL.modelContainerTF.position);
                screenPos.z = 0;

                if (PickUpTipsTF != null)
                {
                    PickUpTipsTF.position = UICamera.currentCamera.ScreenToWorldPoint(screenPos + new Vector3(0, CommonValue.pickUpYOffset, 0));
                }

                if (addRoot != null)
                {
                    addRoot.position = UICamera.currentCamera.ScreenToWorldPoint(screenPos + new Vector3(0, CommonValue.pickUpYOffset, 0));
                }
            }
        }
        else
        {
            if (Camera.main != null && UICamera.currentCamera != null && ownerHero != null && ownerHero.modelContainerTF != null)
            {
                Vector3 screenPos = Camera.main.WorldToScreenPoint(ownerHero.modelContainerTF.position);
                screenPos.z = 0;

                if (PickUpTipsTF != null)
                {
                    PickUpTipsTF.position = UICamera.currentCamera.ScreenToWorldPoint(screenPos + new Vector3(0, CommonValue.pickUpYOffset, 0));
                }

                if (addRoot != null)
                {
                    addRoot.position = UICamera.currentCamera.ScreenToWorldPoint(screenPos + new Vector3(0, CommonValue.pickUpYOffset, 0));
                }
            }
        }

        // Keeps the countdown effect in front of the main camera while it is shown.
        UpdateCDPos();

        //用键盘子弹
        if(Input.GetKeyDown(KeyCode.F))
            OnPropUIBtnClick (null);
    }

    /// <summary>
    /// Calls RemoveEvent first so a repeated call starts from a clean set of handlers. Each chat
    /// message is registered for its room, play-room and group-room types, and the handlers choose
    /// which one to parse from the current mode.
    /// </summary>
    void AddEvent()
    {
        RemoveEvent();

        UIEventListener.Get(BallUIBtn.gameObject, false).onPress = OnBallUIBtnPress;
        UIEventListener.Get(PropUIBtn.gameObject, false).onClick = OnPropUIBtnClick;

        UIEventListener.Get(quitBtn, false).onClick = OnQuitUIBtnClick;
        UIEventListener.Get(showMinimapBtn, false).onClick = OnShowMinimapBtnClick;
        UIEventListener.Get(hideMinimapBtn, false).onClick = OnHideMinimapBtnClick;
        UIEventListener.Get(questionBtn, false).onClick = OnQuestionBtnClick;
        UIEventListener.Get(voiceIcon.gameObject, false).onPress = OnVoiceRecordBtnPress;
        UIEventListener.Get(lockBn, false).onClick = OnVoiceLockBtnClick;

        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.ChatLockReqs)), OnVoiceRecordResult, 0);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.ChatLockReqs)), OnVoiceRecordResult, 0);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ChatLockReqs)), OnVoiceRecordResult, 0);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.ChatInfoReqs)), OnVoiceMsgResult, 0);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.ChatInfoReqs)), OnVoiceMsgResult, 0);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ChatInfoReqs)), OnVoiceMsgResult, 0);

        EventManager.Instance.AddEventListener("BallNumChange", BallNumChangeEventHandler);
        EventManager.Instance.AddEventListener("BallPowerChange", BallPowerChangeEventHandler);
        EventManager.Instance.AddEventListener("SpeedChange", SpeedChangEventHandler);

        EventManager.Instance.AddEventListener("PropNumChange", PropNumChangeEventHandler);

        EventManager.Instance.AddEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);

        EventManager.Instance.AddEventListener("SkillCDReset", SkillResetEventHandler);

        //积分UI版本
        EventManager.Instance.AddEventListener("BattlePointChange", OnBattlePointChangeEventHandler);

        EventManager.Instance.AddEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
        EventManager.Instance.AddEventListener("AlphaSetChange", OnAlphaSetChangeEventHandler);

        EventManager.Instance.AddEventListener("GameStart", OnGameStartEventHandler);
        EventManager.Instance.AddEventListener("GameOver", OnGameOverEventHandler);

        EventManager.Instance.AddEventListener("ShowGoldCollect", OnShowGoldCollectEventHandler);
        EventManager.Instance.AddEventListener("HeroDying", OnHeroDyingEventHandler);
        EventManager.Instance.AddEventListener("BombLaydown", OnBombLaydown);
        EventManager.Instance.AddEventListener("BombDispose", OnBombDispose);
        #region room mode

        UIEventListener.Get(scoreIcon, true).onClick = ClickScoreIcon;
        UIEventListener.Get(addScore, true).onClick = ClickAddScore;
        UIEventListener.Get(changeView, true).onClick = ClickChangeView;
        UIEventListener.Get(roomScore_close, true).onClick = ClickScoreRoomClose;
        EventManager.Instance.AddEventListener("GamePlayerDeadMessage", PlayerDeadEventHandler);
        voiceProto.AddMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayerAnewReqs)), OnPlayerAnewMsgResult, 0);
        EventManager.Instance.AddEventListener("ShowRoomWarningMessage", RoomWaringEventHandler);
        #endregion
    }

    /// <summary>
    /// Mirrors AddEvent handler for handler; voiceProto is null-checked because it is created
    /// partway through Awake.
    /// </summary>
    void RemoveEvent()
    {
        UIEventListener.Get(BallUIBtn.gameObject, true).onPress = null;
        UIEventListener.Get(PropUIBtn.gameObject, true).onClick = null;

        UIEventListener.Get(quitBtn, true).onClick = null;
        UIEventListener.Get(showMinimapBtn, false).onClick = null;
        UIEventListener.Get(hideMinimapBtn, false).onClick = null;
        UIEventListener.Get(questionBtn, true).onClick = null;
        UIEventListener.Get(voiceIcon.gameObject, false).onPress = null;
        UIEventListener.Get(lockBn, false).onClick = null;

        if (voiceProto != null)
        {
            voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.ChatLockReqs)), OnVoiceRecordResult);
            voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ChatLockReqs)), OnVoiceRecordResult);
            voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.ChatLockReqs)), OnVoiceRecordResult);
            voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.ChatInfoReqs)), OnVoiceMsgResult);
            voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ChatInfoReqs)), OnVoiceMsgResult);
            voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.ChatInfoReqs)), OnVoiceMsgResult);
            voiceProto.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayerAnewReqs)), OnPlayerAnewMsgResult);
        }

        EventManager.Instance.RemoveEventListener("BallNumChange", BallNumChangeEventHandler);
        EventManager.Instance.RemoveEventListener("BallPowerChange", BallPowerChangeEventHandler);
        EventManager.Instance.RemoveEventListener("SpeedChange", SpeedChangEventHandler);

        EventManager.Instance.RemoveEventListener("PropNumChange", PropNumChangeEventHandler);

        EventManager.Instance.RemoveEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);

        EventManager.Instance.RemoveEventListener("SkillCDReset", SkillResetEventHandler);

        //积分UI版本
        EventManager.Instance.RemoveEventListener("BattlePointChange", OnBattlePointChangeEventHandler);

        EventManager.Instance.RemoveEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
        EventManager.Instance.RemoveEventListener("AlphaSetChange", OnAlphaSetChangeEventHandler);

        EventManager.Instance.RemoveEventListener("GameStart", OnGameStartEventHandler);
        EventManager.Instance.RemoveEventListener("GameOver", OnGameOverEventHandler);

        EventManager.Instance.RemoveEventListener("ShowGoldCollect", OnShowGoldCollectEventHandler);
        EventManager.Instance.RemoveEventListener("HeroDying", OnHeroDyingEventHandler);
        EventManager.Instance.RemoveEventListener("BombLaydown", OnBombLaydown);
        EventManager.Instance.RemoveEventListener("BombDispose", OnBombDispose);
        #region room mode
        UIEventListener.Get(scoreIcon, true).onClick = null;
        UIEventListener.Get(addScore, true).onClick = null;
        UIEventListener.Get(changeView, true).onClick = null;
        UIEventListener.Get(roomScore_close, true).onClick = null;
        EventManager.Instance.RemoveEventListener("GamePlayerDeadMessage", PlayerDeadEventHandler);
        EventManager.Instance.RemoveEventListener("ShowRoomWarningMessage", RoomWaringEventHandler);
        #endregion
    }

    /// <summary>
    /// Binds an offline hero. The cooldown is rebuilt from its skill, and once the UI exists the
    /// labels are filled; the spare bomb count is the total minus bombs already placed, so 3 balls
    /// with 1 bomb on the field shows 2.
    /// </summary>
    public void SetHero(Player hero)
    {
        this.ownerHero = hero;
        this.ownerHeroOL = null;

        SkillCD = new CountDown(hero.DataModel.SkillCfg.SkillCDTime);

        if (mIsInited)
        {
            bombCountLbl.text = string.Format(countStrFormat, hero.DataModel.BallNum, GameConfig.PlayerTopBallNum);
            powerCountLbl.text = string.Format(countStrFormat, hero.DataModel.BallPower, GameConfig.PlayerTopBallPower);
            bombCountLb2.text = (ownerHero.DataModel.TotalBallNum - BombMgr.Instance.GetPlayerBombCount(ownerHero.ID)) + "";
            minimapBG.mainTexture = BattleDataModel.Instance.MiniMap;
        }
    }

    /// <summary>
    /// Binds an online hero and hands it to the online stick. Here the spare bomb count comes from
    /// the server value BombNumLeft, and the point and rank widgets are refreshed at once by
    /// calling the point handler directly.
    /// </summary>
    public void SetHeroOL(HeroOL hero)
    {
        this.ownerHero = null;
        this.ownerHeroOL = hero;
        joyStickMgrOL.SetHero(hero);

        SkillCD = new CountDown(hero.DataModel.SkillCfg.SkillCDTime);

        if (mIsInited)
        {
            dying.gameObject.SetActive(false);
            bombCountLbl.text = string.Format(countStrFormat, hero.DataModel.BallNum, GameConfig.PlayerTopBallNum);
            powerCountLbl.text = string.Format(countStrFormat, hero.DataModel.BallPower, GameConfig.PlayerTopBallPower);
            bombCountLb2.text = hero.DataModel.BombNumLeft + "";
            SetNeedleCount(hero.DataModel.Needle);
            minimapBG.mainTexture = BattleDataModelOL.Instance.MiniMap;

            OnBattlePointChangeEventHandler(null, null);
        }

    }

    /// <summary>
    /// Takes the oldest pooled object under resName or, when the list is missing or empty, clones
    /// prefab under parent; either way the object is returned active. A reused object keeps its
    /// earlier parent, because parent applies only to new clones.
    /// </summary>
    public GameObject GetBattlePanelRes(string resName, GameObject parent, GameObject prefab)
    {
        GameObject go = null;

        if (_dictBattlePanelResPool.ContainsKey(resName))
        {
            List<GameObject> list = _dictBattlePanelResPool[resName];
            if (list != null && list.Count > 0)
            {
                go = list[0];

                list.RemoveAt(0);
            }
        }

        if (go == null)
        {
            go = NGUITools.AddChild(parent, prefab);
        }

        if (go != null && !go.activeSelf)
        {
            go.SetActive(true);
        }

        return go;
    }

    /// <summary>
    /// An empty name or a null object ends the call, destroying any object passed in. A full list
    /// also destroys it: the list goes from 99 to 100 on one return, and the next return is
    /// destroyed. Otherwise the object is deactivated and added to the end of the list.
    /// </summary>
    public void ReturnBattlePanelRes(string resName, GameObject displayObject)
    {
        if (StringUtil.IsEmpty(resName) || displayObject == null)
        {
            if (displayObject != null)
            {
                DestroyImmediate(displayObject);
            }
            return;
        }

        List<GameObject> list;

        if (_dictBattlePanelResPool.ContainsKey(resName))
        {
            list = _dictBattlePanelResPool[resName];

            if (list.Count >= 100)
            {
                DestroyImmediate(displayObject);
                return;
            }
        }
        else
        {
            list = new List<GameObject>();
            _dictBattlePanelResPool.Add(resName, list);
        }

        displayObject.SetActive(false);

        list.Add(displayObject);
    }

    /// <summary>
    /// Gets the team sprite.
    /// </summary>
    /// <returns>The team sprite.</returns>
    /// <param name="teamId">Team identifier.</param>
    public GameObject GetTeamSprite(int teamId)
    {
        GameObject go;

        switch (teamId)
        {
            case 0:
                go = UIBaseItem.CloneChild(TeamSprite_RedProp);
                break;
            case 1:
                go = UIBaseItem.CloneChild(TeamSprite_BlueProp);
                break;
            default:
                go = UIBaseItem.CloneChild(TeamSprite_GreenProp);
                break;
        }

        go.SetActive(true);

        return go;
    }

    /// <summary>
    /// Returns an active clone of the name label template for the caller to place and own.
    /// </summary>
    public GameObject GetNameLbl()
    {
        GameObject go = UIBaseItem.CloneChild(NameLblProp);

        go.SetActive(true);

        return go;
    }

    /// <summary>
    /// Returns an active clone of the point label template for the caller to place and own.
    /// </summary>
    public GameObject GetPointLbl()
    {
        GameObject go = UIBaseItem.CloneChild(PointLblProp);

        go.SetActive(true);

        return go;
    }

    /// <summary>
    /// One dot shared by every Hero-type key, so all hero entries in pointMap refer to this same
    /// object.
    /// </summary>
    private GameObject MyPoint;
    /// <summary>
    /// Maps a caller-supplied key to its minimap dot so that repeated lookups return the same
    /// object.
    /// </summary>
    private Dictionary<string, GameObject> pointMap;

    /// <summary>
    /// Returns the cached dot for key or creates one: a Hero unit gets the shared blue MyPoint, a
    /// teammate a blue clone scaled to 0.8, and any other unit a red clone at scale 1. The dot is
    /// activated on every call.
    /// </summary>
    public GameObject GetMiniMapPoint(string key, UnitType unitType, bool isTeammate = false)
    {
        GameObject go = null;

        if (pointMap.ContainsKey(key))
        {
            go = pointMap[key];
        }
        else
        {
            if (unitType == UnitType.Hero)
            {
                if (MyPoint == null)
                    MyPoint = UIBaseItem.CloneChild(bluePoint);
                go = MyPoint;
            }
            else
            {
                if (isTeammate)
                {
                    go = UIBaseItem.CloneChild(bluePoint);
                    go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
                else
                {
                    go = UIBaseItem.CloneChild(redPoint);
                    go.transform.localScale = Vector3.one;
                }
            }
            pointMap.Add(key, go);
        }

        go.SetActive(true);

        return go;
    }

    /// <summary>
    /// Hides the dot and forgets the key without destroying it, so a later call with the same key
    /// makes a new clone, except for Hero units, which get MyPoint back.
    /// </summary>
    public void RemoveMiniMapPoint(string key)
    {
        if (pointMap.ContainsKey(key))
        {
            GameObject go = pointMap[key];

            go.SetActive(false);

            pointMap.Remove(key);
        }
    }

    /// <summary>
    /// The tweeners are looked up once and cached; each call rewinds and replays all of them, so
    /// rapid pickups restart the animation instead of waiting for it to finish.
    /// </summary>
    public void ShowPickUpPropTips(string icon, string countStr)
    {
        if (!PickUpTipsTF.gameObject.activeSelf)
        {
            PickUpTipsTF.gameObject.SetActive(true);
        }

        if (PickUpTipsUITweeners == null)
        {
            PickUpTipsUITweeners = PickUpTipsTF.GetComponentsInChildren<UITweener>();
        }

        for (int i = 0; i < PickUpTipsUITweeners.Length; i++)
        {
            PickUpTipsUITweeners[i].ResetToBeginning();

            PickUpTipsUITweeners[i].PlayForward();
        }

        PickUpIcon.spriteName = icon;
        PickUpLbl.text = countStr;
    }

    /// <summary>
    /// First stage of the gold effect: a pooled 3D coin tweens linearly for 0.5 s from the pickup
    /// point to toPos, and its finish callback is GoldCollectEffect. The coin is queued so that
    /// callback can find it.
    /// </summary>
    void DoShowGoldTips(Vector3 fromPos, Vector3 toPos, int singlePoint)
    {
        if (GoldSp != null)
        {
            GameObject g03 = GetBattlePanelRes("Gold3D", gold3DRoot, Gold3D);
            g03.SetActive(true);
            g03.transform.position = fromPos;
            TweenPosition tp = TweenPosition.Begin(g03, 0.5f, toPos, true);
            tp.method = UITweener.Method.Linear;
            tp.style = UITweener.Style.Once;
            tp.onFinished = new List<EventDelegate>() { new EventDelegate(GoldCollectEffect) };
            if (collectQ3D == null)
                collectQ3D = new Queue<GameObject>();
            collectQ3D.Enqueue(g03);
        }
    }

    /// <summary>
    /// Both queues rely on every tween in a stage lasting the same 0.5 s, so tweens finish in the
    /// order they started and each finish callback dequeues its own coin.
    /// </summary>
    private Queue<GameObject> collectQ3D = new Queue<GameObject>();
    private Queue<GameObject> disappearQ = new Queue<GameObject>();

    /// <summary>
    /// Second stage: the oldest 3D coin is projected to screen space and swapped for a UI coin
    /// sprite that eases for 0.5 s toward the GoldSp icon, then ends in GoldDisappearEffect. The 3D
    /// coin loses its tween component and returns to the pool.
    /// </summary>
    void GoldCollectEffect()
    {
        if (collectQ3D != null && collectQ3D.Count > 0 && Camera.main != null)
        {
            GameObject g03 = collectQ3D.Dequeue();
            GameObject g = GetBattlePanelRes("GoldSp", GoldSp.transform.parent.gameObject, GoldSp);
            g.SetActive(true);
            Vector3 fromPos = Camera.main.WorldToScreenPoint(g03.transform.position);
            fromPos.z = 0;
            g.transform.position = UICamera.currentCamera.ScreenToWorldPoint(fromPos);
            // The round trip through the UI camera resolves to the GoldSp icon's own world
            // position, which is the target of the UI tween.
            Vector3 toPos = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentCamera.WorldToScreenPoint(GoldSp.transform.position));
            // A new TweenPosition is added on every use, so GoldDisappearEffect destroys it before
            // pooling to keep components from piling up on reused sprites.
            TweenPosition tp = g.AddComponent<TweenPosition>();
            tp.worldSpace = true;
            tp.from = g.transform.position;
            tp.to = toPos;
            tp.duration = 0.5f;
            tp.method = UITweener.Method.EaseInOut;
            tp.style = UITweener.Style.Once;
            tp.onFinished = new List<EventDelegate>() { new EventDelegate(GoldDisappearEffect) };
            tp = g03.GetComponent<TweenPosition>();
            if (tp != null)
            {
                Destroy(tp);
            }
            ReturnBattlePanelRes("Gold3D", g03);
            if (disappearQ == null)
                disappearQ = new Queue<GameObject>();
            disappearQ.Enqueue(g);
        }
    }

    /// <summary>
    /// Final stage: the oldest UI coin loses its tween, goes back to the pool, and plays the
    /// collect sound, so each coin plays it once.
    /// </summary>
    void GoldDisappearEffect()
    {
        if (disappearQ != null && disappearQ.Count > 0)
        {
            GameObject gold = disappearQ.Dequeue();
            TweenPosition tp = gold.GetComponent<TweenPosition>();
            if (tp != null)
            {
                Destroy(tp);
            }
            this.ReturnBattlePanelRes("GoldSp", gold);

            SoundManager.instance.PlayEffectSound(SoundType.GoldCollect);
        }
    }

    /// <summary>
    /// Cached waits shared by every coroutine run, so yielding on them allocates nothing.
    /// </summary>
    WaitForSeconds w0p4s = new WaitForSeconds(0.4F);
    WaitForSeconds w0p2s = new WaitForSeconds(0.2F);

    /// <summary>
    /// Score labels that are animating and not yet pooled; OnDisable returns whatever is still
    /// listed.
    /// </summary>
    List<GameObject> addPointNotRecycle = new List<GameObject>();
    /// <summary>
    /// Number of labels in their first 0.2 s; ShowAddPoint waits while it is above zero, so new
    /// labels start at least 0.2 s apart.
    /// </summary>
    private int addPointMoveCount;

    /// <summary>
    /// Starts the score label after delay seconds; ShowGoldTips uses one second so the label
    /// follows the coin flight.
    /// </summary>
    IEnumerator ShowAddPointDelay(float delay, int point)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(ShowAddPoint(point));
    }

    /// <summary>
    /// Waits for the start slot and then takes it. The label's start point gets a random offset
    /// from -30 to 29 pixels on each axis from a generator seeded with disappearQ.Count, so equal
    /// queue lengths give equal offsets. It eases 30 pixels right and 60 up over 0.75 s, frees the
    /// slot after 0.2 s, and goes back to the pool 0.4 s later.
    /// </summary>
    IEnumerator ShowAddPoint(int point)
    {
        while (this.addPointMoveCount > 0)
            yield return null;
        addPointMoveCount++;
        GameObject g = GetBattlePanelRes("addLabel", addLabel.transform.parent.gameObject, addLabel);
        addPointNotRecycle.Add(g);
        System.Random r = new System.Random(disappearQ.Count);
        Vector3 fromScreenPos = UICamera.currentCamera.WorldToScreenPoint(addLabel.transform.position) + new Vector3(r.Next(-30, 30), r.Next(-30, 30), r.Next(-30, 30));
        fromScreenPos.z = 0;
        Vector3 toScreenPos = fromScreenPos + new Vector3(30, 60, 0);
        toScreenPos.z = 0;
        g.transform.position = UICamera.currentCamera.ScreenToWorldPoint(fromScreenPos);
        g.GetComponent<UILabel>().text = "+" + point;
        g.SetActive(true);
        TweenPosition tp = g.AddComponent<TweenPosition>();
        tp.worldSpace = true;
        tp.from = g.transform.position;
        tp.to = UICamera.currentCamera.ScreenToWorldPoint(toScreenPos);
        tp.duration = 0.75f;
        tp.method = UITweener.Method.EaseInOut;
        tp.style = UITweener.Style.Once;
        yield return w0p2s;
        this.addPointMoveCount--;
        yield return w0p4s;
        Destroy(tp);
        addPointNotRecycle.Remove(g);
        ReturnBattlePanelRes("addLabel", g);
    }

    /// <summary>
    /// The event value is kept only when no hero is set; otherwise the label shows the hero's
    /// TotalBallNum, and the spare bomb label shows BombNumLeft online or total minus placed bombs
    /// offline, falling back to 0.
    /// </summary>
    void BallNumChangeEventHandler(object sender, System.EventArgs e)
    {
        if (e is IntResultEventArgs && bombCountLbl != null)
        {
            int num = (e as IntResultEventArgs).Result;
            int bomb = 0;
            if (LocalDataMgr.isOnlineMode > 0)
            {
                if (ownerHeroOL != null)
                {
                    num = ownerHeroOL.DataModel.TotalBallNum;
                    bomb = ownerHeroOL.DataModel.BombNumLeft;
                }
            }
            else
            {
                if (ownerHero != null)
                {
                    num = ownerHero.DataModel.TotalBallNum;
                    bomb = ownerHero.DataModel.TotalBallNum - BombMgr.Instance.GetPlayerBombCount(ownerHero.ID);
                }
            }

            bombCountLbl.text = string.Format(countStrFormat, num, GameConfig.PlayerTopBallNum);

            bombCountLb2.text = bomb + "";
        }
    }

    /// <summary>
    /// Writes the event's power value over GameConfig.PlayerTopBallPower; events of other types are
    /// ignored.
    /// </summary>
    void BallPowerChangeEventHandler(object sender, System.EventArgs e)
    {
        if (e is IntResultEventArgs)
        {
            int power = (e as IntResultEventArgs).Result;

            if (powerCountLbl != null)
            {
                powerCountLbl.text = string.Format(countStrFormat, power, GameConfig.PlayerTopBallPower);
            }
        }
    }

    /// <summary>
    /// Turns speed into shoe pickups with ceil((speed - start + step) / step), clamped at 0 and
    /// shown over 7. With a start speed of 5 and a step of 0.5, speed 5 gives 1 and speed 6 gives
    /// 3.
    /// </summary>
    void SpeedChangEventHandler(object sender, System.EventArgs e)
    {
        if (e is FloatResultEventArgs)
        {
            float speed = (e as FloatResultEventArgs).Result;

            if (shoeCountLbl != null)
            {
                int count = Mathf.CeilToInt((speed - GameConfig.PlayerStartSpeed + GameConfig.ShoeAddSpeed) * (1 / GameConfig.ShoeAddSpeed));

                shoeCountLbl.text = string.Format(countStrFormat, Mathf.Max(0, count), 7);
            }
        }
    }

    /// <summary>
    /// Writes the needle count; a count of zero or below switches the prop button to its other
    /// normal sprite.
    /// </summary>
    void SetNeedleCount(int count)
    {
        NeedleCount.text = count.ToString();
        PropUIBtn.normalSprite = count <= 0 ? "z-jinenganniu6" : "z-jinenganniu4";
    }

    /// <summary>
    /// Refreshes the needle count from the event value; the guard on PropNumUILbl keeps it from
    /// running before ConfigUI.
    /// </summary>
    void PropNumChangeEventHandler(object sender, System.EventArgs e)
    {
        if (e is IntResultEventArgs && PropNumUILbl != null)
        {
            int propNum = (e as IntResultEventArgs).Result;
            SetNeedleCount(propNum);
        }
    }

    /// <summary>
    /// While the countdown effect is active, it is placed 1 unit up and 6 forward in the main
    /// camera's local space, so it stays in view as the camera moves.
    /// </summary>
    void UpdateCDPos()
    {
        if (Camera.main != null && CountDownTF != null && CountDownTF.gameObject.activeSelf)
        {
            CountDownTF.position = Camera.main.transform.TransformPoint(new Vector3(0, 1, 6));
        }
    }

    /// <summary>
    /// TimeSpan prints "hh:mm:ss", and dropping the first three characters leaves "mm:ss", so 75
    /// becomes "00:01:15" and then "01:15". The countdown effect appears at 9, every value from 9
    /// to 0 plays a tick, and in the play room RoomModeData.GameOver runs at 2 and the room end
    /// screen opens at 0.
    /// </summary>
    void BattleTimeLeftChangeEventHandler(object sender, System.EventArgs e)
    {
        if (e is IntResultEventArgs && BattleTimeLeftUILbl != null)
        {
            int timeLeft = (e as IntResultEventArgs).Result;

            TimeSpan ts = new TimeSpan(0, 0, timeLeft);
            string tempStr = ts.ToString();
            BattleTimeLeftUILbl.text = tempStr.Substring(3, tempStr.Length - 3);

            if (timeLeft == 9 && CountDownTF != null)
            {
                CountDownTF.gameObject.SetActive(true);
            }

            if (timeLeft >= 0 && timeLeft <= 9)
            {
                SoundManager.instance.PlayEffectSound(SoundType.CountDown);
            }

            #region room mode
            if (timeLeft == 2 && LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                RoomModeData.Instance.GameOver();
            }
            if (timeLeft == 0 && LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                BattleRoomMsgCtrl.Instance.ShowRoomEnd(null, null);
            }
            #endregion
        }
    }

    /// <summary>
    /// Expects a hero to be set, since SkillCD is created only by SetHero or SetHeroOL.
    /// </summary>
    void SkillResetEventHandler(object sender, System.EventArgs e)
    {
        SkillCD.Reset();
    }

    /// <summary>
    /// Online, it skips finished battles and missing heroes, shows the hero's points, fills the
    /// own-rank row from the isHero entry and keeps only the first MAX_PLAYERS entries, so nine
    /// players show the top six. The play room also rebuilds the score list for all players sorted
    /// by RoomScoreItemVO.SortByScore, and team mode refreshes the team ranking. Offline shows the
    /// full PlayerMgr list.
    /// </summary>
    void OnBattlePointChangeEventHandler(object sender, System.EventArgs e)
    {
        if (LocalDataMgr.isOnlineMode > 0)
        {
            if (Singleton<BattleDataModelOL>.Instance.IsOver)
                return;
            if (ownerHeroOL == null || ownerHeroOL.DataModel == null)
                return;
            PointLbl.text = ownerHeroOL.DataModel.BattlePoint + "";

            List<GameRankVo> listVo = Singleton<PlayerMgrOL>.Instance.ToRankList();

            List<GameRankVo> halfList = new List<GameRankVo>();
            foreach (GameRankVo g in listVo)
            {
                if (g.isHero)
                {
                    myRankItem.SetData(g);
                    myRankItem.HidePing();
                }
            }
            for (int i = 0; i < MAX_PLAYERS; i++)
            {
                if (i < listVo.Count)
                    halfList.Add(listVo[i]);
            }
            listVo = halfList;

            rankList.SetDataList(listVo);

            #region room mode
            if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                List<RoomScoreItemVO> tempScoreVos = new List<RoomScoreItemVO>();
                for (int i = 0; i < Singleton<PlayerMgrOL>.Instance.PlayerList.Count; i++)
                {
                    PlayerOL p = Singleton<PlayerMgrOL>.Instance.PlayerList[i];
                    RoomScoreItemVO vo = new RoomScoreItemVO();
                    tempScoreVos.Add(vo);
                    vo.playerId = p.DataModel.PlayerID;
                    vo.name = p.DataModel.PlayerName;
                    vo.curScore = p.DataModel.BattlePoint;
                    vo.enterScore = RoomModeData.Instance.GetEnterScore(p.DataModel.PlayerID);
                    vo.totalEnterScore = RoomModeData.Instance.GetTotalEnterScore(p.DataModel.PlayerID);
                    vo.isHero = (p.Type == UnitType.Hero);
                }
                tempScoreVos.Sort(RoomScoreItemVO.SortByScore);
                roomScoreList.SetDataList(tempScoreVos);
            }
            else if(LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                List<GameRankVo> teamRank = Singleton<PlayerMgrOL>.Instance.ToTeamRankList();
                teamRankList.SetDataList(teamRank);

                myTeamRankItem.SetData(Singleton<PlayerMgrOL>.Instance.GetPlayer(LocalDataMgr.PlayerId).DataModel.BattlePoint);
            }
            #endregion
        }
        else
        {
            if (Singleton<BattleDataModel>.Instance.IsOver)
                return;
            PointLbl.text = ownerHero.DataModel.BattlePoint + "";

            List<GameRankVo> listVo = Singleton<PlayerMgr>.Instance.ToRankList();
            rankList.SetDataList(listVo);
        }
    }

    /// <summary>
    /// Acts on press-down only. Offline, the hero places a bomb locally; online, only a place-bomb
    /// message goes out, and BombLaydown updates the count later.
    /// </summary>
    void OnBallUIBtnPress(GameObject go, bool isPress)
    {
        if (isPress && ownerHero != null && LocalDataMgr.isOnlineMode <= 0)
        {
            StartCoroutine(DoBallBtnFx());

            Bomb bomb;
            ownerHero.CreateBomb(out bomb);
        }
        else if (isPress && ownerHeroOL != null && LocalDataMgr.isOnlineMode > 0)
        {
            StartCoroutine(DoBallBtnFx());

            //发送放置气球请求
            voiceProto.SendMessage(GameEvent.ON_PLACE_BOMB);
        }
    }

    /// <summary>
    /// Turning the effect off for one frame and back on restarts it from the beginning on each
    /// press.
    /// </summary>
    IEnumerator DoBallBtnFx()
    {
        this.BallUIBtnFx.SetActive(false);
        yield return null;
        this.BallUIBtnFx.SetActive(true);
    }

    /// <summary>
    /// Online, the button effect plays on every tap but the needle request goes out only while
    /// Needle is above zero; offline, the hero casts its pickup skill directly.
    /// </summary>
    void OnPropUIBtnClick(GameObject go)
    {
        if (ownerHeroOL != null && LocalDataMgr.isOnlineMode > 0)
        {
            StartCoroutine(DoPropUIBtnFx());
            if (ownerHeroOL.DataModel.Needle > 0)
            {
                NetworkMgr.Instance.SendPlayerUseNeedleReq();
            }
        }
        else if (ownerHero != null && LocalDataMgr.isOnlineMode <= 0)
        {
            StartCoroutine(DoPropUIBtnFx());

            ownerHero.CastPickUpSkill();
        }
    }

    IEnumerator DoPropUIBtnFx()
    {
        this.PropUIBtnFx.SetActive(false);
        yield return null;
        this.PropUIBtnFx.SetActive(true);
    }

    /// <summary>
    /// Opens the quit confirmation dialog; the quit button is visible only offline.
    /// </summary>
    void OnQuitUIBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DialogPanel, new DialogMsg()
        {
            DialogDes = "确认退出游戏？",
            ToDo = DialogToDo.QuitBattle
        });
    }

    /// <summary>
    /// Opens the guide panel.
    /// </summary>
    void OnQuestionBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GuidePanel);
    }

    /// <summary>
    /// The show button and the minimap are toggled in opposite directions, so exactly one of them
    /// is visible.
    /// </summary>
    void OnShowMinimapBtnClick(GameObject go)
    {
        showMinimapBtn.SetActive(false);
        minimap.SetActive(true);
    }

    void OnHideMinimapBtnClick(GameObject go)
    {
        showMinimapBtn.SetActive(true);
        minimap.SetActive(false);
    }

    private JoystickSubItem bombBtnItem;
    private JoystickSubItem needlebBtnItem;
    private bool mIsInited = false;

    /// <summary>
    /// Moves both action buttons to the chosen side and mirrors the stick panel by the sign of its
    /// x position; 3.2 and -3.2 both become -3.2 for the left side and 3.2 for the right.
    /// </summary>
    void OnLeftRightSetChangeEventHandler(object sender, System.EventArgs e)
    {
        bool isLeft = LocalDataMgr.IsLeft == 1;
        bombBtnItem.SetLeftSide(isLeft);
        needlebBtnItem.SetLeftSide(isLeft);
        Vector3 pos = TouchControl.transform.position;
        pos.x = isLeft ? -Mathf.Abs(pos.x) : Mathf.Abs(pos.x);
        TouchControl.transform.position = pos;
    }

    /// <summary>
    /// Applies the stored transparency to the stick panel and the button panel together.
    /// </summary>
    void OnAlphaSetChangeEventHandler(object sender, System.EventArgs e)
    {
        TouchControl.alpha = LocalDataMgr.Alpha;
        ButtonsPanel.alpha = LocalDataMgr.Alpha;
    }

    /// <summary>
    /// Shows the crown, reruns OnEnable for the layout and voice reset, and requests today's best
    /// score with mode 1 offline or 2 online. On round 1 of a play room that is not a reconnect,
    /// the entered-score message appears 0.2 s later.
    /// </summary>
    void OnGameStartEventHandler(object sender, System.EventArgs e)
    {
        if (crownTF != null)
        {
            crownTF.gameObject.SetActive(true);
        }
        OnEnable();

        NetworkUpdater.Instance.HttpReqGetTodayBest(OnGetTodayBestCallBack, LocalDataMgr.UID, LocalDataMgr.isOnlineMode <= 0 ? 1 : 2);

        #region room mode
        if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom
            && RoomModeData.Instance.RoundNum == 1
            && !RoomModeData.Instance.isReConnect)
        {
            Invoke("ShowEnterScore", 0.2f);
        }
        #endregion
    }

    /// <summary>
    /// Any missing key or unexpected data throws inside the try, and the catch shows a popup
    /// instead.
    /// </summary>
    private void OnGetTodayBestCallBack(JsonData data)
    {
        try
        {
            todayBestNameLbl.text = data["username"].ToString();
            todayBestPointLbl.text = data["score"].ToString();
        }
        catch (Exception)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("返回数据有误2!", PopType.Common);
        }
    }

    /// <summary>
    /// Restores the prop button sprites, shows a needle count of 1, sets gameIsOver, parks the
    /// countdown effect back off-screen and hides the dying overlay.
    /// </summary>
    void OnGameOverEventHandler(object sender, System.EventArgs e)
    {
        PropUIBtn.normalSprite = "z-jinenganniu4";
        PropUIBtn.pressedSprite = "z-jinenganniu5";
        PropUIBtn.disabledSprite = "z-jinenganniu6";
        PropNumUILbl.text = "X0";
        SetNeedleCount(1);

        if (crownTF != null)
        {
            crownTF.gameObject.SetActive(false);
        }

        SoundManager.instance.StopBack(SoundType.BattleBG);
        gameIsOver = true;

        if (CountDownTF != null)
        {
            CountDownTF.gameObject.SetActive(false);
            CountDownTF.position = new Vector3(1000, 1000, 1000);
        }

        dying.gameObject.SetActive(false);
    }

    /// <summary>
    /// A point value of 0 is ignored; otherwise the coin count rises by tier: below 10 gives 1
    /// coin, 10 to 19 gives 4, 20 to 49 gives 6, 50 to 99 gives 8 and 100 or more gives 10.
    /// Negative values fall into the first tier, so 35 gives 6 coins and -5 gives 1.
    /// </summary>
    void OnShowGoldCollectEventHandler(object sender, System.EventArgs e)
    {
        if (e is Vector3ResultEventArgs)
        {
            Vector3ResultEventArgs tempE = e as Vector3ResultEventArgs;

            if (tempE.Point == 0)
                return;

            SoundManager.instance.PlayEffectSound(SoundType.PickupGold);

            if (tempE.Point < 10)
            {
                ShowGoldTips(tempE.Pos, 1, tempE.Point);
            }
            else if (tempE.Point >= 10 && tempE.Point < 20)
            {
                ShowGoldTips(tempE.Pos, 4, tempE.Point);
            }
            else if (tempE.Point >= 20 && tempE.Point < 50)
            {
                ShowGoldTips(tempE.Pos, 6, tempE.Point);
            }
            else if (tempE.Point >= 50 && tempE.Point < 100)
            {
                ShowGoldTips(tempE.Pos, 8, tempE.Point);
            }
            else if (tempE.Point >= 100)
            {
                ShowGoldTips(tempE.Pos, 10, tempE.Point);
            }
        }
    }

    /// <summary>
    /// A true value shows the dying overlay and starts the tap hint when a needle is available
    /// (online Needle of at least 1, offline a Needle prop with PropNum of at least 1). A false
    /// value hides the overlay, zeroes count so the hint loop ends after its current pass, and
    /// shows a needle count of 0.
    /// </summary>
    void OnHeroDyingEventHandler(object sender, System.EventArgs e)
    {
        if (e is BoolResultEventArgs)
        {
            BoolResultEventArgs tempE = e as BoolResultEventArgs;

            dying.gameObject.SetActive(tempE.Result);

            if (tempE.Result)
            {
                if (LocalDataMgr.isOnlineMode > 0)
                {
                    if (ownerHeroOL.DataModel.Needle >= 1)
                    {
                        StartCoroutine(ShowOperationTips());
                    }
                }
                else
                {
                    if (ownerHero.DataModel.PropSkillType == PropSkillType.Needle && ownerHero.DataModel.PropNum >= 1)
                    {
                        StartCoroutine(ShowOperationTips());
                    }
                }
            }
            else
            {
                count = 0;
                SetNeedleCount(0);
            }
        }
    }

    /// <summary>
    /// Shows the spare bomb count carried by the event as it is.
    /// </summary>
    void OnBombLaydown(object sender, System.EventArgs e)
    {
        if (e is IntResultEventArgs)
        {
            IntResultEventArgs tempE = e as IntResultEventArgs;
            bombCountLb2.text = tempE.Result.ToString();
        }
    }

    /// <summary>
    /// The event carries the owner ID of a removed bomb; only the offline hero's own bombs trigger
    /// a recount of total minus bombs still placed.
    /// </summary>
    void OnBombDispose(object sender, System.EventArgs e)
    {
        if (e is IntResultEventArgs)
        {
            IntResultEventArgs tempE = e as IntResultEventArgs;

            if (ownerHero != null && tempE.Result == ownerHero.ID)
            {
                int bomb = ownerHero.DataModel.TotalBallNum - BombMgr.Instance.GetPlayerBombCount(ownerHero.ID);
                bombCountLb2.text = bomb + "";
            }
        }
    }

    private WaitForSeconds w0p3s = new WaitForSeconds(0.3F);
    /// <summary>
    /// Passes left in the tap hint; ShowOperationTips decrements it and the dying handler zeroes it
    /// to end the loop early.
    /// </summary>
    private float count;

    /// <summary>
    /// Runs DyingTime / 300 passes, each one flashing the prop button effect and then waiting 0.3
    /// s; DyingTime 3000 gives 10 passes. The do-while runs at least one pass even when the
    /// quotient is below 1.
    /// </summary>
    private IEnumerator ShowOperationTips()
    {
        count = GameConfig.DyingTime / 300;
        if (hand != null)
            hand.SetActive(true);
        do
        {
            yield return StartCoroutine(DoPropUIBtnFx());
            yield return w0p3s;
            count -= 1;
        } while (count >= 1);
        if (hand != null)
            hand.SetActive(false);
    }

    /// <summary>
    /// Splits point across count coins placed on a screen-space circle of radius goldCircle, count
    /// here being the parameter. Each coin carries ceil(point / count) and the last one the
    /// remainder: 35 over 6 gives five coins of 6 and one of 5. Angles step by 360 / count from the
    /// left side, and a single coin sits on the pickup point. Keeping the screen depth from
    /// WorldToScreenPoint maps each start back to the pickup's depth before lifting it 3 units.
    /// </summary>
    void ShowGoldTips(Vector3 pos, int count, int point)
    {
        Vector3 fromScreenPos = Camera.main.WorldToScreenPoint(pos);

        float eachRad = 360f / count;

        int eachPoint = Mathf.CeilToInt((float)point / (float)count);

        float r = -CommonValue.goldCircle;
        if (count == 1)
            r = 0;
        int left = count;
        int lastPoint = point - (count - 1) * eachPoint;
        do
        {
            Vector3 startPos = fromScreenPos + Quaternion.Euler(0, 0, (left - count) * eachRad) * new Vector3(r, 0, 0);

            DoShowGoldTips(pos, Camera.main.ScreenToWorldPoint(startPos) + Vector3.up * 3, count != 1 ? eachPoint : lastPoint);
        } while (--count > 0);

        if (point > 0)
        {
            StartCoroutine(ShowAddPointDelay(1F, point));
        }
    }

    /// <summary>
    /// Accumulates timeScale / deltaTime each frame and, once _updateInterval has passed, averages
    /// it over the frames counted and starts a new window.
    /// </summary>
    void CalcuFPS()
    {
        m_timeLeft -= Time.deltaTime;
        m_accum += Time.timeScale / Time.deltaTime;
        ++m_frames;

        if (m_timeLeft <= 0.0)
        {
            float fps = (m_accum / (float)m_frames);
            m_timeLeft = _updateInterval;
            m_accum = 0.0F;
            m_frames = 0;
        }
    }

    /// <summary>
    /// Works only on mobile in an online mode. A press sends this mode's chat-lock request with the
    /// player's own ID, and recording starts only when the server echoes the lock back to
    /// OnVoiceRecordResult. Releasing does nothing because a recording always lasts five timer
    /// ticks.
    /// </summary>
    void OnVoiceRecordBtnPress(GameObject go, bool isPress)
    {
        if (!CommonValue.IsMobile)
            return;
        if (LocalDataMgr.isOnlineMode <= 0)
            return;
        if (isPress)
        {
            Umeng.Analytics.Event("advancemode_03");
            if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
            {
                voiceProto.SendProtocol(new room.ChatLockReqs() { PlayerId = selfPlayerID });
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                voiceProto.SendProtocol(new playroom.ChatLockReqs() { PlayerId = selfPlayerID });
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                voiceProto.SendProtocol(new grouproom.ChatLockReqs() { PlayerId = selfPlayerID });
            }
        }
    }

    /// <summary>
    /// Toggles the current sender in playerCanSound and updates the lock icon and the "禁"/"解" text
    /// to match. The message playing now is unchanged; the choice applies to later messages from
    /// that player.
    /// </summary>
    void OnVoiceLockBtnClick(GameObject go)
    {
        if (curVoice != null)
        {
            if (autoPlayVoice)
            {
                if (playerCanSound.Contains(curVoice.id))
                {
                    playerCanSound.Remove(curVoice.id);
                    lockIcon.SetActive(false);
                    lockText.text = "禁";
                }
                else
                {
                    playerCanSound.Add(curVoice.id);
                    lockIcon.SetActive(true);
                    lockText.text = "解";
                }
            }
            else
            {
                if (playerCanSound.Contains(curVoice.id))
                {
                    playerCanSound.Remove(curVoice.id);
                    lockIcon.SetActive(true);
                    lockText.text = "解";
                }
                else
                {
                    playerCanSound.Add(curVoice.id);
                    lockIcon.SetActive(false);
                    lockText.text = "禁";
                }
            }
        }
    }

    /// <summary>
    /// Sends the recorded voice URL as this mode's chat-info message; LocalDataMgr.UID must parse
    /// as a long, or long.Parse throws.
    /// </summary>
    private void SendVoiceUrl(string url)
    {
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
        {
            voiceProto.SendProtocol(new room.ChatInfoReqs { PlayerId = long.Parse(LocalDataMgr.UID), Type = room.ChatType.TYPE_VOICE, Info = url });
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
        {
            voiceProto.SendProtocol(new playroom.ChatInfoReqs { PlayerId = long.Parse(LocalDataMgr.UID), Type = playroom.ChatType.TYPE_VOICE, Info = url });
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
        {
            voiceProto.SendProtocol(new grouproom.ChatInfoReqs { PlayerId = long.Parse(LocalDataMgr.UID), Type = grouproom.ChatType.TYPE_VOICE, Info = url });
        }
    }

    /// <summary>
    /// Timer that drives the five one-second recording ticks and its tick counter.
    /// </summary>
    private uint recordTimeId;
    private int recordCount;

    /// <summary>
    /// Timer that re-enables the mic button after another player takes the lock.
    /// </summary>
    private uint lockTimeId;

    /// <summary>
    /// Parses the lock holder from the mode's message type, leaving 0 for any other mode. If the
    /// holder is this player, audio is paused, any voice playback stops, recording starts, the
    /// one-second tick timer is restarted and the mic shows a five-second countdown. If it is
    /// someone else, the mic is disabled and a timer re-enables it through UnlockRecord.
    /// </summary>
    void OnVoiceRecordResult(object e)
    {
        Debug.Log("OnVoiceRecordResult()");
        if (e is ByteBuffer)
        {
            ByteBuffer bf = e as ByteBuffer;
            long id = 0;

            if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
            {
                byte[] buffer = bf.ReadProtobufBytes();
                MemoryStream mStream = new MemoryStream(buffer);
                room.ChatLockReqs req = ProtoBuf.Serializer.Deserialize<room.ChatLockReqs>(mStream);
                id = req.PlayerId;
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                byte[] buffer = bf.ReadProtobufBytes();
                MemoryStream mStream = new MemoryStream(buffer);
                playroom.ChatLockReqs req = ProtoBuf.Serializer.Deserialize<playroom.ChatLockReqs>(mStream);
                id = req.PlayerId;
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                byte[] buffer = bf.ReadProtobufBytes();
                MemoryStream mStream = new MemoryStream(buffer);
                grouproom.ChatLockReqs req = ProtoBuf.Serializer.Deserialize<grouproom.ChatLockReqs>(mStream);
                id = req.PlayerId;
            }
            Debug.Log("id:" + id);
            if (selfPlayerID == id)
            {
                AudioListener.pause = true;
                if (curVoice != null)
                {
                    VoiceCtrl.Instance.StopPlay();
                }
                VoiceCtrl.Instance.BeginRecord("tempvoice");
                if (recordTimeId > 0)
                {
                    TimerHeap.DelTimer(recordTimeId);
                    recordTimeId = 0;
                }
                recordCount = 0;
                ShowVolume6(6);
                recordTimeId = TimerHeap.AddTimer(1000, 1000, RecordFinish);

                voiceIconCol.enabled = false;
                voiceCountDown.SetActive(true);
                voiceTime.text = "5";
                voiceFlag.spriteName = "z-x-anniu-2-2";
                voiceRecording.SetActive(true);
                recordTip.text = string.Format("你正在说话 {0}", 5);
            }
            else
            {
                Debug.Log("OnVoiceRecordResult()别人开始录音");
                voiceFlag.spriteName = "z-x-anniu-2-2";
                voiceIconCol.enabled = false;
                if (lockTimeId > 0)
                {
                    TimerHeap.DelTimer(lockTimeId);
                    lockTimeId = 0;
                }
                lockTimeId = TimerHeap.AddTimer(5000, 15000, UnlockRecord);
            }
        }
    }

    /// <summary>
    /// Each tick counts up; on the fifth the timer is deleted, the mic restored and the recording
    /// stopped with SendVoiceUrl as its callback. The labels show 5 minus the count, and the volume
    /// bars take a random level from 1 to 6.
    /// </summary>
    void RecordFinish()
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
            voiceRecording.SetActive(false);
            VoiceCtrl.Instance.StopRecordUrl(SendVoiceUrl);
        }
        int countdown = 5 - recordCount;
        voiceTime.text = countdown.ToString();
        recordTip.text = string.Format("你正在说话 {0}", countdown);
        int nowNum = UnityEngine.Random.Range(1, 7);
        ShowVolume6(nowNum);
    }

    /// <summary>
    /// Hides the first length - num bars and shows the rest; with six bars, num 2 shows the last
    /// two. Values above the length show all bars, and zero or below hides them all.
    /// </summary>
    void ShowVolume6(int num)
    {
        if (num > volume6.Length)
        {
            num = volume6.Length;
        }
        int offset = volume6.Length - num;
        for (int i = 0; i < volume6.Length; i++)
        {
            if (i < offset)
            {
                volume6[i].SetActive(false);
            }
            else
            {
                volume6[i].SetActive(true);
            }
        }
        volumeGrid.repositionNow = true;
    }

    /// <summary>
    /// Deletes its own timer on the first call, so the mic returns once per lock.
    /// </summary>
    void UnlockRecord()
    {
        if (lockTimeId > 0)
        {
            TimerHeap.DelTimer(lockTimeId);
            lockTimeId = 0;
        }
        voiceIconCol.enabled = true;
        voiceFlag.spriteName = "z-x-anniu-2-1";
    }

    /// <summary>
    /// Text chat is ignored; voice messages are queued with the sender and URL, and PlayVoiceMsg
    /// starts one if nothing is on screen.
    /// </summary>
    void OnVoiceMsgResult(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer bf = e as ByteBuffer;
            LocalMsg.ChatType type = LocalMsg.ChatType.TYPE_TEXT;
            long playerId = 0;
            string text = string.Empty;

            if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
            {
                byte[] buffer = bf.ReadProtobufBytes();
                MemoryStream mStream = new MemoryStream(buffer);
                room.ChatInfoReqs req = ProtoBuf.Serializer.Deserialize<room.ChatInfoReqs>(mStream);
                playerId = req.PlayerId;
                text = req.Info;
                if (req.Type == room.ChatType.TYPE_VOICE)
                {
                    type = LocalMsg.ChatType.TYPE_VOICE;
                }
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                byte[] buffer = bf.ReadProtobufBytes();
                MemoryStream mStream = new MemoryStream(buffer);
                playroom.ChatInfoReqs req = ProtoBuf.Serializer.Deserialize<playroom.ChatInfoReqs>(mStream);
                playerId = req.PlayerId;
                text = req.Info;
                if (req.Type == playroom.ChatType.TYPE_VOICE)
                {
                    type = LocalMsg.ChatType.TYPE_VOICE;
                }
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                byte[] buffer = bf.ReadProtobufBytes();
                MemoryStream mStream = new MemoryStream(buffer);
                grouproom.ChatInfoReqs req = ProtoBuf.Serializer.Deserialize<grouproom.ChatInfoReqs>(mStream);
                playerId = req.PlayerId;
                text = req.Info;
                if (req.Type == grouproom.ChatType.TYPE_VOICE)
                {
                    type = LocalMsg.ChatType.TYPE_VOICE;
                }
            }
            if (type == LocalMsg.ChatType.TYPE_VOICE)
            {
                Debug.Log("OnVoiceMsgResult()" + playerId);
                PlayerVoiceUrl voiceUrl = new PlayerVoiceUrl();
                voiceUrl.id = playerId;
                voiceUrl.url = text;
                voiceQueue.Enqueue(voiceUrl);
                PlayVoiceMsg();
            }
        }
    }

    /// <summary>
    /// Starts the next message only when none is current, showing the sender's nickname; whether it
    /// is heard follows the autoPlayVoice and playerCanSound rule. With an empty queue, game audio
    /// is unpaused instead.
    /// </summary>
    void PlayVoiceMsg()
    {
        if (curVoice == null)
        {
            if (voiceQueue.Count > 0)
            {
                curVoice = voiceQueue.Dequeue();
                voiceMsg.SetActive(true);
                UserInfoVo vo = UserInfoVo.GetData(curVoice.id.ToString());
                voiceMsgName.text = vo.nickName;
                if (autoPlayVoice)
                {
                    if (playerCanSound.Contains(curVoice.id))
                    {
                        PlayVoiceQuiet();
                        lockIcon.SetActive(true);
                        lockText.text = "解";
                    }
                    else
                    {
                        PlayVoiceReal();
                        lockIcon.SetActive(false);
                        lockText.text = "禁";
                    }
                }
                else
                {
                    if (playerCanSound.Contains(curVoice.id))
                    {
                        PlayVoiceReal();
                        lockIcon.SetActive(false);
                        lockText.text = "禁";
                    }
                    else
                    {
                        PlayVoiceQuiet();
                        lockIcon.SetActive(true);
                        lockText.text = "解";
                    }
                }
            }
            else
            {
                AudioListener.pause = false;
            }
        }
    }

    /// <summary>
    /// Background thread used by PlayVoiceReal to start playback.
    /// </summary>
    Thread thread;

    /// <summary>
    /// Schedules the five-second end of the message, pauses game audio, and on mobile starts a
    /// background thread that stops any playback and plays the current URL; a thread left from a
    /// previous message is aborted first.
    /// </summary>
    void PlayVoiceReal()
    {
        if (thread != null)
        {
            thread.Abort();
            thread = null;
        }
        PlayVoiceQuiet();
        AudioListener.pause = true;
        thread = new Thread(delegate()
        {
            if (CommonValue.IsMobile)
            {
                VoiceCtrl.Instance.StopPlay();
                Debug.Log("播放语音:" + curVoice.url);
                PlayVoiceDelay();
            }
        });
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// Plays the stored recording at curVoice's URL; it runs on the background thread.
    /// </summary>
    void PlayVoiceDelay()
    {
        VoiceCtrl.Instance.PlayUrlRecord(curVoice.url);
    }

    /// <summary>
    /// Every message, heard or muted, holds the screen for five seconds before PlayVoiceMsgEnd
    /// moves to the next one.
    /// </summary>
    void PlayVoiceQuiet()
    {
        Invoke("PlayVoiceMsgEnd", 5F);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the five-second timeout. It clears the
    /// message, starts the next one, and stops the background music again once the game is over.
    /// </summary>
    void PlayVoiceMsgEnd()
    {
        curVoice = null;
        voiceMsg.SetActive(false);
        PlayVoiceMsg();
        if (gameIsOver)
        {
            SoundManager.instance.StopBack(SoundType.BattleBG);
        }
    }

    #region room mode
    /// <summary>
    /// Room shrink warning banner, its label, the id of its one-second timer (0 when none) and the
    /// seconds left.
    /// </summary>
    GameObject waringObj;
    UILabel waringLb;
    uint waringTimerId;
    int waringTimeCount;
    #endregion
}

/*
 * Runs the battle loading sequence as a per-frame state machine, then hands each frame to the
 * scene managers. Begin sets up the panel, the loading screen and the progress weights. It then
 * either waits for a map id from the controller (online) or picks a random map and passes it
 * straight to onMapChangedHandler (offline). A new map first loads EmptyScene; Update then walks
 * LoadEmpty, Loading and Creating and fires LoadingProgressValue as it goes. Once Playing,
 * LateUpdate drives SceneMgr or SceneMgrOL, and End undoes the setup so Begin can run again on the
 * same instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BattleStage : GameStage
{
    /// <summary>
    /// Stages in the order Update walks them; the int values 0 to 3 are passed to
    /// ProgressInfo.GetProgress as the step index, next to the four weights Begin gives SetSteps.
    /// </summary>
    private enum ProgressStatus
    {
        None = 0,
        LoadEmpty,
        Loading,
        Creating,
        Playing,
    }

    /// <summary>
    /// Holds whichever load is current, the empty scene or the map scene; both Update and
    /// LoadEmptyScene check it before starting the next load.
    /// </summary>
    AsyncOperation sceneAsync;
    ProgressStatus initStatus = ProgressStatus.None;

    GameObject battlePanel;

    GameCtrlBase mvc;
    /// <summary>
    /// Not reset by End, so if a later map change brings the same id, the handler skips the
    /// empty-scene reload.
    /// </summary>
    uint currentMapId;

    float lastProgress;
    ProgressInfo progressInfo;
    /// <summary>
    /// Set when a new map arrives while the previous load is still running; the None branch of
    /// Update retries LoadEmptyScene until it starts.
    /// </summary>
    bool isWaitLoadEmpty;
    int count;
    int delayCount = -1;
    /// <summary>
    /// Set up only in online mode, where its progress fills the bar while no map id has arrived
    /// yet.
    /// </summary>
    galrera.TimerItem timer = new galrera.TimerItem();

    public BattleStage()
	{
	}

	public override void Begin()
	{
		base.Begin();

        #region Controller接口
        if (mvc == null)
            mvc = new GameCtrlBase();
        #endregion

        if (progressInfo == null)
            progressInfo = new ProgressInfo();

        initStatus = ProgressStatus.None;
        // The panel is created once and kept, and later Begin calls only reactivate it.
        // initCurHero is a static hero held until the panel exists, applied once and then cleared.
        if (battlePanel == null)
        {
            battlePanel = Singleton<GameResMgr>.Instance.GetUIPrefabByName("BattlePanel");
            Singleton<UIManager>.Instance.AddChild(battlePanel);
            if (initCurHero != null)
            {
                BattlePanel.Instance.SetHeroOL(initCurHero);
                initCurHero = null;
            }
        }
        else
        {
            battlePanel.SetActive(true);
        }

        CameraMgr.main.enabled = true;

        lastProgress = 0.0f;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
        Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = lastProgress });

        #region Controller转发消息
        mvc.AddListener(GameEvent.ON_MAP_CHANGED, onMapChangedHandler);

        // Online mode waits for ON_MAP_CHANGED from the controller. Offline mode picks a random
        // map and calls the handler directly. Both weight sets sum to 100, and the offline set
        // gives step 0 no weight.
        if (LocalDataMgr.isOnlineMode > 0)
        {
            timer.totalTime = 0.5f;
            timer.Reset();
            progressInfo.SetSteps(new int[] { 20, 10, 40, 30 });
            Singleton<BattleDataModelOL>.Instance.Init();
        }
        else
        {
            progressInfo.SetSteps(new int[] { 0, 35, 40, 25 });
            uint mapId = Singleton<MapConfigMgr>.Instance.GetRandomMapId();
            Singleton<SceneMgr>.Instance.InitScene(mapId);
            onMapChangedHandler(mapId);
        }
        #endregion

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OnlineContinuePanel);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.PlayRoomContinuePanel);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamGameContinuePanel);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.SignPanel);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.BigDialogPopPanel);
    }

    /// <summary>
    /// A repeat of the current map zeroes the weights of steps 1 and 2 and jumps to Loading without
    /// reloading. A new map is stored, also in BattleDataModel. It starts the empty-scene load at
    /// once if nothing is loading; otherwise it waits through isWaitLoadEmpty.
    /// </summary>
    void onMapChangedHandler(object e)
    {
        if (e is uint)
        {
            uint currentMapId = (uint)e;
            if (this.currentMapId == currentMapId)
            {
                progressInfo.UpdateStep(1, 0);
                progressInfo.UpdateStep(2, 0);

                initStatus = ProgressStatus.Loading;
                sceneAsync.allowSceneActivation = true;
            }
            else
            {
                this.currentMapId = currentMapId;
                BattleDataModel.currentMapId = currentMapId;
                if (sceneAsync == null)
                {
                    LoadEmptyScene();
                }
                else if (sceneAsync.isDone)
                {
                    LoadEmptyScene();
                }
                else
                {
                    isWaitLoadEmpty = true;
                }
            }
        }
    }

    /// <summary>
    /// Activation is allowed first, because a load held with activation off stops at 0.9 progress,
    /// so 0.9 counts as ready here. Below that, the method returns false and starts nothing.
    /// Otherwise it unloads EmptyScene if a load existed, starts loading it again and sets
    /// LoadEmpty.
    /// </summary>
    bool LoadEmptyScene()
    {
        if (sceneAsync != null)
        {
            sceneAsync.allowSceneActivation = true;
            if (sceneAsync.isDone)
            {
                SceneManager.UnloadScene("EmptyScene");
            }
            else if (sceneAsync.progress >= 0.9f)
            {
                SceneManager.UnloadScene("EmptyScene");
            }
            else
            {
                return false;
            }
        }

        sceneAsync = SceneManager.LoadSceneAsync("EmptyScene");
        sceneAsync.allowSceneActivation = true;

        initStatus = ProgressStatus.LoadEmpty;
        return true;
    }

    void LoadMapScene()
    {
        MapConfig cfg = Singleton<MapConfigMgr>.Instance.GetMap(currentMapId);
        sceneAsync = SceneManager.LoadSceneAsync(cfg.Scene);
        sceneAsync.allowSceneActivation = true;
        initStatus = ProgressStatus.Loading;
    }

    /// <summary>
    /// Nothing runs once Playing. The loading branches ease the bar toward the stage target. For
    /// example, with lastProgress 0.2 and a target of 0.6, Lerp at 0.75 gives 0.2 + 0.75 × 0.4 =
    /// 0.5.
    /// </summary>
    public override void Update()
	{
		base.Update();

        if (initStatus == ProgressStatus.Playing)
            return;

        if (initStatus == ProgressStatus.LoadEmpty)
        {
            // The empty scene is in, so the map load starts here. Because LoadMapScene has already
            // set Loading, the bar jumps to the start of step 2.
            if (sceneAsync.isDone)
            {
                LoadMapScene();
                lastProgress = progressInfo.GetProgress((int)initStatus, 0);
            }
            else
            {
                lastProgress = Mathf.Lerp(lastProgress, progressInfo.GetProgress((int)initStatus, sceneAsync.progress), 0.75f);
            }
            Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = lastProgress });
        }
        else
        {
            if (initStatus == ProgressStatus.Loading)
            {
                if (sceneAsync.isDone)
                {
                    // The status switches before the create setup, so the following frames take
                    // the Creating branch.
                    initStatus = ProgressStatus.Creating;
                    lastProgress = progressInfo.GetProgress((int)initStatus, 0);

                    if (LocalDataMgr.isOnlineMode > 0)
                    {
                        ConfigCreateOL();
                    }
                    else
                    {
                        ConfigCreate();
                    }
                }
                else
                {
                    lastProgress = Mathf.Lerp(lastProgress, progressInfo.GetProgress((int)initStatus, sceneAsync.progress), 0.75f);
                }
                Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = lastProgress });
            }
            else if (initStatus == ProgressStatus.None)
            {
                Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = progressInfo.GetProgress((int)initStatus, timer.progress) });

                if (isWaitLoadEmpty)
                {
                    if (sceneAsync == null)
                    {
                        isWaitLoadEmpty = false;
                        LoadEmptyScene();
                    }
                    else if (sceneAsync.isDone)
                    {
                        if (LoadEmptyScene())
                            isWaitLoadEmpty = false;
                    }
                    else if (sceneAsync.progress >= 0.9f)
                    {
                        if (LoadEmptyScene())
                            isWaitLoadEmpty = false;
                    }
                }
            }
            else
            {
                // Only Creating reaches this branch, so each frame advances player creation until
                // it reports completion.
                if(LocalDataMgr.isOnlineMode >0)
                {
                    CreateStepOL();
                }
                else
                {
                    CreateStep();
                }
            }
        }
    }

    /// <summary>
    /// Tells the controller the scene is in; creation itself is then polled through
    /// PlayerMgrOL.CreateStep, which returns a fraction.
    /// </summary>
    void ConfigCreateOL()
    {
        initStatus = ProgressStatus.Creating;
        mvc.SendMessage(GameEvent.ON_SCENE_LOADED);
    }

    void CreateStepOL()
    {
        float progress = Singleton<PlayerMgrOL>.Instance.CreateStep();
        lastProgress = progressInfo.GetProgress((int)initStatus, progress);
        Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = lastProgress });

        // A fraction of 1 or more ends loading in the same frame.
        if (progress >= 1.0f)
        {
            OnCompleteOL();
        }
    }

    void OnCompleteOL()
    {
        initStatus = ProgressStatus.Playing;

        Singleton<PlayerMgrOL>.Instance.ResetPos();

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.JoystickPanel);

        Singleton<EventManager>.Instance.FireEvent("BattlePointChange", this);
        Singleton<EventManager>.Instance.FireEvent("GameStart", this);

        // The stored guide counter rises only while GuidePanelCount from GameClientConfig is
        // positive and the counter is below it.
        int guideCount = PlayerPrefs.GetInt("GuidePanelCountOL", 0);
        int guideMax = GameClientConfig.Get<int>("GuidePanelCount");
        if (guideMax > 0 && guideCount < guideMax)
        {
            PlayerPrefs.SetInt("GuidePanelCountOL", guideCount + 1);
        }

        MapConfig cfg = Singleton<MapConfigMgr>.Instance.GetMap(currentMapId);
        SoundManager.instance.PlaySceneMusic(cfg.Scene);
    }

    #region 创建流程
    /// <summary>
    /// Builds one player per cell of the list GetRandomList returns. The first cell goes to the
    /// local hero; every other cell gets a computer player with random role, bomb and effect ids.
    /// The list must not be empty, since index 0 is read. A stored bomb or effect id of 0 falls
    /// back to a fixed id.
    /// </summary>
    void ConfigCreate()
    {
        initStatus = ProgressStatus.Creating;
        createIndex = 0;
        if (createList == null)
            createList = new List<PlayerDataModel>();
        else
            createList.Clear();

        List<MapCellData> bornList = MathUtil.GetRandomList(Singleton<SceneInterface>.Instance.BornMapCellList, 0);
        MapCellData cell = bornList[0];

        //创建自己的
        PlayerDataModel vo = new PlayerDataModel(UnitType.Hero, cell.m_cellX, cell.m_cellZ, LocalDataMgr.RoleID,
            LocalDataMgr.BombID != 0 ? LocalDataMgr.BombID : 701,
            LocalDataMgr.BombFxID != 0 ? LocalDataMgr.BombFxID : 101,
            LocalDataMgr.RoleFxID);
        createList.Add(vo);

        for (int i = 1; i < bornList.Count; ++i)
        {
            cell = bornList[i];
            vo = new PlayerDataModel(UnitType.Player, cell.m_cellX, cell.m_cellZ, GameConfig.roleIDs[Random.Range(0, GameConfig.roleIDs.Length)],
                CommonValue.bombConfigIDs[Random.Range(0, CommonValue.bombConfigIDs.Length)],
                CommonValue.bombFxConfigIDs[Random.Range(0, CommonValue.bombFxConfigIDs.Length)],0);
            createList.Add(vo);
        }
    }

    int createIndex;
    float createProgress;
    public static HeroOL initCurHero;
    List<PlayerDataModel> createList;

    /// <summary>
    /// Creates one player per call, so N players take N frames plus one more to finish. With 4
    /// players, the fraction after the first is 1/4 = 0.25.
    /// </summary>
    void CreateStep()
    {
        if(createIndex < createList.Count)
        {
            PlayerDataModel vo = createList[createIndex];
            createIndex++;
            Singleton<PlayerMgr>.Instance.CreatePlayer(vo);

            lastProgress = progressInfo.GetProgress((int)initStatus, createIndex/ (float)createList.Count);
            Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = lastProgress });
        }
        else
        {
            createList.Clear();
            OnComplete();
        }
    }

    void OnComplete()
    {
        initStatus = ProgressStatus.Playing;
        Singleton<EventManager>.Instance.FireEvent("LoadingProgressValue", this, new FloatResultEventArgs() { Result = 1.0f });

        Singleton<EventManager>.Instance.FireEvent("BattlePointChange", this);
        Singleton<EventManager>.Instance.FireEvent("GameStart", this);
        // The guide panel appears, and the local counter rises, only while the counter is below
        // GameConfig.GuidePanelCount.
        if (LocalDataMgr.GuidePanelCount < GameConfig.GuidePanelCount)
        {
            LocalDataMgr.GuidePanelCount++;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GuidePanel);
        }

        MapConfig cfg = Singleton<MapConfigMgr>.Instance.GetMap(currentMapId);
        SoundManager.instance.PlaySceneMusic(cfg.Scene);

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
    }
    #endregion

    void OnUpdate()
    {
        if(LocalDataMgr.isOnlineMode >0){
            Singleton<SceneMgrOL>.Instance.Update();
        }else{
            Singleton<SceneMgr>.Instance.Update();
        }
    }

	public override void LateUpdate()
	{
        if (initStatus == ProgressStatus.Playing)
            OnUpdate();
    }

	/// <summary>
	/// The listener is removed so that map changes are ignored outside battle. A pending load is
	/// kept from activating, and the status returns to None for the next Begin. ON_END_GAME is sent
	/// in every mode except PlayRoom.
	/// </summary>
	public override void End()
	{
        base.End();

        CameraMgr.main.enabled = false;

        mvc.RemoveListener(GameEvent.ON_MAP_CHANGED, onMapChangedHandler);

        if (battlePanel != null)
        {
            battlePanel.SetActive(false);
        }

        if (sceneAsync != null)
            sceneAsync.allowSceneActivation = false;

        Umeng.GA.FinishLevel("battle_" + BattleDataModel.currentMapId);
        BattleDataModel.currentMapId = 0;
        initStatus = ProgressStatus.None;

        if(LocalDataMgr.isOnlineMode != SocketInfo.PlayRoom)
            mvc.SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);

        // Both branches clear both scene managers; only online mode also closes the joystick
        // panel.
        if (LocalDataMgr.isOnlineMode > 0)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.JoystickPanel);
            Singleton<SceneMgrOL>.Instance.Clear();
            Singleton<SceneMgr>.Instance.Clear();
        }
        else
        {
            Singleton<SceneMgrOL>.Instance.Clear();
            Singleton<SceneMgr>.Instance.Clear();
        }
        SoundManager.instance.StopBack(SoundType.BattleBG);
    }
}

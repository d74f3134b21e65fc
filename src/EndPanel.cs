/*
 * Shows the end-of-match result screen and its four buttons. Init looks up every widget by name.
 * ShowUI then stores the BattleReport, builds the screen in InitData and attaches click handlers,
 * so Init must run before the first ShowUI. InitData picks the result banner, sets the number
 * sprites and makes one rank row per player. The save and share buttons take a screenshot on a
 * short timer. The back button returns to Login, and the play-again button fetches fresh play data
 * before it enters Battle. CloseUI detaches the handlers and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;
using System.Security.Cryptography;
public class EndPanel : UIBase
{
    /// <summary>
    /// Widget references filled by Init. In offline mode InitData turns on exactly one of the three
    /// textures; in online mode it turns on none.
    /// </summary>
    private GameObject saveBtn;
    private GameObject backBtn;
    private GameObject againBtn;
    private GameObject showBtn;
    private GameObject winTexture;
    private GameObject lostTexture;
    private GameObject dogfallTexture;
    private UIGrid randGrid;
    private GameObject rankItemPrefab;
    /// <summary>
    /// Rank rows made by InitData, one per entry of OtherPlayers. DisposeRankItem sets this to null
    /// on close, and InitData creates it again on the next showing.
    /// </summary>
    private List<PlayerRankItem> items;

    string fileName_small = "EndPanel_small.png";

    /// <summary>
    /// Both the save path and the share path capture to this same file name.
    /// </summary>
    string fileName_big = "EndPanel_big.png";

    /// <summary>
    /// Ids of pending delayed timers. Each callback deletes its own timer and resets the id to
    /// zero.
    /// </summary>
    private uint saveDelayTimeID;
    private uint showDelayTimeID;
    public override void Init()
    {
        base.Init();

        saveBtn = _OPLogicBase.GetGameObject("saveBtn");
        backBtn = _OPLogicBase.GetGameObject("backBtn");
        againBtn = _OPLogicBase.GetGameObject("againBtn");
        showBtn = _OPLogicBase.GetGameObject("showBtn");

        randGrid = _OPLogicBase.GetGameObject("randGrid").GetComponent<UIGrid>();
        rankItemPrefab = _OPLogicBase.GetGameObject("rankItem");
        winTexture=  _OPLogicBase.GetGameObject("winTexture");
        lostTexture = _OPLogicBase.GetGameObject("lostTexture");
        dogfallTexture = _OPLogicBase.GetGameObject("dogfallTexture");

		// Tens sprite, ones sprite beside it, and a separate ones sprite used when the value has a
		// single digit.
		killCount10 = _OPLogicBase.GetGameObject("killCount10").GetComponent<UISprite>();
		killCount1 = _OPLogicBase.GetGameObject("killCount1").GetComponent<UISprite>();
        killCount1_ = _OPLogicBase.GetGameObject("killCount1_").GetComponent<UISprite>();

        resultLbl = _OPLogicBase.GetGameObject("resultLbl").GetComponent<UILabel>();
    }

    private UISprite killCount10;
	private UISprite killCount1;
	private UISprite killCount1_;
	private UILabel resultLbl;

	public EndPanel()
    {
    }

    /// <summary>
    /// Report taken from the ShowUI argument. InitData reads it for every player row, so a null
    /// report fails there.
    /// </summary>
    BattleReport br;

    private void InitData()
    {
        winTexture.SetActive(false);
        lostTexture.SetActive(false);
        dogfallTexture.SetActive(false);

        uint minLimit, maxLimit;
        LevelConfig levelConfig;
        // Online mode only logs and leaves all three banners hidden.
        if (LocalDataMgr.isOnlineMode > 0)
        {
            Debug.LogError("进阶使用单机结算面板");
        }
        else
        {
            // The level config for the new star count decides the banner. A rank at or better than
            // WinRank shows the win texture. Otherwise unchanged stars show dogfallTexture, and
            // anything else shows lostTexture. For example, with WinRank 3 a rank of 2 wins
            // whatever the stars are.
            MathUtil.GetLevel((uint)br.NewStar, out minLimit, out maxLimit, out levelConfig);
            if (br.Rank <= levelConfig.WinRank)
            {
                winTexture.SetActive(true);
            }
            else if (br.NewStar == br.OldStar)
            {
                dogfallTexture.SetActive(true);
            }
            else
            {
                lostTexture.SetActive(true);
            }
        }


        // The number shown is the current hero's CurrentRank, taken from the offline or the online
        // player manager depending on the mode.
        int killCount = LocalDataMgr.isOnlineMode <= 0 ? Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank : Singleton<PlayerMgrOL>.Instance.CurHero.DataModel.CurrentRank;
        // Worked example: 37 gives tens 3 and ones 7. For 125 the tens value is 12, which is
        // clamped to index 9 for the sprite, and the ones digit is 5. numSpNameF needs at least
        // ten entries.
        int killCount10 = killCount / 10;
        string kill10Name = CommonValue.numSpNameF[killCount10 <= 9 ? killCount10 : 9];
        int killCount1 = killCount % 10;
        string killCount1Name = CommonValue.numSpNameF[killCount1];

        // A single-digit value shows only killCount1_. Any other value turns on only the tens
        // sprite. killCount1 stays hidden in both branches.
        if (killCount10 == 0)
        {
            this.killCount10.gameObject.SetActive(false);
            this.killCount1.gameObject.SetActive(false);
            this.killCount1_.gameObject.SetActive(true);
        }
        else
        {
            this.killCount10.gameObject.SetActive(true);
            this.killCount1.gameObject.SetActive(false);
            this.killCount1_.gameObject.SetActive(false);
        }

        // All three sprite names are set whether or not the sprite is visible.
        this.killCount10.spriteName = kill10Name;
        this.killCount1.spriteName = killCount1Name;
        this.killCount1_.spriteName = killCount1Name;

        // The list may have been set to null by DisposeRankItem on the previous close.
        if (items == null)
        {
            items = new List<PlayerRankItem>();
        }
        items.Clear();
        // ToRankList runs before OtherPlayers is read, so the rows follow the list as it stands
        // after that call.
        Singleton<PlayerMgr>.Instance.ToRankList();
        List<Player> players = Singleton<PlayerMgr>.Instance.OtherPlayers;
        for (int i = 0; i < players.Count; i++)
        {
            PlayerRankItem item = new PlayerRankItem();
            BattleReport data = new BattleReport(false);
            Player player = players[i];
            // Each row is a new child of the grid cloned from rankItemPrefab, so the prefab stays
            // as the template.
            GameObject go = NGUITools.AddChild(randGrid.gameObject, rankItemPrefab);
            go.SetActive(true);
            item.SetObj(go);
            // The hero's row uses the real report. Other rows get a built report whose OldStar
            // comes from Unity's integer Random.Range, which excludes the maximum. For example,
            // br.OldStar 5 gives 2, 3 or 4. UpdateStar is then called on that report.
            if (player is Hero)
            {
                data = br;
            }
            else
            {
                data.Rank = player.DataModel.CurrentRank;
                data.OldStar = UnityEngine.Random.Range(2, br.OldStar);
                data.PlayerId = player.ID;
                data.KillCount = player.DataModel.KillCount;
                data.ContinuousKill = player.DataModel.ContinuousKillCount;
                data.DeadCount = player.DataModel.BeKillCount;
                data.Score = player.DataModel.BattlePoint;
                data.TechScore = player.DataModel.TechScore;
                data.UpdateStar();
            }

            item.SetData(data.Rank, data.TechScore, data.GoldBean, player);
            items.Add(item);
        }

        // Lays out the grid once, after all rows have been added.
        randGrid.Reposition();        
    }

    /// <summary>
    /// The handlers are assigned rather than added, so a repeated call does not stack them.
    /// </summary>
    private void AddEvent()
    {
        UIEventListener.Get(saveBtn).onClick = OnSaveBtnClick;
        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
        UIEventListener.Get(againBtn).onClick = OnAgainBtnClick;
        UIEventListener.Get(showBtn).onClick = OnShowBtnClick;
    }

    private void RemoveEvent()
    {
        if (saveBtn != null) UIEventListener.Get(saveBtn).onClick = null;
        if (backBtn != null) UIEventListener.Get(backBtn).onClick = null;
        if (againBtn != null) UIEventListener.Get(againBtn).onClick = null;
        if (showBtn != null) UIEventListener.Get(showBtn).onClick = null;
    }

    /// <summary>
    /// The argument is cast here and not passed on to the base. The screen is built before the
    /// handlers are attached.
    /// </summary>
    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

        br = arg as BattleReport;
        InitData();
        AddEvent();
    }

    /// <summary>
    /// Handlers are removed first, then the rows are destroyed. The next ShowUI rebuilds them.
    /// </summary>
    public override void CloseUI()
    {
        base.CloseUI();

        RemoveEvent();

        DisposeRankItem();
    }

    private void DisposeRankItem()
    {
        if (items != null)
        {
            // Destroys the rows from last to first, then drops the list itself.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].Destroy();
                items[i] = null;
            }
            items.Clear();
            items = null;
        }
    }

    #region 保存

    void OnSaveBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_01");

        // Hides back, again and show before the capture; the save button is not among them. The
        // capture then runs in a timer callback rather than inside this click.
        SetButtons(false);

        saveDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnSaveBtnClick);
    }

    private void DoOnSaveBtnClick()
    {
        TimerHeap.DelTimer(saveDelayTimeID);
        saveDelayTimeID = 0;

        // The outcome appears as a pop message, and the buttons are restored in both cases.
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName_big))
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存成功!", PopType.Common);
        else
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存失败!", PopType.Common);

        SetButtons(true);
    }
    #endregion

    #region 返回
    void OnBackBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_02");

        // Closes this panel, switches the stage to Login and reports the user status as Online.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.EndPanel);
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
    }

    #endregion

    #region 再来一局

    void OnAgainBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_03");

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.EndPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
        // The flow continues in GetSkinCallBack once the request returns.
        NetworkUpdater.Instance.HttpReqGetPlayBaseData(GetSkinCallBack);
    }

    #region 获取皮肤信息
	private void GetSkinCallBack(JsonData data)
	{
		// A null response opens a one-button dialog whose click is handled by OnDialogClick, and
		// the stage does not change.
		if(data == null)
		{
            DialogViewData viewData = new DialogViewData();
            viewData.onDialogClick = OnDialogClick;
			viewData.title = "网络连接失败";
			viewData.text = "网络连接失败，请检查网络正常后再开始。";
            viewData.yesLabel = "我知道了";
            viewData.flags = DialogViewData.YES;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel,viewData);
			return;
		}
		// int.Parse throws if any field's text is not an integer.
		LocalDataMgr.RoleID = int.Parse(data["user_skin"].ToString());
        LocalDataMgr.BombID = int.Parse(data["bomb_skin"].ToString());
        LocalDataMgr.RoleFxID = int.Parse(data["user_effect"].ToString());
        LocalDataMgr.BombFxID = int.Parse(data["bomb_effect"].ToString());

        // The timestamp is stored before PlayKey is built, because the encoding uses it together
        // with UID and PPID.
        LocalDataMgr.PlayTimestamp = int.Parse(data["timestamp"].ToString());
        LocalDataMgr.PlayKey = SecretInfo.EncodeSecretKey(
            data["play_secret"].ToString(),
            new string[]{LocalDataMgr.PlayTimestamp.ToString(),
            LocalDataMgr.UID.ToString(),LocalDataMgr.PPID.ToString()}
            );
		
		// The stage moves to Battle only after every field has been stored.
		Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Common);
	}
    private void OnDialogClick(int flag)
    {
        // Closes the loading panel that OnAgainBtnClick opened, then goes back to Login.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
    }
    #endregion

    #endregion

    #region 分享
    void OnShowBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_04");

        SetButtons(false);
        // Mirrors the save path: the same button hiding and the same delayed capture.
        showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    private void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(showDelayTimeID);
        showDelayTimeID = 0;

        bool result = PhotoUtil.CaptureAndSaveScreenshot(fileName_big);
        // Shares only when the capture succeeded. A failure shows no message.
        if (result)
            ImplUtil.ShareContent(fileName_big);

        SetButtons(true);
    }
    #endregion

    #region 
    private void SetButtons(bool visible)
    {
        backBtn.SetActive(visible);
        againBtn.SetActive(visible);
        showBtn.SetActive(visible);
    }
    #endregion


}

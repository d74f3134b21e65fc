/*
 * Presents a match's rank outcome from a BattleReport passed to ShowUI: the placement, the old and
 * new rank with stars, a result banner and, for online matches, a list of star gains. Online
 * results are animated. The old rank is shown first, then timers kept in timerList switch to the
 * new rank, play the result sound and show the continue prompt. Backdrop clicks are ignored until
 * a timer sets IsShowOver, and CloseUI stops every pending timer. The share button hides itself,
 * captures the screen to a file and hands it to the share call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelTipsPanel : UIBase
{
    
    private GameObject block;

	//降级、保级、升级Toggle
	private EasyToggle toggle;
    //段位Icon
    private UISprite level;
    private UILabel levelTips;
    private List<UIToggle> Star3s;
    private List<UIToggle> Star5s;
    private List<UIToggle> Star7s;
    private UILabel StarLbl;
    private UILabel rankLbl;
    private GameObject ShareBtn;
    private GameObject ContinueLbl;
    /// <summary>
    /// Set on every ShowUI and read later by the timer callbacks and the click handler, so it has
    /// to stay valid until the panel closes.
    /// </summary>
    private BattleReport report;
    /// <summary>
    /// Id of the pending share timer, reset to zero once that timer has fired.
    /// </summary>
    private uint showDelayTimeID;

    //战斗结束玩家排名列表
    private UIGridItemList<LevelTipsDetailsListItem> detailsList;

    //计时器列表
    private List<SingleUpdateCS> timerList;

    //获胜人标志
    private GameObject winerBg;

    //图片名字
    private string fileName = "LevelTipsPanel.png";

    /// <summary>
    /// Starts true, is cleared on each ShowUI and is set again only by ShowOverCallBack.
    /// OnNextPanelClick checks it before closing.
    /// </summary>
    private bool IsShowOver = true;//显示是否结束

    //初始化
    public override void Init()
    {
        base.Init();
        block = _OPLogicBase.GetGameObject("Block");
        toggle = new EasyToggle();

        toggle.Add(_OPLogicBase.GetGameObject("lost"));
        toggle.Add(_OPLogicBase.GetGameObject("dogfall"));
        toggle.Add(_OPLogicBase.GetGameObject("win"));
        toggle.Add(_OPLogicBase.GetGameObject("topLimit"));

        level = _OPLogicBase.GetGameObject("level").GetComponent<UISprite>();
        levelTips = _OPLogicBase.GetGameObject("levelTips").GetComponent<UILabel>();
        // Same shared layout as in LevelDescriptionPanel: the three lists reuse Item1 to Item7,
        // with the smaller sets centered.
        Star3s = new List<UIToggle>();
        Star3s.Add(_OPLogicBase.GetGameObject("Item3").GetComponent<UIToggle>());
        Star3s.Add(_OPLogicBase.GetGameObject("Item4").GetComponent<UIToggle>());
        Star3s.Add(_OPLogicBase.GetGameObject("Item5").GetComponent<UIToggle>());
        Star5s = new List<UIToggle>();
        Star5s.Add(_OPLogicBase.GetGameObject("Item2").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item3").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item4").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item5").GetComponent<UIToggle>());
        Star5s.Add(_OPLogicBase.GetGameObject("Item6").GetComponent<UIToggle>());
        Star7s = new List<UIToggle>();
        Star7s.Add(_OPLogicBase.GetGameObject("Item1").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item2").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item3").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item4").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item5").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item6").GetComponent<UIToggle>());
        Star7s.Add(_OPLogicBase.GetGameObject("Item7").GetComponent<UIToggle>());
        StarLbl = _OPLogicBase.GetGameObject("StarLbl").GetComponent<UILabel>();
        rankLbl = _OPLogicBase.GetGameObject("rankLbl").GetComponent<UILabel>();
        ShareBtn = _OPLogicBase.GetGameObject("ShareBtn");
        ContinueLbl = _OPLogicBase.GetGameObject("ContinueLbl");
        winerBg = _OPLogicBase.GetGameObject("winerBg");

        // The infoBox object holds the per-source star rows that ShowUI fills for online reports.
        detailsList = new UIGridItemList<LevelTipsDetailsListItem>(_OPLogicBase.GetGameObject("infoBox"));
        timerList = new List<SingleUpdateCS>();
    }

    //初始化事件方法
    private void AddEvent()
    {
        UIEventListener.Get(block, true).onClick = OnNextPanelClick;
        UIEventListener.Get(ShareBtn, true).onClick = OnShareBtnClick;
    }

    //清除事件方法
    private void RemoveEvent()
    {
        UIEventListener.Get(block, true).onClick = null;
        UIEventListener.Get(ShareBtn, true).onClick = null;
    }


    public override void ShowUI(string uiName, System.Object arg = null)
    {
        base.ShowUI(uiName, null);

        //刷新战报
        report = arg as BattleReport;

        //toggle选择-1
        toggle.selectedIndex = -1;

        //刷新排名
        rankLbl.text = string.Format("第{0}名",report.Rank);
        
        AddEvent();
        // Clearing IsShowOver hides the continue prompt and blocks backdrop clicks until the
        // ShowOverCallBack timer runs.
        IsShowOver = false;
        ContinueLbl.SetActive(IsShowOver);

        detailsList.SetActive(report.IsOnline);
        // The winner background appears only when the star total went up.
        winerBg.SetActive(report.NewStar>report.OldStar);

        if(report.IsOnline)
        {
            // Online results start on the old rank, and ShowNewLevel later switches to the new
            // one.
            ShowLevel(report.OldStar);

            int idx = 0;

            // Every row gets the same color value, chosen by whether AddLevelStar is positive.
            uint btnColor = report.AddLevelStar <= 0 ? 0xffffffu : 0xfaca00u;

            // Each row holds its index, a rank (set only in the first row), a star amount and the
            // color. The second row always carries zero stars.
            List<int[]> list = new List<int[]>();
            //Item1
            list.Add(new[] { idx++, report.Rank, report.AddLevelStar, (int)btnColor });
            //Item2
            list.Add(new[] { idx++, 0, 0, (int)btnColor });
            //Item3
            list.Add(new[] { idx++, 0, (int)report.AddMVPStar, (int)btnColor });
            //Item4
            list.Add(new[] { idx++, 0, (int)report.AddGodStar, (int)btnColor });
            //Item5
            list.Add(new[] { idx++, 0, (int)report.AddComboKillStar, (int)btnColor });
            //Item6
            list.Add(new[] { idx++, 0, (int)report.AddKillStar, (int)btnColor });
            detailsList.SetDataList(list);

            // Each row adds half a unit. With six rows deltaTime is 3, so the continue prompt
            // comes at 3, the new rank at 3.5 and the result sound and banner at 4, all on the
            // timer's scale.
            float deltaTime = list.Count * 0.5f;

            //时间过后显示点击继续
            SingleUpdateCS Timer = SingleUpdateCS.GetInstance();
            Timer.StartTimer(ShowOverCallBack, deltaTime, 1);
            // Each timer is kept so CloseUI can stop it if the panel closes before it fires.
            timerList.Add(Timer);

            //时间过后显示变化后的段位
            Timer = SingleUpdateCS.GetInstance();
            Timer.StartTimer(ShowNewLevel,deltaTime + 0.5f,1);
            timerList.Add(Timer);

            //时间过后显示升级提示
            Timer = SingleUpdateCS.GetInstance();
            Timer.StartTimer(ShowUpGradeTips, deltaTime + 1, 1);
            timerList.Add(Timer);
        }
        else
        {
            // Without the animation, the new rank and the result banner appear at once, and only
            // the continue prompt waits for the timer.
            ShowLevel((int)report.NewStar);
            ShowUpGradeTips();
            SingleUpdateCS Timer = SingleUpdateCS.GetInstance();
            //时间过后显示点击继续
            Timer.StartTimer(ShowOverCallBack, 2, 1);
            timerList.Add(Timer);
        }
    }

    //段位显示结束
    void ShowOverCallBack()
    {
        IsShowOver = true;
        ContinueLbl.SetActive(IsShowOver);
    }

    void ShowNewLevel()
    {
        ShowLevel((int)report.NewStar);
    }


    //显示段位
    void ShowLevel(int levelStars)
    {
       
        LevelConfig levelConfig = null;
        uint rank = 0;
        uint sLevel = 0;
        // Text-only stars start here at GameConfig.ShowTextLevel, not at the fixed rank used by
        // LevelDescriptionPanel.
        MathUtil.GetLevel((uint)levelStars, out rank, out sLevel,out levelConfig);
        // All seven items are hidden first because this runs twice per online result, and the
        // second rank may use fewer slots.
        for (int i = 0; i < 7; i++)
        {
            Star7s[i].gameObject.SetActive(false);
        }
        //大师显示
        if (rank >= GameConfig.ShowTextLevel)
        {
            StarLbl.gameObject.SetActive(true);
            StarLbl.text = sLevel + "星";
        }
        else
        {
            StarLbl.gameObject.SetActive(false);
            List<UIToggle> toggles = null;
            // For example, Stars 3 and sLevel 1 shows Item3 to Item5 with only Item3 checked.
            // Stars above 7 shows no stars.
            if (levelConfig.Stars <= 3)
            {
                toggles = Star3s;
            }
            else if (levelConfig.Stars <= 5)
            {
                toggles = Star5s;
            }
            else if (levelConfig.Stars <= 7)
            {
                toggles = Star7s;
            }
            if (toggles != null)
            {
                for (int i = 0; i < toggles.Count; i++)
                {
                    toggles[i].gameObject.SetActive(true);
                    if (sLevel > i)
                    {
                        toggles[i].value = true;
                    }
                    else
                    {
                        toggles[i].value = false;
                    }
                }
            }
        }

        levelTips.text = levelConfig.Name;
        level.spriteName = levelConfig.Icon;
    }

    void ShowUpGradeTips()
    {
        // The top-limit banner takes precedence over the star comparison and uses the level-up
        // sound.
        if (report.IsTopLimit)
        {
            SoundManager.instance.PlayEffectSound(SoundType.LevelUp);
            toggle.selectedIndex = 3;
        }
        else
        {
            //升星
            if (report.NewStar > report.OldStar)
            {
                SoundManager.instance.PlayEffectSound(SoundType.LevelUp);
                toggle.selectedIndex = 2;
            }
                //保级
            else if (report.NewStar == report.OldStar)
            {
                SoundManager.instance.PlayEffectSound(SoundType.LevelKeep);
                toggle.selectedIndex = 1;
            }
                //降级
            else
            {
                SoundManager.instance.PlayEffectSound(SoundType.LevelDown);
                toggle.selectedIndex = 0;
            }
        }
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();

        // Stopping and clearing the timers keeps callbacks from a closed panel from changing its
        // widgets or firing during the next showing.
        foreach (SingleUpdateCS Timer in timerList)
        {
            Timer.StopTimer(true);
        }
        timerList.Clear();
    }

    //战报点击
    private void OnNextPanelClick(GameObject go)
    {
        // Clicks before the result sequence finishes do nothing.
        if(IsShowOver)
        {
            //关闭
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LevelTipsPanel);

            //观战模式直接结束
            if(!report.IsOnline&&Singleton<GameStageMachine>.Instance.IsInGameStage())
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanel, report);
            } 
        }
    }

    //分享按钮点击
    private void OnShareBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("segment_03");

        SetButtons(false);
        // The capture runs from a timer instead of right here, so the share button is already
        // hidden when the screenshot is taken.
        showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    /// <summary>
    /// 实际执行
    /// </summary>
    private void DoOnShowBtnClick()
    {
        // The timer is removed and its id reset at the start of the callback.
        TimerHeap.DelTimer(showDelayTimeID);
        showDelayTimeID = 0;

        //截图不成功不分享
        bool screenShot = PhotoUtil.CaptureAndSaveScreenshot(fileName);

        if (screenShot)
        {
            ImplUtil.ShareContent(fileName);
        }

        // The share button comes back whether or not the capture worked.
        SetButtons(true);
    }

    /// <summary>
    /// 设置按钮的显示
    /// </summary>
    /// <param name="visible"></param>
    private void SetButtons(bool visible)
    {
        ShareBtn.SetActive(visible);
    }
}

/*
 * Shows the achievements earned in one battle one at a time, then passes the same battle report to
 * the level tips panel. ShowUI reads the report and pushes each earned achievement object,
 * together with its UV value, onto two parallel stacks. It fills in the two-digit counters and
 * calls RefreshPanel to show the first achievement. Each later tap on the background pops the next
 * pair, but only after the timer started by RefreshPanel has run ShowOverCallBack and set
 * IsShowOver back to true. When the stacks are empty, RefreshPanel closes this panel and opens the
 * next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementPanel : UIBase
{
    GameObject BG; //背景图
    GameObject ShareBtn; //分享按钮
    GameObject ContinueLbl; //继续按钮
    GameObject fx_ChengJiu; //成就父级
    GameObject ChengJiu;
    GameObject kill;
    GameObject linkKill;
    GameObject mvp;
    GameObject god;
    UISprite killCount10;
    UISprite killCount1;
    UISprite linkKillCount10;
    UISprite linkKillCount1;
    /// <summary>
    /// Filled in push order kill, linkKill, mvp, god, so Pop shows them in reverse: a report that
    /// earns all four shows god first and kill last.
    /// </summary>
    Stack<GameObject> achievements;
    /// <summary>
    /// Kept in step with achievements: every Push to one stack has a matching Push to the other, so
    /// each pair of Pops joins an object with its own UV.
    /// </summary>
    Stack<Vector4> UVs;

    string fileName = "AchievementPanel.png";

    GameObject lastAchievement;
    BattleReport report;

    /// <summary>
    /// Timer IDs are kept so each callback can delete its own timer; the callbacks reset them to 0
    /// afterwards.
    /// </summary>
    private uint showDelayTimeID = 0;
    private uint showOverTimeID = 0;
    /// <summary>
    /// False while the current achievement's display timer is running; background taps are ignored
    /// until it turns true again.
    /// </summary>
    private bool IsShowOver = true;

    public AchievementPanel()
    { }

    public override void Init()
    {
        base.Init();

        BG = _OPLogicBase.GetGameObject("BG");
        ShareBtn = _OPLogicBase.GetGameObject("ShareBtn");
        ContinueLbl = _OPLogicBase.GetGameObject("ContinueLbl");
        fx_ChengJiu = _OPLogicBase.GetGameObject("fx_ChengJiu");
        ChengJiu = _OPLogicBase.GetGameObject("ChengJiu");
        kill = _OPLogicBase.GetGameObject("kill");
        linkKill = _OPLogicBase.GetGameObject("linkKill");
        mvp = _OPLogicBase.GetGameObject("mvp");
        god = _OPLogicBase.GetGameObject("god");
        killCount10 = _OPLogicBase.GetGameObject("killCount10").GetComponent<UISprite>();
        killCount1 = _OPLogicBase.GetGameObject("killCount1").GetComponent<UISprite>();
        linkKillCount10 = _OPLogicBase.GetGameObject("linkKillCount10").GetComponent<UISprite>();
        linkKillCount1 = _OPLogicBase.GetGameObject("linkKillCount1").GetComponent<UISprite>();
    }

    private void AddEvent()
    {
        (UIEventListener.Get(BG, true)).onClick = OnNextPanelClick;
        (UIEventListener.Get(ShareBtn, true)).onClick = OnShareBtnClick;
    }

    private void RemoveEvent()
    {
        (UIEventListener.Get(BG, true)).onClick = null;
        (UIEventListener.Get(ShareBtn, true)).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        AddEvent();
        // arg is expected to be a BattleReport; any other value leaves report null, and the
        // IsKiller call below then throws.
        this.report = arg as BattleReport;

        // New stacks on every show, so nothing from an earlier report is carried over.
        achievements = new Stack<GameObject>();
        UVs = new Stack<Vector4>();
        if (report.IsKiller())
        {
            achievements.Push(kill);
            UVs.Push(AchievementPanelFxCtrl.killUV);

            int count = report.KillCount;
            // The count is split into two digit sprites: 37 gives ten 3 and one 7. The tens index
            // is capped at 9, so 123 gives ten 12, drawn as 9, and one 3, which displays as 93.
            int ten = count / 10;
            string tenSpriteName = CommonValue.numSpNameAchievement[(ten <= 9) ? ten : 9];
            int one = count % 10;
            string oneSpriteName = CommonValue.numSpNameAchievement[one];

            // A zero tens digit is hidden, so a count of 5 shows as a single 5 rather than 05.
            if (ten == 0)
            {
                killCount10.gameObject.SetActive(false);
            }
            else
            {
                killCount10.gameObject.SetActive(true);
            }
            killCount10.spriteName = tenSpriteName;
            killCount1.spriteName = oneSpriteName;
        }
        if (report.IsContinuousKiller())
        {
            achievements.Push(linkKill);
            UVs.Push(AchievementPanelFxCtrl.linkKillUV);

            // Uses the same digit split and tens cap as the kill count above.
            int count = report.ContinuousKill;
            int ten = count / 10;
            string tenSpriteName = CommonValue.numSpNameAchievement[(ten <= 9) ? ten : 9];
            int one = count % 10;
            string oneSpriteName = CommonValue.numSpNameAchievement[one];

            if (ten == 0)
            {
                linkKillCount10.gameObject.SetActive(false);
            }
            else
            {
                linkKillCount10.gameObject.SetActive(true);
            }
            linkKillCount10.spriteName = tenSpriteName;
            linkKillCount1.spriteName = oneSpriteName;
        }
        if (report.IsMvp())
        {
            achievements.Push(mvp);
            UVs.Push(AchievementPanelFxCtrl.mvpUV);
        }
        if (report.IsSuperGod())
        {
            achievements.Push(god);
            UVs.Push(AchievementPanelFxCtrl.godUV);
        }

        // Shows the top achievement at once; if the report earned none, this closes the panel and
        // opens the level tips panel straight away.
        this.RefreshPanel();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnNextPanelClick(GameObject go)
    {
        if (IsShowOver)
        {
            this.RefreshPanel();
        }
    }

    private void RefreshPanel()
    {
        if (achievements.Count > 0)// 是否所有成就都已经轮播
        {
            // Blocks further taps and hides the continue label until ShowOverCallBack runs.
            IsShowOver = false;
            ContinueLbl.SetActive(IsShowOver);
            showOverTimeID = TimerHeap.AddTimer(2000, 0, ShowOverCallBack);

            // Switching the effect object off and then on again restarts it for each achievement
            // instead of leaving it in the state the previous one left.
            fx_ChengJiu.SetActive(false);
            fx_ChengJiu.SetActive(true);
            SoundManager.instance.PlayEffectSound(SoundType.Achievement);
            if (lastAchievement != null)
            {
                lastAchievement.SetActive(false);
            }

            // This UV Pop must stay paired with the achievement Pop below it.
            AchievementPanelFxCtrl.SetUV(ChengJiu, UVs.Pop());

            lastAchievement = achievements.Pop();
            lastAchievement.SetActive(true);
        }
        else
        {
            // Reached on the tap after the last achievement; the report is passed on unchanged.
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.AchievementPanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelTipsPanel,this.report);
        }
    }

    void ShowOverCallBack()
    {
        TimerHeap.DelTimer(showOverTimeID);
        showOverTimeID = 0;
        IsShowOver = true;
        ContinueLbl.SetActive(IsShowOver);
    }

    private void OnShareBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("achieve_03");

        // The share button is hidden first, and the capture is deferred to a timer callback so
        // that it runs after this hide; the button is shown again once sharing has been tried.
        this.SetButtons(false);
        showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(showDelayTimeID);
        showDelayTimeID = 0;
        // Sharing is attempted only when the screenshot call reports success.
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName))
        {
            ImplUtil.ShareContent(fileName);
        }
        this.SetButtons(true);
    }

    private void SetButtons(bool visible)
    {
        ShareBtn.SetActive(visible);
    }
}

/*
 * A player record panel with rank icon, rank name, star display, avatar, gender and battle
 * statistics. Init looks up every widget by name. Seven star toggles are kept in a list in order.
 * ShowUI wires the button and EventManager listeners, fills the fields known locally, shows "-"
 * for each statistic and draws the rank and avatar at once. The statistics arrive later through
 * the "GetCombatGains" event as an S2C27002 result. Star and avatar changes made while the panel
 * is open redraw through their own events. CloseUI unhooks everything and then calls
 * ClientControl.Instance.close().
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatGainsPanel : UIBase
{
    private GameObject closeBtn;
    private UIButton IconBtn;
    private UISprite iconSp;
    private UIGrid starGrid;
    private UILabel starLbl;
    private UITable duanweiTable;
    private UISprite starSp;
    /// <summary>
    /// Filled in Star1..Star7 order, so index i is the (i+1)-th star. StarNumChangeEventHandler
    /// depends on this order.
    /// </summary>
    private List<UIToggle> stars;
    private UISprite genderIcon;
    private UILabel playerNameLabel;
    private UILabel godCount;
    private UILabel mvpCount;
    private UILabel pointCount;
    private UILabel killCount;
    private UILabel continuousCount;
    private UILabel totalBattleCount;
    private UILabel totalKillCount;
    private UILabel levelLbl;
    private GameObject questionBtn;

    public CombatGainsPanel()
    {

    }

    public override void Init()
    {

        base.Init();

        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        questionBtn = _OPLogicBase.GetGameObject("questionBtn");
        IconBtn = _OPLogicBase.GetGameObject("IconBtn").GetComponent<UIButton>();
        iconSp = _OPLogicBase.GetGameObject("icon").GetComponent<UISprite>();
        starGrid = _OPLogicBase.GetGameObject("starGrid").GetComponent<UIGrid>();
        starLbl = _OPLogicBase.GetGameObject("starLbl").GetComponent<UILabel>();
        duanweiTable = _OPLogicBase.GetGameObject("duanwei").GetComponent<UITable>();
        starSp = _OPLogicBase.GetGameObject("star").GetComponent<UISprite>();
        stars = new List<UIToggle>();
        stars.Add(_OPLogicBase.GetGameObject("Star1").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star2").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star3").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star4").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star5").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star6").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star7").GetComponent<UIToggle>());
        genderIcon = _OPLogicBase.GetGameObject("genderIcon").GetComponent<UISprite>();
        playerNameLabel = _OPLogicBase.GetGameObject("playerNameLabel").GetComponent<UILabel>();
        godCount = _OPLogicBase.GetGameObject("godCount").GetComponent<UILabel>();
        mvpCount = _OPLogicBase.GetGameObject("mvpCount").GetComponent<UILabel>();
        pointCount = _OPLogicBase.GetGameObject("pointCount").GetComponent<UILabel>();
        killCount = _OPLogicBase.GetGameObject("killCount").GetComponent<UILabel>();
        continuousCount = _OPLogicBase.GetGameObject("continuousCount").GetComponent<UILabel>();
        totalBattleCount = _OPLogicBase.GetGameObject("totalBattleCount").GetComponent<UILabel>();
        totalKillCount = _OPLogicBase.GetGameObject("totalKillCount").GetComponent<UILabel>();
        levelLbl = _OPLogicBase.GetGameObject("levelLbl").GetComponent<UILabel>();
    }

    /// <summary>
    /// Every listener added here has a matching removal in RemoveEvent, using the same event names
    /// and handler methods, so the pairs must be edited together.
    /// </summary>
    private void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(questionBtn).onClick = OnQuestionBtnClick;
        EventManager.Instance.AddEventListener("StarNumChange", StarNumChangeEventHandler);
        EventManager.Instance.AddEventListener("GetCombatGains", OnGetCombatGainsEventHandler);
        EventManager.Instance.AddEventListener("TouXiangChange", TouXiangChangeEventHandler);
        UIEventListener.Get(IconBtn.gameObject).onClick = OnIconBtnClick;
    }

    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(questionBtn).onClick = null;
        EventManager.Instance.RemoveEventListener("StarNumChange", StarNumChangeEventHandler);
        EventManager.Instance.RemoveEventListener("GetCombatGains", OnGetCombatGainsEventHandler);
        EventManager.Instance.RemoveEventListener("TouXiangChange", TouXiangChangeEventHandler);
        UIEventListener.Get(IconBtn.gameObject).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {

        base.ShowUI(uiName);
        AddEvent();
        genderIcon.spriteName = LocalDataMgr.Sex == CommonValue.Female ? "p-nv" : "p-nan";
        playerNameLabel.text = LocalDataMgr.UserName;
        // These placeholders stay until OnGetCombatGainsEventHandler receives a matching server
        // result.
        godCount.text = "-";
        mvpCount.text = "-";
        pointCount.text = "-";
        killCount.text = "-";
        continuousCount.text = "-";
        totalBattleCount.text = "-";
        totalKillCount.text = "-";
        // Calls the star handler directly with a null EventArgs to draw the current rank. The
        // handler never reads its arguments, so this is the same as a real event.
        StarNumChangeEventHandler(this, null);
        RefreshTouXiang();
    }

    public override void CloseUI()
    {

        base.CloseUI();

        RemoveEvent();

        ClientControl.Instance.close();
    }

    void OnCloseBtnClick(GameObject go)
    {
        UIManager.Instance.CloseUI(GamePanelResName.CombatGainsPanel);
    }

    void OnQuestionBtnClick(GameObject go)
    {
        UIManager.Instance.ShowUI(GamePanelResName.LevelDescriptionPanel);
    }

    /// <summary>
    /// Redraws the rank from LocalDataMgr.Star using the level ID, star count and level config that
    /// MathUtil.GetLevel returns. Level IDs of 12 and above show the star count as a number next to
    /// a single star sprite, along with the level name. Lower levels hide those and use the toggle
    /// row instead.
    /// </summary>
    void StarNumChangeEventHandler(object sender, System.EventArgs e)
    {
        LevelConfig curLevelData;
        uint levelID, starNum;
        MathUtil.GetLevel((uint)LocalDataMgr.Star, out levelID, out starNum, out curLevelData);
        iconSp.spriteName = curLevelData.Icon;
        levelLbl.text = curLevelData.Name;
        // Resizes the label to its new text so the table layout below can use the correct width.
        levelLbl.AssumeNaturalSize();
        if (levelID >= 12)
        {

            starGrid.gameObject.SetActive(false);
            starLbl.gameObject.SetActive(true);
            starSp.gameObject.SetActive(true);
            levelLbl.gameObject.SetActive(true);
            starLbl.text = starNum.ToString();
            starLbl.AssumeNaturalSize();
        }
        else
        {

            starGrid.gameObject.SetActive(true);
            starLbl.gameObject.SetActive(false);
            starSp.gameObject.SetActive(false);
            levelLbl.gameObject.SetActive(false);
            // Toggle i is checked when starNum > i and visible when curLevelData.Stars > i. For
            // example, with starNum 2 and Stars 4, toggles 0 and 1 are checked, toggles 0 to 3 are
            // visible and toggles 4 to 6 are hidden.
            for (int i = 0; i < stars.Count; i++)
            {
                if (starNum > i)
                {
                    stars[i].value = true;
                }
                else
                {
                    stars[i].value = false;
                }
                if (curLevelData.Stars > i)
                {
                    stars[i].gameObject.SetActive(true);
                }
                else
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
            // The grid is repositioned after the visibility changes so the visible stars close up.
            // The table is then laid out again because its children may have changed size or
            // visibility.
            starGrid.Reposition();
        }
        duanweiTable.Reposition();
    }
    void OnGetCombatGainsEventHandler(object sender, System.EventArgs e)
    {

        // Ignores any event whose arguments are not S2CEventArgs carrying an S2C27002, so other
        // results sent on this event leave the placeholders alone.
        if (e is S2CEventArgs && (e as S2CEventArgs).Result is S2C27002)
        {
            S2C27002 resultData = (e as S2CEventArgs).Result as S2C27002;
            godCount.text = resultData.super_god_sum.ToString();
            mvpCount.text = resultData.champion_sum.ToString();
            pointCount.text = resultData.score_sum.ToString();
            killCount.text = resultData.round_max_kill.ToString();
            continuousCount.text = resultData.round_max_multi_kill.ToString();
            totalBattleCount.text = "对战局数：" + resultData.play_times.ToString();
            totalKillCount.text = "总击杀数：" + resultData.kill_sum.ToString();
        }
    }

    void RefreshTouXiang()
    {
        // Only avatar values 1 to 6 map to a sprite. Any other value leaves the button's current
        // sprite unchanged.
        switch (LocalDataMgr.Touxiang)
        {
            case 1: IconBtn.normalSprite = "y-touxiang1"; break;
            case 2: IconBtn.normalSprite = "y-touxiang2"; break;
            case 3: IconBtn.normalSprite = "y-touxiang3"; break;
            case 4: IconBtn.normalSprite = "y-touxiang4"; break;
            case 5: IconBtn.normalSprite = "y-touxiang5"; break;
            case 6: IconBtn.normalSprite = "y-touxiang6"; break;
            default: break;
        }
    }

    private void TouXiangChangeEventHandler(object sender, System.EventArgs e)
    {
        RefreshTouXiang();
    }

    void OnIconBtnClick(GameObject go)
    {
        UIManager.Instance.ShowUI(GamePanelResName.PhotoPanel);
    }
}

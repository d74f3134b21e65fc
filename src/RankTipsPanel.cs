/*
 * Shows a win or lost marker and the hero's current rank, based on old and new star counts passed
 * in as an int array. Tapping the block closes this panel. If the stars changed, it plays a
 * level-up or level-down sound and opens the level tips panel with the same pair. If they did not
 * change, it shows the end panel, but only while a game stage is active.
 */
using UnityEngine;

public class RankTipsPanel : UIBase
{
    GameObject block;
    GameObject lost;
    GameObject win;
    UILabel rank;

    int oldStar;
    int newStar;
    public override void Init()
    {
        //表现层绑定脚本对象
        base.Init();
        block = _OPLogicBase.GetGameObject("Block");
        lost = _OPLogicBase.GetGameObject("lost");
        win = _OPLogicBase.GetGameObject("win");
        rank = _OPLogicBase.GetGameObject("rank").GetComponent<UILabel>();
    }
    void AddEvent()
    {
        UIEventListener.Get(block).onClick = OnNextPanelClick;
    }
    void RemoveEvent()
    {
        UIEventListener.Get(block).onClick = null;
    }
    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        // arg must be an int[] in the form [oldStar, newStar]. The base class receives null
        // instead.
        oldStar = ((int[])arg)[0];
        newStar = ((int[])arg)[1];
        win.SetActive(newStar > oldStar);
        // Equal star counts show the lost marker.
        lost.SetActive(newStar <= oldStar);
        rank.text = "第" + Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank + "名";
        AddEvent();
    }
    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    void OnNextPanelClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RankTipsPanel);
        // Equal star counts skip the level tips panel. For example, [3, 3] goes straight to the
        // end check.
        if (newStar != oldStar)
        {
            if(newStar > oldStar)
            {
                SoundManager.instance.PlayEffectSound(SoundType.LevelUp);
            }else
            {
                SoundManager.instance.PlayEffectSound(SoundType.LevelDown);
            }
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelTipsPanel, new int[] { oldStar, newStar });
        }
        else
        {
            if (Singleton<GameStageMachine>.Instance.IsInGameStage())
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanel);
        }
    }
}

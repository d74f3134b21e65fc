/*
 * Shows the player's current rank, computed from the locally stored star total. Init finds the
 * label, icon and seven star toggles once. Each ShowUI recomputes the rank through
 * MathUtil.GetLevel, fills in the text, icon and stars, then hooks the close button, which CloseUI
 * unhooks. The three star lists share the same toggle objects, so one set of seven items serves
 * three-, five- and seven-star ranks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelDescriptionPanel : UIBase
{
    private GameObject closeBtn;
    //描述
    private UILabel desLbl;
    //评级icon
    private UISprite levelIcon;
    //三星级评级
    private List<UIToggle> Star3s;
    //五星级评级
    private List<UIToggle> Star5s;
    //七星级评级
    private List<UIToggle> Star7s;
    //大师显示的星级差
    private UILabel starTips;
    //评级名字
    private UILabel levelLbl;

    //初始化
    override public void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        desLbl = _OPLogicBase.GetGameObject("DesLbl").GetComponent<UILabel>();
        levelIcon = _OPLogicBase.GetGameObject("levelIcon").GetComponent<UISprite>();
        // Each list takes a centered run of the same seven items: three uses Item3 to Item5, five
        // uses Item2 to Item6, seven uses all seven. Because the objects are shared, hiding the
        // seven-star list hides every star.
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
        starTips = _OPLogicBase.GetGameObject("starTips").GetComponent<UILabel>();
        levelLbl = _OPLogicBase.GetGameObject("levelLbl").GetComponent<UILabel>();
    }

    //初始化事件方法
    private void AddEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
    }

    //清除事件方法
    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn, true).onClick = null;
    }

    public override void ShowUI(string uiName, System.Object arg = null)
    {
        // The argument is not used, because the panel reads its data from LocalDataMgr.Star.
        // InitLevel runs before the click handler is attached.
        base.ShowUI(uiName, null);
        InitLevel();
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LevelDescriptionPanel);
    }


    private void InitLevel()
    {
        LevelConfig levelConfig = null;
        uint rank = 0;
        uint sLevel = 0;
        // GetLevel splits the star total into a rank, a star count within that rank and the
        // matching config row, and all three are used below.
        MathUtil.GetLevel((uint)LocalDataMgr.Star, out rank, out sLevel,out levelConfig);
        desLbl.text = string.Format("段位升星：{0}\r\n段位降星：{1}",levelConfig.Desc1,levelConfig.Desc2);
        // All seven items are switched off first, so stars from a rank with more slots do not stay
        // visible when a smaller set is shown.
        for (int i = 0; i < 7; i++)
        {
            Star7s[i].gameObject.SetActive(false);
        }
        //大师显示
        if (rank >= 12)
        {
            starTips.gameObject.SetActive(true);
            starTips.text = sLevel + "星";
        }
        else
        {
            starTips.gameObject.SetActive(false);
            List<UIToggle> toggles = null;
            // The set is picked by the rank's star capacity. With Stars 5 and sLevel 2, Item2 to
            // Item6 are shown, Item2 and Item3 are checked and the other three are unchecked. A
            // Stars value above 7 leaves toggles null, so no star is shown.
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
        levelLbl.text = levelConfig.Name;
        levelIcon.spriteName = levelConfig.Icon;
    }
}

/*
 * Shows a privacy policy panel and swaps a fixed placeholder name in its title and body labels for
 * the running application's product name each time it opens. Its close button asks the UI manager
 * to close the panel.
 */
using DG.Tweening;
using UnityEngine;


/// <summary>
/// 隐私政策
/// </summary>

public class PolicyPanel : UIBase
{

    private UILabel titleLbl;

    private UILabel desLbl;

    private GameObject closeBtn;

    /// <summary>
    /// Text searched for in both labels; every occurrence becomes Application.productName.
    /// </summary>
    private string placeholderString = "炸弹人大作战";



    public PolicyPanel()
    {

    }

    //界面初始化
    public override void Init()
    {
        base.Init();
        titleLbl = _OPLogicBase.GetGameObject("titleLbl").GetComponent<UILabel>();
        desLbl = _OPLogicBase.GetGameObject("desLbl").GetComponent<UILabel>();
        closeBtn = _OPLogicBase.GetGameObject("closeBtn");
    }


    //添加界面事件
    private void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
    }

    //摧毁界面事件
    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
    }



    //界面显示
    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        // Replace works on the label's current text, so once the placeholder has been replaced,
        // later openings find nothing to change.
        titleLbl.text = titleLbl.text.Replace(placeholderString, Application.productName);
        desLbl.text = desLbl.text.Replace(placeholderString, Application.productName);
        // The click handler is bound on show and cleared in CloseUI, so it exists only while the
        // panel is open.
        AddEvent();
    }

    //摧毁界面
    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.PolicyPanel);
    }
}

/*
 * Tips panel with two buttons: close dismisses it, and next step opens ChangeBindPanel before
 * closing this panel. Button handlers are attached in ShowUI and detached in CloseUI, and any show
 * argument is dropped.
 */
using UnityEngine;

public class OperationTipsPanel : UIBase
{

    GameObject closeBtn;
    GameObject nextStepBtn;

    public OperationTipsPanel()
    {
    }

    public override void Init()
    {
        base.Init();

        // The buttons are found by name through _OPLogicBase, not by a child path.
        this.closeBtn       = _OPLogicBase.GetGameObject("CloseBtn");
        this.nextStepBtn    = _OPLogicBase.GetGameObject("NextStepBtn");
    }

    void AddEvent()
    {
        UIEventListener.Get(this.closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.nextStepBtn, true).onClick = OnNextStepBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(this.closeBtn, true).onClick = null;
        UIEventListener.Get(this.nextStepBtn, true).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperationTipsPanel);
    }

    void OnNextStepBtnClick(GameObject go)
    {
        // ChangeBindPanel is opened with null data.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ChangeBindPanel, null);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperationTipsPanel);
    }
}

/*
 * Shows the locally stored phone number in a panel and keeps it current while the panel is open.
 * ShowUI fills the label from LocalDataMgr.Phone and then binds both buttons and the "PhoneChange"
 * listener. CloseUI clears the same three bindings, so each show is expected to be paired with one
 * close. The modify button closes this panel before it opens the operation tips panel.
 */
using System;
using UnityEngine;

public class SecurityPanel : UIBase
{
    private GameObject closeBtn;
    private GameObject modifyBtn;
    private UILabel phoneNum;

    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        modifyBtn = _OPLogicBase.GetGameObject("modifyBtn");
        phoneNum = _OPLogicBase.GetGameObject("phoneNum").GetComponent<UILabel>();
    }

    private void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(modifyBtn).onClick = OnModifyBtnClick;
        // RemoveEvent in CloseUI undoes this registration, and every ShowUI adds it again.
        Singleton<EventManager>.Instance.AddEventListener("PhoneChange", PhoneChangeEventHandler);
    }

    private void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(modifyBtn).onClick = null;
        Singleton<EventManager>.Instance.RemoveEventListener("PhoneChange", PhoneChangeEventHandler);
    }

    /// <summary>
    /// 展示界面
    /// </summary>
    public override void ShowUI(string uiName, object arg = null)
    {
        // The arg value is not passed on, because the label is filled from local data instead.
        base.ShowUI(uiName, null);
        phoneNum.text = LocalDataMgr.Phone;
        AddEvent();
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }

    void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.SecurityPanel);
    }

    void OnModifyBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.SecurityPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperationTipsPanel, null);
    }

    void PhoneChangeEventHandler(object sender, EventArgs e)
    {
        // Only a string-result event carries the new number; any other EventArgs leaves the label
        // unchanged.
        if (e is StringResultEventArgs)
        {
            this.phoneNum.text = (e as StringResultEventArgs).Result;
        }
    }
}

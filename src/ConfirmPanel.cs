/*
 * A one-button message box. ShowUI accepts either a plain string, which only sets the text, or a
 * ConfirmMsg, which also sets the action and may relabel the button. Clicking the button first
 * runs the action for the current ConfirmToDo value and then always closes this panel. CloseUI
 * resets the action to None, so a later plain-string show only closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfirmPanel : UIBase {

    private GameObject confirmBtn;
    private UILabel Des;
    private UILabel buttonLb;

    /// <summary>
    /// Chooses what the confirm click does. It is set only from a ConfirmMsg and cleared in
    /// CloseUI.
    /// </summary>
    private ConfirmToDo toDo;

    public ConfirmPanel()
    {

    }

    public override void Init()
    {

        base.Init();

        confirmBtn = _OPLogicBase.GetGameObject("confirmBtn");
        buttonLb = _OPLogicBase.GetGameObject("Label").GetComponent<UILabel>();
        Des = _OPLogicBase.GetGameObject("Des").GetComponent<UILabel>();
    }

    private void AddEvent()
    {
        UIEventListener.Get(confirmBtn).onClick = OnConfirmBtnClick;
    }

    private void RemoveEvent()
    {
        UIEventListener.Get(confirmBtn).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {

        base.ShowUI(uiName);

        if (arg is string)
        {

            Des.text = arg.ToString();
        }

        else if (arg is ConfirmMsg)
        {

            ConfirmMsg msg = arg as ConfirmMsg;
            Des.text = msg.text;
            toDo = msg.ToDo;
            // The button label is overwritten only when a non-empty label is given. Otherwise it
            // keeps whatever text it already had.
            if (!string.IsNullOrEmpty(msg.buttonLabel)) {
                buttonLb.text = msg.buttonLabel;
            }
        }

        AddEvent();
    }

    public override void CloseUI()
    {

        base.CloseUI();

        RemoveEvent();
        toDo = ConfirmToDo.None;
    }

    void OnConfirmBtnClick(GameObject go)
    {
        if (toDo == ConfirmToDo.ConnectFail || toDo == ConfirmToDo.ConnectError)
        {
            // The names of the open panels are copied to a list first, so the panels are closed
            // after the dictionary enumeration has finished rather than during it.
            var arrList = new List<string>();
            foreach (var item in UIManager.Instance.ShowPanelNameDict)
            {
                if (item.Value)
                {
                    arrList.Add(item.Key);
                }
            }

            for (var i = 0; i < arrList.Count; i++)
            {
                UIManager.Instance.CloseUI(arrList[i]);
            }
            GameStageMachine.Instance.ChangeStage(GameStageMachine.StageType.Login);
        }
        if (toDo == ConfirmToDo.UpdateGameResource)
        {
            GameResHelper.Instance.DoUpdateGameResource();
        }

        if (toDo == ConfirmToDo.ClientVersionOut || toDo == ConfirmToDo.LoginException)
        {

            Application.Quit();
        }

        // Runs for every action value, including after the quit request above.
        UIManager.Instance.CloseUI(GamePanelResName.ConfirmPanel);
    }
}

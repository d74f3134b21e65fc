/*
 * Wraps an existing dialog whose "mask" child closes it and whose "bg/Button" child confirms
 * leaving the team room. Confirming closes the team invite panel and sends an exit-group-room
 * request. Show and Close only toggle the root's active state.
 */
using UnityEngine;


public class TeamDismissPanel
{
    GameObject bgBtn;
    GameObject dissBtn;
    GameObject root;
    GameCtrlBase voiceProto = new GameCtrlBase();

    public TeamDismissPanel(GameObject go)
    {
        root = go;
        bgBtn = root.transform.Find("mask").gameObject;
        dissBtn = root.transform.Find("bg/Button").gameObject;

        // Handlers are bound once, in the constructor, and nothing here unbinds them.
        UIEventListener.Get(bgBtn).onClick = OnClose;
        UIEventListener.Get(dissBtn).onClick = OnDismissConfirm;
    }

    public void Show()
    {
        root.SetActive(true);
    }

    public void Close()
    {
        root.SetActive(false);
    }

    void OnDismissConfirm(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamInvitePanel);
        voiceProto.SendProtocol( new msg.ExitGroupRoomReqs());
    }

    void OnClose(GameObject go)
    {
        root.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// Wraps an exit dialog. Clicking the mask only hides it.
/// </summary>
public class TeamExitPanel
{
   GameObject root;
   GameObject bgBtn;
   GameObject exitConfirmBtn;
   GameCtrlBase voiceProto = new GameCtrlBase();

   public TeamExitPanel(GameObject go)
   {
       root = go;
       bgBtn = root.transform.Find("mask").gameObject;
       exitConfirmBtn = root.transform.Find("bg/Button").gameObject;

       UIEventListener.Get(bgBtn).onClick = OnClose;
       UIEventListener.Get(exitConfirmBtn).onClick = OnExitConfirm;
   }

   public void Show()
   {
       root.SetActive(true);
   }

   public void Close()
   {
       root.SetActive(false);
   }

   /// <summary>
   /// Closes the invite panel and sends the same leave-group-room request as the dismiss dialog.
   /// </summary>
   void OnExitConfirm(GameObject go)
   {
       Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamInvitePanel); 
       voiceProto.SendProtocol( new msg.ExitGroupRoomReqs());
   }

   void OnClose(GameObject go)
   {
       root.SetActive(false);
   }
}

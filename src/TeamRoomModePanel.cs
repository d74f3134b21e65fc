/*
 * Lets the player choose a single or team group room. Init builds the two buttons in their
 * unpressed look. OnShow sets the user status to in-group-game, wires the click handlers, clears
 * the pressed look and resets SingleTeamMode to false. Both choices send the same create-room
 * request and differ only in the SingleTeamMode value stored before closing. OnHide sets the
 * status back to online.
 */
using UnityEngine;

public class TeamRoomModePanel : Mediator
{

    GameObject closeBtn;
    TeamRoomBtn singleBtn;
    TeamRoomBtn teamBtn;


    private GameCtrlBase voiceProto = new GameCtrlBase(); 




    public override void Init()
    {
        base.Init();
        closeBtn = GetChild("closeBtn");
        singleBtn = new TeamRoomBtn(GetChild("createRoom"));
        teamBtn = new TeamRoomBtn(GetChild("enterGame"));
        singleBtn.OnUnPress();
        teamBtn.OnUnPress();           
    }

    void OnClose(GameObject go)
    {

        Singleton<UIManager>.Instance.CloseUI(m_strUIName);

    }

    void OnSingle(GameObject go)
    {
        singleBtn.OnPress();
        teamBtn.OnUnPress();
        voiceProto.SendProtocol(new msg.CreationGroupRoomReq());       
        Singleton<TeamModeDataMgr>.Instance.SingleTeamMode = true;
        OnCloseBtnClick(null);
    }

    void OnTeam(GameObject go)
    {
        singleBtn.OnUnPress();
        teamBtn.OnPress();
        voiceProto.SendProtocol(new msg.CreationGroupRoomReq());           
        Singleton<TeamModeDataMgr>.Instance.SingleTeamMode = false;
        OnCloseBtnClick(null);
    }

    protected override void OnShow()
    {
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Group);
        base.OnShow();
        // The handlers are assigned, not added, on each show, so repeated shows do not stack them.
        UIEventListener.Get(closeBtn, true).onClick = OnClose;
        UIEventListener.Get(teamBtn.root, true).onClick = OnTeam;
        UIEventListener.Get(singleBtn.root, true).onClick = OnSingle;
        singleBtn.OnUnPress();
        teamBtn.OnUnPress();
        
        Singleton<TeamModeDataMgr>.Instance.SingleTeamMode = false;
    }

    protected override void OnHide()
    {
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
        base.OnHide();
       
    }

    protected override void OnDispose()
    {
        base.OnDispose();
    }
}

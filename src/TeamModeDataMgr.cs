/*
 * Holds shared team-mode state as a singleton: the group room's id and token, the room's player
 * list, and flags read by the team panels. IsTeamate and GetTeamLeader scan that list and treat a
 * null list as empty. ExitRoom nulls the list, while ClearData resets only id and token.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamModeDataMgr : Singleton<TeamModeDataMgr>
{
    public bool IsLinkEnterGame = false;
    public bool IsAgainGame = false;
    public  bool isAcceptPanelShow = false;
    public  long invitePlayerId;
    List<msg.GroupPlayerInfo> roomPlayerList;

    public int GroupRoomId { get;set; }

    public string GroupRoomToken { get; set; }

    public bool SingleTeamMode = false;
	public int TeamNameId = -1;

    /// <summary>
    /// Linear scan by PlayerId; returns false when no room list is set or no entry matches.
    /// </summary>
    public bool IsTeamate(long playerId)
    {
        if (roomPlayerList != null)
        {
            foreach (msg.GroupPlayerInfo p in roomPlayerList)
            {
                if (p.PlayerId == playerId)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }


    public List<msg.GroupPlayerInfo> RoomPlayerList
    {
        get
        {
            return roomPlayerList;
        }
        set
        {
            roomPlayerList = value;
        }
    }

    public void ClearData()
    {
        GroupRoomId = 0;
        GroupRoomToken = null;
    }

    public void ClearAndCLoseInviteUI()
    {
        ClearData();
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamInvitePanel);
    }


    /// <summary>
    /// Returns the first player flagged IsHouseholder, or null when the list is unset or no one is
    /// flagged.
    /// </summary>
    public msg.GroupPlayerInfo GetTeamLeader()
    {
        if (roomPlayerList != null)
        {
            foreach (msg.GroupPlayerInfo playerinfo in roomPlayerList)
            {
                if (playerinfo.IsHouseholder == true)
                {
                    return playerinfo;
                }
            }
        }
        return null;

    }

    public void ExitRoom()
    {
        roomPlayerList = null;
    }
    



}

/*
 * Tracks, per local player id, which server to rejoin for each room type, and keeps saved game
 * values in PlayerPrefs: end times, last move times and a comma-separated set of played rounds.
 * Server room types are mapped to LocalRoomType before any add, remove or lookup, so those methods
 * all compare local types. Each lookup and each PlayerPrefs key reads LocalDataMgr.PlayerId at
 * call time, so data stored under one id is not seen once the id changes. The dictionary lives
 * only in memory; only the PlayerPrefs values outlive the process.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class AgainGameMgr
{
    private static AgainGameMgr _instance;
    /// <summary>
    /// The instance is created on the first access.
    /// </summary>
    public static AgainGameMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AgainGameMgr();
            }

            return _instance;
        }
    }

    //每一个玩家都有了一个房间信息用来重连
    Dictionary<long, List<AgainGameInfo>> dic = new Dictionary<long, List<AgainGameInfo>>();

    /// <summary>
    /// Works as an upsert. If an entry with the same mapped type exists, only its roomInfo is
    /// replaced and the method returns without sorting. Otherwise a new entry is appended. Server
    /// types with no mapping all become NONE, so they share one slot.
    /// </summary>
    public void AddAgainGame(msg.RoomType type, msg.ServerInfo roomInfo)
    {
        Debug.Log("AddAgainGame:" + type);
        List<AgainGameInfo> list = null;
        if (dic.ContainsKey(LocalDataMgr.PlayerId))
        {
            list = dic[LocalDataMgr.PlayerId];
        }
        else
        {
            list = new List<AgainGameInfo>();
            dic.Add(LocalDataMgr.PlayerId, list);
        }
        LocalRoomType roomType = ChangeLocalRoomType(type);
        // Each room type occurs at most once in the list because of this check, which lets the
        // remove and get methods stop at the first match.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].roomType == roomType)
            {
                list[i].roomInfo = roomInfo;
                return;
            }
        }

        AgainGameInfo info = new AgainGameInfo();
        info.roomType = roomType;
        info.roomInfo = roomInfo;
        list.Add(info);

        if (list.Count >= 2)
        {
            list.Sort(SortInfoList);
        }
    }

    public void RemoveAgainGame(msg.RoomType type)
    {
        LocalRoomType lType = ChangeLocalRoomType(type);
        RemoveAgainGame(lType);
    }


    /// <summary>
    /// Does nothing when the player has no list or no entry of that type.
    /// </summary>
    public void RemoveAgainGame(LocalRoomType roomType)
    {
        List<AgainGameInfo> list = null;
        if (dic.ContainsKey(LocalDataMgr.PlayerId))
        {
            list = dic[LocalDataMgr.PlayerId];
        }
        else
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].roomType == roomType)
            {

                list.RemoveAt(i);
                break;
            }
        }
    }

    public msg.ServerInfo GetAgainGameInfo(msg.RoomType type)
    {
        LocalRoomType lType = ChangeLocalRoomType(type);
        return GetAgainGameInfo(lType);
    }

    /// <summary>
    /// Returns null when the current player has no list or no entry of the given type.
    /// </summary>
    public msg.ServerInfo GetAgainGameInfo(LocalRoomType roomType)
    {
        List<AgainGameInfo> list = null;
        if (dic.ContainsKey(LocalDataMgr.PlayerId))
        {
            list = dic[LocalDataMgr.PlayerId];
        }
        else
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].roomType == roomType)
            {
                return list[i].roomInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Example: GROUPROOM maps to TEAM. Any type not listed, including future server types, falls
    /// to the default and yields NONE.
    /// </summary>
    private LocalRoomType ChangeLocalRoomType(msg.RoomType type)
    {
        LocalRoomType roomType = LocalRoomType.NONE;
        switch (type)
        {
            case msg.RoomType.CHAOS:
                roomType = LocalRoomType.CHAOS;
                break;
            case msg.RoomType.PLAYROOM:
                roomType = LocalRoomType.PLAYROOM;
                break;
            case msg.RoomType.GROUPROOM:
                roomType = LocalRoomType.TEAM;
                break;
            default:
                break;
        }
        return roomType;
    }


    /// <summary>
    /// Looks only at a: it returns 1 whenever a is CHAOS and -1 otherwise, and never returns 0.
    /// </summary>
    private int SortInfoList(AgainGameInfo a, AgainGameInfo b)
    {
        if (a.roomType == LocalRoomType.CHAOS)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }



    /// <summary>
    /// The key is the shared prefix, then the room's SocketInfo name, then the player id. For
    /// example, CHAOS reads the SocketInfo.Room key. The method returns 0 when nothing is stored or
    /// the type is NONE.
    /// </summary>
    public int GetLocalEndTime(LocalRoomType roomType)
    {
        int etime = 0;
        if (roomType == LocalRoomType.CHAOS)
        {
            etime = PlayerPrefs.GetInt(CommonValue.SaveOnlineGameEndTimeName + SocketInfo.Room + LocalDataMgr.PlayerId, 0);
        }
        else if (roomType == LocalRoomType.PLAYROOM)
        {
            etime = PlayerPrefs.GetInt(CommonValue.SaveOnlineGameEndTimeName + SocketInfo.PlayRoom + LocalDataMgr.PlayerId, 0);
        }
        else if (roomType == LocalRoomType.TEAM)
        {
            etime = PlayerPrefs.GetInt(CommonValue.SaveOnlineGameEndTimeName + SocketInfo.Team + LocalDataMgr.PlayerId, 0);
        }
        return etime;
    }

    /// <summary>
    ///以roomType保存游戏的结束时间  保险用途
    /// </summary>
    /// <param name="roomType"></param>
    /// <param name="endTime"></param>
    public void SaveLocalEndTime(LocalRoomType roomType, int endTime)
    {
        if (roomType == LocalRoomType.CHAOS)
        {
            PlayerPrefs.SetInt(CommonValue.SaveOnlineGameEndTimeName + SocketInfo.Room + LocalDataMgr.PlayerId, endTime);
        }
        else if (roomType == LocalRoomType.PLAYROOM)
        {
            PlayerPrefs.SetInt(CommonValue.SaveOnlineGameEndTimeName + SocketInfo.PlayRoom + LocalDataMgr.PlayerId, endTime);
        }
        else if (roomType == LocalRoomType.TEAM)
        {

            PlayerPrefs.SetInt(CommonValue.SaveOnlineGameEndTimeName + SocketInfo.Team + LocalDataMgr.PlayerId, endTime);
        }
        // Flushes to disk even for NONE, where no key was written.
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 保存玩家操作消除的时间 保险
    /// </summary>
    /// <param name="roomType"></param>
    /// <param name="t"></param>
    public void SaveLocalMoveTime(LocalRoomType roomType, int t)
    {
        // Unlike the end-time keys, this key uses the enum's name. For example, TEAM with player
        // id 42 gives "LastMoveTimeTEAM42".
        string moveTimeKey = "LastMoveTime" + roomType + LocalDataMgr.PlayerId;
        PlayerPrefs.SetInt(moveTimeKey, t);
        PlayerPrefs.Save();
    }

    public int GetLocalMoveTime(LocalRoomType roomType)
    {
        string moveTimeKey = "LastMoveTime" + roomType + LocalDataMgr.PlayerId;
        int t = PlayerPrefs.GetInt(moveTimeKey, 0);
        return t;
    }

    /// <summary>
    /// Reads the stored set and returns early on a duplicate, so each round is kept only once.
    /// Otherwise it rewrites the whole string. For example, with "3,5" stored, round 7 yields
    /// "3,5,7".
    /// </summary>
    public void SaveLocalPlayRound(int round)
    {
        List<int> list = GetLocalPlayRound();

        if (list.Contains(round))
        {
            return;
        }
        list.Add(round);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {

            if (i != 0)
            {
                sb.Append(",");
            }
            sb.Append(list[i]);

        }
        PlayerPrefs.SetString("PlayRound" + LocalDataMgr.PlayerId, sb.ToString());
        PlayerPrefs.Save();
    }

    public List<int> GetLocalPlayRound()
    {
        string value = PlayerPrefs.GetString("PlayRound" + LocalDataMgr.PlayerId, string.Empty);

        List<int> list = new List<int>();

        // An empty stored value splits into a single empty piece, which is skipped, so the result
        // is an empty list. int.Parse throws on any piece that is not a number.
        string[] strList = value.Split(',');
        for (int i = 0; i < strList.Length; i++)
        {
            if (!string.IsNullOrEmpty(strList[i]))
            {
                int r = int.Parse(strList[i]);
                list.Add(r);
            }
        }
        return list;
    }

    public void ClearLocalPlayRound()
    {
        // Stores an empty string rather than deleting the key, and GetLocalPlayRound reads that as
        // an empty list.
        PlayerPrefs.SetString("PlayRound" + LocalDataMgr.PlayerId, string.Empty);
        PlayerPrefs.Save();
    }
}

/*
 * Maps protocol message types to numeric ids for each socket, built from the XML tables listed in
 * urlKey, each passed to Parse with its socket id. Two static dictionaries are filled together.
 * One is keyed by message name. The other is keyed by a merged key that puts the socket id in the
 * high bits and the message id in the low 16 bits. Senders look up a Type's full name to get its
 * merged key or socket id. Receivers use the merged key to get a name for logging or to test the
 * message type.
 */
using System;
using LitJson;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 协议ID的转换
/// </summary>
public class ProtocolConfig
{
    public int SocketId;
    /// <summary>
    /// 协议名称
    /// </summary>
	public string MsgName;
    /// <summary>
    /// 协议Id
    /// </summary>
	public ushort MsgId;
    /// <summary>
    /// 协议类型
    /// </summary>
    public int MsgType;

    //游戏服
    static Dictionary<string, ProtocolConfig> Dictionary;

    /// <summary>
    /// Keyed by MergeKey(MsgId, SocketId), so the same MsgId can appear once on each socket.
    /// </summary>
    static Dictionary<int, ProtocolConfig> MsgIdDict;
    public static int ServerId;
    /// <summary>
    /// This is a comma-joined list of four table paths, not a single path.
    /// </summary>
    public static readonly string urlKey = "online_config/game"
        + ",online_config/room"
        + ",online_config/playroom"
        + ",online_config/grouproom"
        ;
    public static void Parse(XmlNode node, int socketId)
    {
        // Both dictionaries are created only on the first call and never cleared, so each table
        // parsed adds to them. Names are keyed without the socket id, so a name repeated in any
        // two tables, or a table parsed twice, makes Add throw.
        if(Dictionary == null)
        {
            Dictionary = new Dictionary<string, ProtocolConfig>();
            MsgIdDict = new Dictionary<int, ProtocolConfig>();
        }

        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;

            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    ProtocolConfig config = new ProtocolConfig();
                    config.SocketId = socketId;                    
                    config.MsgName = item.GetAttribute("MsgName");
                    // ushort.Parse throws for negative values or values above 65535.
                    config.MsgId = ushort.Parse(item.GetAttribute("MsgId"));
                    config.MsgType = int.Parse(item.GetAttribute("MsgType"));

                    Dictionary.Add(config.MsgName, config);
                    MsgIdDict.Add(MergeKey(config.MsgId, socketId), config);
                }
            }
        }
    }
    /// <summary>
    /// Private: outside callers go through the Type overload, which uses the type's full name as
    /// the key.
    /// </summary>
    static ProtocolConfig Get(string key)
    {
        if (Dictionary != null && Dictionary.ContainsKey(key))
        {
            return Dictionary[key];
        }

        return null;
    }

    public static ProtocolConfig Get(Type key)
    {
        if (key == null || Dictionary == null)
            return null;
        // The MsgName in the XML has to equal the type's FullName exactly for the lookup to
        // succeed.
        return Get(key.FullName);
    }

    public static int GetMsgId(Type key)
    {
        ProtocolConfig config = Get(key);
        if (config == null)
            return -1;
        // Returns -1 when the type has no entry, otherwise the same merged key that MsgIdDict
        // uses.
        return ProtocolConfig.MergeKey(config.MsgId, config.SocketId);
    }

    public static int GetSocketId(Type key)
    {
        ProtocolConfig config = Get(key);
        if (config == null)
            return -1;
        return config.SocketId;
    }

    /// <summary>
    /// For example, socket 2 and message 5 give (2 &lt;&lt; 16) + 5 = 131077; because MsgId is
    /// below 65536, the socket id never overlaps the message id bits.
    /// </summary>
    public static int MergeKey(ushort MsgId, int socketId)
    {
        return (socketId << 16) + MsgId;
    }

    /// <summary>
    /// 用于判断是否需要显示Log
    /// </summary>
    /// <param name="msgKey"></param>
    /// <returns></returns>
    public static bool IsLogMsg(int msgKey)
    {
        // Each call repeats up to ten lookups. A type missing from the tables yields -1, so a
        // msgKey of -1 also matches and is reported as not logged.
        if (msgKey == ProtocolConfig.GetMsgId(typeof(msg.HeartbeatReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(msg.PingReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(room.RoomHeartbeatReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(room.PlayerMoveReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(room.UpdateTimerReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomHeartbeatReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(playroom.PlayerMoveReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(grouproom.RoomHeartbeatReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(grouproom.PlayerMoveReqs)))
            return false;
        if (msgKey == ProtocolConfig.GetMsgId(typeof(grouproom.RobotMoveReqs)))
            return false;
        return true;
    }

    /// <summary>
    /// 用于LOG显示的协议
    /// </summary>
    /// <param name="MsgId"></param>
    /// <returns></returns>
    public static string GetMsgName(ushort MsgId, int socketId)
    {
        int mergeMsgId = MergeKey(MsgId, socketId);
        // Parse must have run first, since MsgIdDict is null until then and this lookup would
        // throw.
        if(MsgIdDict.ContainsKey(mergeMsgId))
        {
            return MsgIdDict[mergeMsgId].MsgName;
        }

        // Returns the text "null" rather than a null reference, so the result can go straight into
        // log output.
        return "null";
    }

    public static bool IsReqsMsg(int MsgKey)
    {
        // True only for keys that have an entry whose MsgType is 3; as with GetMsgName, Parse must
        // have run first.
        return MsgIdDict.ContainsKey(MsgKey) && MsgIdDict[MsgKey].MsgType == 3;
    }

    public static Dictionary<string, ProtocolConfig> Get()
    {
        return Dictionary;
    }

}

/*
 * Keeps one SocketClient per integer socket id and turns each client's connect, data and
 * disconnect callbacks into a locked queue of ByteBuffers. Update drains that queue every frame
 * into GameCtrlBase.DispatchMsg. Sending runs the other way: each Send* helper picks the room,
 * playroom or grouproom message type by LocalDataMgr.isOnlineMode, and SendMessage serializes it
 * with protobuf-net into a ByteBuffer and hands it to the connected client. TimeMap records when
 * each request key was sent, and Update turns a later arrival of that key into a per-socket
 * latency in PingMap. SendConnect has to run before sending, because SendMessage only sends on a
 * connected socket.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NetworkMgr : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later manager removes its own component, so this keeps pointing
    /// at the first one.
    /// </summary>
    public static NetworkMgr Instance;
    /// <summary>
    /// Socket whose latency Ping reports. It stays 0 until SendConnect is called with a positive id
    /// or the first queued socket event adopts its socket, and it goes back to 0 when that socket
    /// is removed.
    /// </summary>
    private int pingSocketId = 0;

    /// <summary>
    /// Every SendConnect uses this one endpoint, whatever the socket id.
    /// </summary>
    public string SocketAddress = "203.0.113.10";
    public int SocketPort = 9000;

    /// <summary>
    /// Send time (Time.realtimeSinceStartup) of the latest request per message key. A new send of
    /// the same key overwrites the old time, and one entry serves all sockets.
    /// </summary>
    Dictionary<int, float> TimeMap = new Dictionary<int, float>();
    /// <summary>
    /// Latest measured latency per socket id. CreateSocket seeds it with 0, and RemoveSocket leaves
    /// the entry in place.
    /// </summary>
    Dictionary<int, int> PingMap = new Dictionary<int, int>();

    private Dictionary<int, SocketClient> socketList = new Dictionary<int, SocketClient>();
    /// <summary>
    /// Events waiting for Update; AddEvent, Update's dequeue and RemoveSocket's filtering all take
    /// m_lockObject around it.
    /// </summary>
    private Queue<ByteBuffer> mEvents = new Queue<ByteBuffer>();
    /// <summary>
    /// Static, so every NetworkMgr instance shares the same lock.
    /// </summary>
    private static readonly System.Object m_lockObject = new System.Object();

    public int Ping
    {
        get {
            // Indexes PingMap directly, so PingMap must hold an entry for pingSocketId;
            // CreateSocket adds one for each socket it creates.
            return PingMap[pingSocketId];
        }
    }

    /// <summary>
    /// Returns the stored latency for socketId, or 0 when PingMap has no entry for it.
    /// </summary>
    public int GetPintAt(int socketId)
    {
        if (PingMap.ContainsKey(socketId)) {
            return PingMap[socketId];
        }
        return 0;
    }

    public bool IsConnectedAt(int socketId)
    {
        // An unknown id counts as not connected.
        SocketClient mSocketClient = GetSocketAt(socketId);
        if (mSocketClient == null) {
            return false;
        }
        return mSocketClient.isConnected;

    }

    /// <summary>
    /// One listener handles all three event kinds. socketList.Add throws on a duplicate id, so any
    /// old client must be removed first, which SendConnect does.
    /// </summary>
    private SocketClient CreateSocket(int socketId)
    {
        SocketClient item = new SocketClient(socketId);
        item.AddListener(SocketEvent.ON_CONNECTED, onSocketListener);
        item.AddListener(SocketEvent.ON_DATA, onSocketListener);
        item.AddListener(SocketEvent.ON_DISCONNECT, onSocketListener);
        socketList.Add(socketId, item);

        // A latency already stored for this id is kept across a reconnect.
        if (!PingMap.ContainsKey(socketId)) {
            PingMap.Add(socketId, 0);
        }

        return item;
    }

    private SocketClient RemoveSocket(int socketId)
    {
        if (pingSocketId == socketId) {
            pingSocketId = 0;
        }

        // Rebuilds the queue without this socket's events, so Update never dispatches data from a
        // removed connection; events of other sockets keep their order.
        lock (m_lockObject) {
        ByteBuffer[] mArray = this.mEvents.ToArray();
        mEvents.Clear();
        foreach (ByteBuffer item in mArray) {
            if (item.socketId != socketId) {
                mEvents.Enqueue(item);
            }
        }
        }

        // Closes the client only if it is connected, detaches this manager's listener and forgets
        // it. Returns the removed client, or null if the id was unknown.
        if (socketList.ContainsKey(socketId)) {
            SocketClient item2 = socketList[socketId];
            if (item2.isConnected) {
                item2.Close();
            }
            item2.RemoveListener(SocketEvent.ON_CONNECTED, onSocketListener);
            item2.RemoveListener(SocketEvent.ON_DATA, onSocketListener);
            item2.RemoveListener(SocketEvent.ON_DISCONNECT, onSocketListener);
            socketList.Remove(socketId);
            return item2;
        }
        return null;
    }

    void OnDestroy()
    {
        // Drops events not yet dispatched, then closes and detaches every client before clearing
        // the table.
        mEvents.Clear();
        foreach (SocketClient item in socketList.Values) {
            if (item.isConnected) {
                item.Close();

            }
            item.RemoveListener(SocketEvent.ON_CONNECTED, onSocketListener);
            item.RemoveListener(SocketEvent.ON_DATA, onSocketListener);
            item.RemoveListener(SocketEvent.ON_DISCONNECT, onSocketListener);
        }
        socketList.Clear();
        Debug.Log("NetworkMgr was destroy");
    }
    public bool HasSocket(int socketId) {
        return socketList.ContainsKey(socketId);
    }
    public int Contains(string address, int port)
    {
        // Linear search for the first client whose Address and Port both match; returns its id, or
        // -1 when none does.
        foreach (SocketClient item in socketList.Values) {
            if (item.Address == address && item.Port == port) {
                return item.id;
            }
        }
        return -1;
    }

    protected SocketClient GetSocketAt(int socketId)
    {
        if (HasSocket(socketId)) {
            return socketList[socketId];
        }
        return null;
    }

    protected void onSocketListener(System.Object data)
    {
        // Queues the event's buffer under its msgId. If no ping socket has been chosen yet, the
        // buffer's socketId becomes the ping socket.
        if (data is SocketEvent) {
            SocketEvent se = (SocketEvent)data;
            AddEvent(se.msgId, se.buffer);
            if (pingSocketId == 0) {
                pingSocketId = se.buffer.socketId;
            }
        }
    }

    //获取服务器时间
    public DateTime GetServerTimeAt(int socketId)
    {
        if (HasSocket(socketId)) {
            return GetSocketAt(socketId).ServerDateTime;
        }
        // With no client for that id, it falls back to the local clock.
        return System.DateTime.Now;
    }

    //设置服务器时间偏移
    public void SetServerTimeOffsetAt(int socketId, TimeSpan timeSpan)
    {
        // An unknown id is ignored.
        if (HasSocket(socketId)) {
            GetSocketAt(socketId).ServerTimeOffset = timeSpan;
        }
    }

    void Awake()
    {
        // DestroyImmediate(this) removes only this component; Instance stays on the first manager.
        if (NetworkMgr.Instance != null) {
            DestroyImmediate(this);
            return;
        }
        NetworkMgr.Instance = this;
    }

    void Update()
    {
        if (mEvents.Count > 0) {
            while (mEvents.Count > 0) {

                ByteBuffer mData;
                // Each dequeue takes the lock by itself, so events that arrive while the loop runs
                // are handled in the same frame.
                lock (m_lockObject) { mData = mEvents.Dequeue(); }
                int socketId = mData.socketId;
                int MsgKey = mData.MsgKey;
                //更新延迟
                if (ProtocolConfig.IsReqsMsg(MsgKey)) {
                    if (TimeMap.ContainsKey(MsgKey)) {
                        int val = Mathf.FloorToInt((Time.realtimeSinceStartup - TimeMap[MsgKey]) * 500f);
                        if (PingMap.ContainsKey(socketId) && val < 1500) {
                            PingMap[socketId] = val;
                        }
                    }
                }

                // Every event is dispatched, whether or not a latency was taken.
                GameCtrlBase.DispatchMsg(MsgKey, mData);
            }
        }
    }

    protected void AddEvent(ushort msgId, ByteBuffer data)
    {
        // The MsgID stamp and the enqueue happen under one lock, so Update never sees a buffer
        // without its id.
        lock (m_lockObject) {
            data.MsgID = msgId;
            mEvents.Enqueue(data);
        }
    }

    public void SendConnect(int socketId = 0)
    {
        // Removing first closes any old client for this id and drops its queued events, so a
        // reconnect starts clean and CreateSocket's Add cannot meet a duplicate. A positive id
        // becomes the ping socket; 0 keeps the current choice.
        RemoveSocket(socketId);
        if (socketId > 0) {
            pingSocketId = socketId;
        }
        SocketClient mSocketClient = CreateSocket(socketId);
        mSocketClient.SendConnect(SocketAddress, SocketPort);
    }

    public void CloseSockectAt(int socketId)
    {
        SocketClient mSocket = RemoveSocket(socketId);
        if (mSocket != null) {
        }
    }

    public void SendProtocolMsg<T>(T entity)
    {
        // The message id is looked up from the entity's runtime type, so the exact protocol class
        // must be passed.
        int msgKey = ProtocolConfig.GetMsgId(entity.GetType());
        SendMessage(msgKey, entity);
    }

    void SendMessage<T>(int msgKey, T entity)
    {
        // Serializes the entity, wraps the bytes in a ByteBuffer tagged with msgKey and sends it
        // on the buffer's socketId. When that socket is not connected, nothing is sent and TimeMap
        // is not touched.
        MemoryStream stream = new MemoryStream();
        ProtoBuf.Serializer.Serialize(stream, entity);
        ByteBuffer buffer = new ByteBuffer();
        buffer.MsgKey = msgKey;
        buffer.WriteProtobufBytes(stream.ToArray());

        ushort msgId = buffer.MsgID;
        int socketId = buffer.socketId;
        if (IsConnectedAt(socketId)) {
            // A send time is recorded only for request keys and only when the message actually
            // goes out, so Update can time the reply with the same key.
            if (ProtocolConfig.IsReqsMsg(msgKey)) {
                if (TimeMap.ContainsKey(msgKey)) {
                    TimeMap[msgKey] = Time.realtimeSinceStartup;
                }
                else {
                    TimeMap.Add(msgKey, Time.realtimeSinceStartup);
                }
            }
            GetSocketAt(socketId).SendMessage(buffer);
        }
    }

    /// <summary>
    /// 更新玩家状态（新版本）
    /// </summary>
    public void SendPlayerMoveReqs(PlayerOL player)
    {
        // Sends the player's world position encoded as a point, its current cell as a grid id, and
        // its facing from GetFaceDir with the current Ping. The message type follows the active
        // online mode, and any other mode sends nothing. All three branches build the same fields,
        // so a change to one must be copied to the others.
        MapGridData mgd = SceneInterfaceOL.Instance.GridData;
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
            room.PlayerMoveReqs req = new room.PlayerMoveReqs();
            req.PlayerId = player.DataModel.PlayerID;
            // Example with m_startX 0 and m_startZ 0: x 7.5 gives (7.5 - 0 - 5) * 100 = 250 and z
            // -3.25 gives (-3.25 + 0 + 5) * 100 = 175. The int cast truncates toward zero, then
            // GridPosVo.MergeGridId merges the two values. Note that x subtracts m_startX while z
            // adds m_startZ.
            req.Point = GridPosVo.MergeGridId((int)((player.position.x - mgd.m_startX - 5f) * 100), (int)((player.position.z + mgd.m_startZ + 5f) * 100)); ;
            req.GridId = GridPosVo.MergeGridId(player.DataModel.CellX, player.DataModel.CellZ);
            req.Vector = player.GetFaceDir(Ping);
            SendMessage<room.PlayerMoveReqs>(ProtocolConfig.GetMsgId(typeof(room.PlayerMoveReqs)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            playroom.PlayerMoveReqs req = new playroom.PlayerMoveReqs();
            req.PlayerId = player.DataModel.PlayerID;
            req.Point = GridPosVo.MergeGridId((int)((player.position.x - mgd.m_startX - 5f) * 100), (int)((player.position.z + mgd.m_startZ + 5f) * 100)); ;
            req.GridId = GridPosVo.MergeGridId(player.DataModel.CellX, player.DataModel.CellZ);
            req.Vector = player.GetFaceDir(Ping);
            SendMessage<playroom.PlayerMoveReqs>(ProtocolConfig.GetMsgId(typeof(playroom.PlayerMoveReqs)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
            grouproom.PlayerMoveReqs req = new grouproom.PlayerMoveReqs();
            req.PlayerId = player.DataModel.PlayerID;
            req.Point = GridPosVo.MergeGridId((int)((player.position.x - mgd.m_startX - 5f) * 100), (int)((player.position.z + mgd.m_startZ + 5f) * 100)); ;
            req.GridId = GridPosVo.MergeGridId(player.DataModel.CellX, player.DataModel.CellZ);
            req.Vector = player.GetFaceDir(Ping);
            SendMessage<grouproom.PlayerMoveReqs>(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerMoveReqs)), req);
        }
    }
    /// <summary>
    /// 更新玩家移动状态
    /// </summary>
    public void SendPlayerMove(PlayerOL player, int targetGridId, int point)
    {
        MapGridData mgd = SceneInterfaceOL.Instance.GridData;

        // Unlike SendPlayerMoveReqs, the point and grid id arrive already encoded from the caller;
        // only the facing is computed here.
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
            room.PlayerMoveReqs req = new room.PlayerMoveReqs();
            req.PlayerId = player.DataModel.PlayerID;
            req.Point = point;
            req.GridId = targetGridId;
            req.Vector = player.GetFaceDir(Ping);

            SendMessage<room.PlayerMoveReqs>(ProtocolConfig.GetMsgId(typeof(room.PlayerMoveReqs)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            playroom.PlayerMoveReqs req = new playroom.PlayerMoveReqs();
            req.PlayerId = player.DataModel.PlayerID;
            req.Point = point;
            req.GridId = targetGridId;
            req.Vector = player.GetFaceDir(Ping);
            SendMessage<playroom.PlayerMoveReqs>(ProtocolConfig.GetMsgId(typeof(playroom.PlayerMoveReqs)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
            grouproom.PlayerMoveReqs req = new grouproom.PlayerMoveReqs();
            req.PlayerId = player.DataModel.PlayerID;
            req.Point = point;
            req.GridId = targetGridId;
            req.Vector = player.GetFaceDir(Ping);
            SendMessage<grouproom.PlayerMoveReqs>(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerMoveReqs)), req);
        }
    }
    /// <summary>
    /// 玩家放炸弹请求
    /// </summary>
    public void SendPlayerPlaceBombReq(PlayerOL player, bool sycnPos = false)
    {
        // Nothing at all is sent when the player has no bombs left.
        if (player.DataModel.BombNumLeft > 0) {
            // With sycnPos, the position update goes out before the bomb request on the same path.
            // In motion mode it sends the current grid id with point -1 instead of a
            // world-position point.
            if (sycnPos) {
                if (player.IsMotionMode) {
                    SendPlayerMove(player, player.GetPosGridId(), -1);
                }
                else {
                    SendPlayerMoveReqs(player);
                }
            }

            // The bomb request carries no fields; only its message type is sent.
            if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
                room.PlayerPlaceBombReq req = new room.PlayerPlaceBombReq();

                SendMessage<room.PlayerPlaceBombReq>(ProtocolConfig.GetMsgId(typeof(room.PlayerPlaceBombReq)), req);
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
                playroom.PlayerPlaceBombReq req = new playroom.PlayerPlaceBombReq();

                SendMessage<playroom.PlayerPlaceBombReq>(ProtocolConfig.GetMsgId(typeof(playroom.PlayerPlaceBombReq)), req);
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
                grouproom.PlayerPlaceBombReq req = new grouproom.PlayerPlaceBombReq();

                SendMessage<grouproom.PlayerPlaceBombReq>(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerPlaceBombReq)), req);
            }
        }
    }
    /// <summary>
    /// 玩家炸弹爆炸请求
    /// </summary>
    public void SendPlayerBombBurstReq(List<int> list)
    {
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
            room.PlayerBombBurstReq req = new room.PlayerBombBurstReq();
            // Copies the grid ids into the repeated GridId field in list order; an empty list
            // still sends a request with no ids.
            for (int i = 0; i < list.Count; i++) {
                req.GridId.Add(list[i]);
            }
            SendMessage<room.PlayerBombBurstReq>(ProtocolConfig.GetMsgId(typeof(room.PlayerBombBurstReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            playroom.PlayerBombBurstReq req = new playroom.PlayerBombBurstReq();
            for (int i = 0; i < list.Count; i++) {
                req.GridId.Add(list[i]);
            }
            SendMessage<playroom.PlayerBombBurstReq>(ProtocolConfig.GetMsgId(typeof(playroom.PlayerBombBurstReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
            grouproom.PlayerBombBurstReq req = new grouproom.PlayerBombBurstReq();
            for (int i = 0; i < list.Count; i++) {
                req.GridId.Add(list[i]);
            }
            SendMessage<grouproom.PlayerBombBurstReq>(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerBombBurstReq)), req);
        }
    }
    /// <summary>
    /// 更新刷新倒计时请求
    /// </summary>
    public void SendUpdateTimerReqs()
    {
        // The request has no body fields, and the mode chooses which protocol namespace's message
        // goes out.
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
            room.UpdateTimerReqs req = new room.UpdateTimerReqs();
            SendMessage<room.UpdateTimerReqs>(ProtocolConfig.GetMsgId(typeof(room.UpdateTimerReqs)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            playroom.UpdateTimerReqs req = new playroom.UpdateTimerReqs();
            SendMessage<playroom.UpdateTimerReqs>(ProtocolConfig.GetMsgId(typeof(playroom.UpdateTimerReqs)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
            grouproom.UpdateTimerReqs req = new grouproom.UpdateTimerReqs();
            SendMessage<grouproom.UpdateTimerReqs>(ProtocolConfig.GetMsgId(typeof(grouproom.UpdateTimerReqs)), req);
        }
    }
    /// <summary>
    /// 发送玩家淘汰请求
    /// </summary>
    /// <param name="playerID"></param>
    public void SendPlayerDelReq(long playerID)
    {
        // Only the player id is sent, in the message type of the active mode.
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
            room.PlayerDelReq req = new room.PlayerDelReq();
            req.PlayerId = playerID;
            SendMessage<room.PlayerDelReq>(ProtocolConfig.GetMsgId(typeof(room.PlayerDelReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            playroom.PlayerDelReq req = new playroom.PlayerDelReq();
            req.PlayerId = playerID;
            SendMessage<playroom.PlayerDelReq>(ProtocolConfig.GetMsgId(typeof(playroom.PlayerDelReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
            grouproom.PlayerDelReq req = new grouproom.PlayerDelReq();
            req.PlayerId = playerID;
            SendMessage<grouproom.PlayerDelReq>(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerDelReq)), req);
        }
    }

    /// <summary>
    /// 发送判断玩家复活请求
    /// </summary>
    public void SendPlayerReviveReq()
    {
        // Empty request in the active mode's namespace; other modes send nothing.
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
            room.PlayerReviveReq req = new room.PlayerReviveReq();
            SendMessage<room.PlayerReviveReq>(ProtocolConfig.GetMsgId(typeof(room.PlayerReviveReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            playroom.PlayerReviveReq req = new playroom.PlayerReviveReq();
            SendMessage<playroom.PlayerReviveReq>(ProtocolConfig.GetMsgId(typeof(playroom.PlayerReviveReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
            grouproom.PlayerReviveReq req = new grouproom.PlayerReviveReq();
            SendMessage<grouproom.PlayerReviveReq>(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerReviveReq)), req);
        }
    }
    /// <summary>
    /// 发送使用针请求
    /// </summary>
    public void SendPlayerUseNeedleReq()
    {
        // Empty request in the active mode's namespace; other modes send nothing.
        if (LocalDataMgr.isOnlineMode == SocketInfo.Room) {
            room.PlayerUseNeedleReq req = new room.PlayerUseNeedleReq();
            SendMessage<room.PlayerUseNeedleReq>(ProtocolConfig.GetMsgId(typeof(room.PlayerUseNeedleReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            playroom.PlayerUseNeedleReq req = new playroom.PlayerUseNeedleReq();
            SendMessage<playroom.PlayerUseNeedleReq>(ProtocolConfig.GetMsgId(typeof(playroom.PlayerUseNeedleReq)), req);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team) {
            grouproom.PlayerUseNeedleReq req = new grouproom.PlayerUseNeedleReq();
            SendMessage<grouproom.PlayerUseNeedleReq>(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerUseNeedleReq)), req);
        }
    }
}

/*
 * Keeps one TCP connection to a game server: it queues outgoing packets, turns incoming byte
 * frames into message objects, and hands those objects to registered handlers. Connect clears both
 * queues, closes any previous tasks, opens a blocking socket and gives the queues to a receive
 * task and, in thread mode, to a send task. FixedUpdate parses the frames in receiveQueue into
 * receiveList. In non-thread mode it also writes sendQueue itself. Update dispatches receiveList
 * to callMap handlers within a time budget, and it runs any close that DisconnectSocket requested.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ClientControl
{
    /// <summary>
    /// Created on first access to Instance. The getter has no locking.
    /// </summary>
    static private ClientControl instance;
    public Socket socket = null;

    private bool isConnected = false;

    /// <summary>
    /// Set by DisconnectSocket, which the task callbacks call. Update reads it and runs
    /// close(isError), and close clears it again.
    /// </summary>
    private bool isDisconnect;  //是否需要断开连接

    private bool isError;   //是否是异常

    //收到和发送的数据队列
    private List<List<byte>> receiveQueue;
    private List<List<byte>> sendQueue;

    //用于比较db数据，将不同的数据广播到其他玩家
    private List<ScBase> receiveList;

    private SocketReceiveTask receiveTask = null;

    private SocketSendTask sendTask = null;

    private Dictionary<int, string> msgMap;

    private Dictionary<int, OnMsgPacket> callMap;

    /// <summary>
    /// Index in receiveList of the next message to dispatch. It lets DispatchMessage resume where
    /// it stopped after using up its time budget.
    /// </summary>
    private int receiveIndex;


    private string IP;   //服务器连接地址
    private int port;    //服务器连接端口
    /// <summary>
    /// Checked after each handler in DispatchMessage.
    /// </summary>
    private readonly int MAX_MS = 20;//最大处理消息毫秒数

    //线程模式和非线程模式的区别就是，是否是主动把数据从system.socket中读取出来，线程模式是一直有一个线程
    //在问socket有没有数据， 而不是线程模式则套接字关闭前永远会一直阻塞。
    private bool threadMode = true;

    private Stopwatch timer = new Stopwatch();

    public ClientControl()
    {
        this.callMap = new Dictionary<int, OnMsgPacket>() ;
        this.receiveList = new List<ScBase>();
    }

    static public ClientControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ClientControl();
            }
            return instance;
        }
    }

    public bool IsConnected
    {
        get
        {
            return isConnected;
        }
    }

    /// <summary>
    /// The first handler for a protocol wins. Registering again returns false and keeps the old
    /// handler. A null handler is never stored and also returns false.
    /// </summary>
    public bool AddMsgCall(int protocol, OnMsgPacket handler)
    {
        if (callMap.ContainsKey(protocol))
        {
            return false;
        }

        if (handler == null)
        {
            callMap.Remove(protocol);
            return false;
        }
        callMap.Add(protocol, handler);
        return true;
    }

    /// <summary>
    /// 错误 或 用户强行断开连接
    /// </summary>
    /// <param name="msg">具体原因</param>
    private void DisconnectSocket(string msg, bool isError)
    {
        Debug.Log("DisconnectSocket() " + msg);
        // Only sets flags here. The socket is closed later in Update on the main loop, not on the
        // thread that reported the error.
        this.isDisconnect = true;
        this.isError = isError;
    }

    /// <summary>
    /// 连接到IP, Port
    /// </summary>
    /// <param name="IP"></param>
    /// <param name="port"></param>
    /// <returns></returns>
    public bool Connect(string IP, int port)
    {
        Debug.Log("Start connect to" + IP + ", port:" + port);
        this.IP = IP;
        this.port = port;

        //检聩系统是否联网
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        // Taken from Commands on the first Connect and kept across reconnects.
        if (msgMap == null)
        {
            msgMap = Commands.Instance.commandMap;
        }

        if (receiveQueue == null)
        {
            receiveQueue = new List<List<byte>>();
        }
        else
        {
            receiveQueue.Clear();
        }


        if (sendQueue == null)
        {
            sendQueue = new List<List<byte>>();
        }
        else
        {
            sendQueue.Clear();
        }

        // The old tasks are closed before new ones are built over the same cleared queues.
        if (receiveTask != null)
        {
            receiveTask.close();
        }

        if (sendTask != null)
        {
            sendTask.close();
        }

        receiveIndex = 0;
        receiveList.Clear();
        //根据IP的不同类型创建socket

        string realIP;

        // IPv6Util returns the socket and, through realIP, the address string that socket.Connect
        // uses.
        socket = IPv6Util.GetSocket(IP, port.ToString(), out realIP);

        socket.Blocking = true; // 阻塞模式

        receiveTask = new SocketReceiveTask(socket, receiveQueue, delegate(string msg, bool isError)
        {
            DisconnectSocket(msg, isError);
        });

        // Without a send task, processSendQueue in FixedUpdate writes the queued buffers instead.
        if (threadMode)
        {
            sendTask = new SocketSendTask(socket, sendQueue, delegate(string msg, bool isError)
            {
                DisconnectSocket(msg, isError);
            });
        }

        try{
            //连接成功表示
            isConnected = true;
            Debug.Log("Connecting to" + realIP + ", port:" + port);
            socket.Connect(realIP, port);
            Debug.Log("connect sucess");
        }catch(Exception ex){
            isConnected = false;
            Debug.Log("connect fail exception:" + ex.Message);
            ConfirmMsg confirmMsg = new ConfirmMsg();
            confirmMsg.text = "连接服务器失败。";
            confirmMsg.ToDo = ConfirmToDo.ConnectFail;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, confirmMsg);
            return isConnected;
        }

        return isConnected;
    }

    //主动的关闭socket
    public void close()
    {
        close(false);
    }

    public void close(bool isError)
    {
        Debug.Log("Socket close() 是否错误断开:" + isError);
        // Cleared first so that Update does not call close again on the next frame.
        isDisconnect = false;   //主动类型
        // Does nothing but log when not connected, so repeated calls are harmless.
        if (IsConnected == true)
        {
            isConnected = false;   //已经发起关闭
            // close reading thread
            if (receiveTask != null)
            {
                receiveTask.close();
                receiveTask = null;
            }
            // close writing thread
            if (sendTask != null)
            {
                sendTask.close();
                sendTask = null;
            }

            //主动模式需要发送Shutdown信号
            if (!isError)
            {
                try
                {
                    socket.Shutdown(SocketShutdown.Both);
                } catch (Exception e)
                {
                    Debug.Log("sock.Shutdown(Both):" + e.ToString());
                }
            }


            try
            {
                socket.Disconnect(false);
                socket.Close();
            }
            catch (Exception e)
            {
                Debug.Log("sock.Disconnect(false):" + e.ToString());
            }


            socket = null;

            if (isError)  //错误断开才有弹框提示
            {
                //弹框提示
                ConfirmMsg confirmMsg = new ConfirmMsg();
                confirmMsg.text = "服务器连接已断开，请重新连接。";
                confirmMsg.ToDo = ConfirmToDo.ConnectError;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, confirmMsg);
            }
        }

        Debug.Log("Socket close isConnected:" + isConnected);
    }

    public void send(ushort protocol, List<byte> buffer)
    {
        if (!IsConnected)
        {
            string errorMsg = "未连接服务器，发送消息失败!";
            Debug.LogError(errorMsg);
            return;
        }    

        // packProtocol wraps the payload with the protocol number. sendBuff only queues the
        // result, and the send task or processSendQueue does the actual write.
        sendBuff(MsgPacketUtil.packProtocol(buffer, protocol));
    }


    private void sendBuff(List<byte> buffer)
    {
        lock (sendQueue)
        {
            sendQueue.Add(buffer);
        }

    }


    /// <summary>
    /// Parsing happens here and dispatch happens in Update, so the handlers run in Update.
    /// </summary>
    public void FixedUpdate()
    {
        if (IsConnected)
        {
            if (socket.Connected)  //同跳线程模式下需要轮询发送数据
            {

                if (!threadMode)  
                {
                    processSendQueue();
                }

                processReceiveQueue();

            }
        }
    }

    public void Update()
    {
        if (isDisconnect)
        {
            close(isError);
        }

        if (IsConnected)
        {
            if (socket.Connected)
            {
                DispatchMessage();
            }
        }

    }

    //处理发送的数据
    void processSendQueue()
    {
        // The count is read once. Socket.Send may write fewer bytes than asked, so each buffer is
        // sent in a loop until req.Count bytes are out. After an exception the disconnect is
        // flagged and the loop stops. The whole queue is cleared either way, which drops any
        // buffers that were not sent.
        int sendLength = sendQueue.Count;

        if (sendLength > 0)
        {

            for (int i = 0; i < sendLength; i++)
            {
                List<byte> req = sendQueue[i];
                try
                {
                    byte[] sqs = req.ToArray();
                    int bufferSend = 0;
                    while (bufferSend < req.Count)
                    {
                        int count = socket.Send(sqs, bufferSend, req.Count - bufferSend, SocketFlags.None);//发送数据
                        bufferSend += count;
                    }

                }
                catch (Exception e)
                {
                    DisconnectSocket("Sending socket data error: " + e.Message, true);
                    break;
                }
            }
            sendQueue.Clear();
        }
 
    }

    //读取收到的消息数据
    void processReceiveQueue()
    {
        if (!IsConnected)
        {
            return;
        }

        List<byte>[] getMessages;//收到的数据
        // The queue is copied and emptied under its lock, so the lock is held only briefly and
        // parsing runs outside it.
        lock (receiveQueue)
        {
            getMessages = receiveQueue.ToArray();
            receiveQueue.Clear();
        }

        int getLength = getMessages.Length;
        if (getLength > 0)
        {
            for (int i = 0; i < getLength; i++)
            {
                List<byte> message = getMessages[i];
                MsgPacket buffer = new MsgPacket(message);
                // A frame starts with a ushort protocol and then one byte. That byte is read only
                // to move past it. msg.fill consumes the rest.
                int header = buffer.readUshort();    //前两位表示协议号
                byte b = buffer.readByte();

                ScBase msg;      //解析后的类
                if (msgMap.ContainsKey(header))
                {
                    string mName = msgMap[header];
                    // msgMap maps a protocol to a type name, and the instance is created by name
                    // from that type's assembly. Protocols not in the map become a plain ScBase
                    // that carries the header.
                    Type type = Type.GetType(mName);
                    msg = (ScBase)type.Assembly.CreateInstance(mName);
                }
                else
                {
                    msg = new ScBase(header);
                }
                msg.fill(buffer);
                receiveList.Add(msg);

            }
        }

    }

    //派发处理收到的数据
    void DispatchMessage()
    {
        // receiveIndex may be past 0 if an earlier call broke early. For example, with 10
        // messages, breaking after index 3 leaves receiveIndex 4, and the next Update starts
        // there. len is read again on each call, so messages that FixedUpdate appended in the
        // meantime are included.
        int len = receiveList.Count;
        if (len > 0)
        {
            this.timer.Reset();//重置计时  
            this.timer.Start();//开始计时  
            for (int i = receiveIndex; i < len; i++)
            {
                ScBase message = receiveList[i];
                // The slot is nulled so the dispatched message is no longer referenced while the
                // list waits to be cleared.
                receiveList[i] = null;
                receiveIndex++;

                //执行处理
                if (this.callMap.ContainsKey(message.protocol))
                {
                    OnMsgPacket func = this.callMap[message.protocol];
                    func(message);
                }
                timer.Stop(); 
                // When the last message has been dispatched, the list is emptied and the index
                // goes back to 0, so receiveList does not keep growing.
                if (receiveIndex == len)
                {
                    receiveIndex = 0;
                    receiveList.Clear();
                }
                else if (timer.ElapsedMilliseconds >= MAX_MS)
                {
                    break;
                }
            }
        }
    }
}

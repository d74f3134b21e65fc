/*
 * Runs a background thread that reads length-prefixed packets from a socket. Each packet is a
 * 4-byte head, decoded by MsgPacketUtil.readUint into a body length, followed by that many body
 * bytes. Each complete body is copied into a List<Byte> and appended to the shared queue under a
 * lock on the queue object, so whatever consumes the queue must lock the same object. A read
 * error, a zero-byte receive or an out-of-range length reports a reason through the disconnect
 * delegate and ends the loop, after which close runs.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using LitJson;


public class SocketReceiveTask
{
    private Thread thread;
    private Socket sock;
    private List<List<Byte>> queue;
    /// <summary>
    /// Upper bound on a body length, 10485760 bytes (10 MiB); a head asking for more ends the
    /// connection.
    /// </summary>
    private int maxRecvSize = 10485760;
    /// <summary>
    /// Set by ReadHead and read by run right after ReadHead returns true; it only holds a
    /// meaningful value between those two steps.
    /// </summary>
    private int needReadBuffLen;

    private bool running;
    private OnDisconnectDelegate DisconnectSocket;


    /// <summary>
    /// The receiving thread starts here, so reading begins as soon as the object exists; being a
    /// background thread, it does not keep the process alive.
    /// </summary>
    public SocketReceiveTask(Socket sock, List<List<Byte>> queue, OnDisconnectDelegate DisconnectSocket)
    {
        this.sock = sock;
        this.queue = queue;
        this.DisconnectSocket = DisconnectSocket;
        running = true;
        thread = new Thread(run);
        thread.IsBackground = true;
        thread.Start();
    }


    /// <summary>
    /// The delegate is cleared before the abort, so no further disconnect reasons are reported
    /// after close; an exception from Abort is only logged.
    /// </summary>
    public void close()
    {
        if (running) running = false;
        DisconnectSocket = null;
        try
        {
            thread.Abort();
        }
        catch (System.Exception err)
        {
            UnityEngine.Debug.Log(err);
        }
        thread = null;
    }


    /// <summary>
    /// 读取包体的长度信息
    /// </summary>
    private bool ReadHead()
    {
        int headLen = 0x04;
        byte[] headBuffer = new byte[headLen];
        try
        {
            // Receive may return fewer bytes than requested, so this loops until all 4 head bytes
            // arrive, e.g. 3 then 1.
            int readLen = 0;
            while (readLen != headLen)
            {
                int received = sock.Receive(headBuffer, readLen, headLen - readLen, SocketFlags.None);
                // A 0 return means the peer closed the connection; it is raised as ConnectionReset
                // so the catch below reports it like any other error.
                if (received == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                readLen += received;
            }
            uint wantReadLen = MsgPacketUtil.readUint(headBuffer);
            // The uint is cast to int, so a head above int.MaxValue becomes negative; the size
            // check rejects negative values as well.
            needReadBuffLen = (int)wantReadLen;
            if (needReadBuffLen < 0 || needReadBuffLen > maxRecvSize)
            {
                // This path returns false without clearing running; run clears it in its else
                // branch.
                if (DisconnectSocket != null)
                {
                    string reason = "Socket packet too long (head packet)! head needReadBuffLen = " + needReadBuffLen;
                    DisconnectSocket?.Invoke(reason, true);
                }
                return false;
            }
        }
        catch (System.Exception err)
        {
            if (DisconnectSocket != null)
            {
                string reason = "Socket error by receive head packet! " + err.ToString();
                DisconnectSocket?.Invoke(reason, true);
            }
            running = false;
            return false;
        }
        return true;
    }

    public void run()
    {

        while (running)
        {
            // While the socket is not connected, the loop only sleeps 1 ms and checks again.
            if (sock.Connected)
            {
                if (ReadHead())
                {
                    // 根据包头信息部分bodyLen来读包体，包体的最大长度<= maxRecvSize
                    int bodyLen = needReadBuffLen;
                    // For a head of 300 this allocates 300 bytes and the loop below receives until
                    // readLen reaches 300; a head of 0 skips the loop and queues an empty packet.
                    byte[] recvData = new byte[bodyLen];
                    try
                    {
                        int readLen = 0;
                        while (readLen != bodyLen)
                        {
                            if (!running)
                            {   // 如果已经关掉网路连接，就已经退出线程了，则不在尝试读取socket
                                break;
                            }

                            int received = sock.Receive(recvData, readLen, bodyLen - readLen, SocketFlags.None);
                            if (received == 0)
                            {
                                throw new SocketException((int)SocketError.ConnectionReset);
                            }
                            readLen += received;
                        }
                        List<Byte> data = new List<Byte>();
                        data.AddRange(recvData);

                        // The lock is taken on the shared list itself, so the consumer must lock
                        // the same object when draining it.
                        lock (queue)
                        {
                            queue.Add(data);
                        }
                    }
                    catch (System.Exception err)
                    {
                        if (DisconnectSocket != null)
                        {
                            string reason = "Socket error by receive body packet! " + err.ToString();
                            DisconnectSocket?.Invoke(reason, true);
                        }
                        running = false;
                        break;
                    }
                }
                else
                {
                    running = false;
                    break;
                }
            }
            Thread.Sleep(1);
        }

        // The loop only exits once running is false, so close always runs here.
        if (!running) close();
    }
}

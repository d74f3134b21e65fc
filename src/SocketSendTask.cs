/*
 * Runs a background thread that drains a shared queue of byte lists and writes each one to the
 * socket in full. On each pass it copies the queue into an array and clears it under a lock on the
 * queue object, then sends outside the lock, so producers adding under the same lock are not held
 * up by network writes. A send error reports a reason through the disconnect delegate and stops
 * the loop; the remaining packets of that snapshot are not sent, and close then runs.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using LitJson;


public class SocketSendTask
{
    private Thread thread;
    private Socket sock;
    private List<List<Byte>> queue;

    private bool running;
    private OnDisconnectDelegate DisconnectSocket;


    public SocketSendTask(Socket sock, List<List<Byte>> queue, OnDisconnectDelegate DisconnectSocket)
    {
        this.sock = sock;
        this.queue = queue;
        this.DisconnectSocket = DisconnectSocket;
        running = true;
        thread = new Thread(run);
        thread.IsBackground = true;
        thread.Start();
    }

    public void close()
    {
        if (running) running = false;
        // The delegate is cleared before the abort, so no disconnect reason is reported after
        // close; an exception from Abort is only logged.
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







    private void run()
    {
        while (running)
        {
            if (sock.Connected)
            {
                List<Byte>[] local_queue;
                // Snapshot and clear happen in one locked step, so a packet added concurrently
                // lands either in this snapshot or in the next one.
                lock (queue)
                {
                    local_queue = queue.ToArray();
                    queue.Clear();
                }
                int len = local_queue.Length;
                if (len > 0)
                {
                    for (int i = 0; i < len; ++i)
                    {
                        List<Byte> module = local_queue[i];
                        try
                        {
                            var tempBytes = module.ToArray();
                            int send = 0;
                            // Send may accept only part of the buffer, so the offset advances
                            // until module.Count bytes are written, e.g. 1000 bytes as 600 then
                            // 400.
                            while (send < module.Count)
                            {
                                int sendLen = sock.Send(tempBytes, send, module.Count - send, SocketFlags.None);
                                send += sendLen;
                            }
                        }
                        catch (System.Exception err)
                        {
                            // The null-conditional call covers the case where close has already
                            // cleared the delegate.
                            DisconnectSocket?.Invoke("Sending socket data error: " + err.Message, true);
                            running = false;
                            break;
                        }
                    }
                }
            }
            Thread.Sleep(1);
        }

        // Reached only after running becomes false, so close always runs here.
        if (!running) close();
    }
}

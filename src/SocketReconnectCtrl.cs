/*
 * Keeps a list of reconnect checkers, one per socket id, and on a repeating timer calls each
 * checker's Excute until its socket connects, it is disposed, or its retry count runs out.
 * StartCheckTimer adds or reuses a checker and starts the timer the first time. OnCheckTimer
 * handles each tick and stops the timer once no checkers are left.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SocketReconnectCtrl 重连接调度
/// </summary>
public class SocketReconnectCtrl : GameCtrlBase
{
    List<SokcetCheckerVo> checkConnectList;
    /// <summary>
    /// Finished checkers are gathered here and removed after the loop, because removing them inside
    /// the indexed loop would shift the list and skip entries.
    /// </summary>
    List<SokcetCheckerVo> deleteList;
    SingleUpdateCS checkTimer;
    public SocketReconnectCtrl() : base()
    {
        Initialize();
    }

    public override void Initialize()
    {
        base.Initialize();
        if (checkConnectList == null)
        {
            checkConnectList = new List<SokcetCheckerVo>();
        }
        deleteList = new List<SokcetCheckerVo>();
    }

    public void StartCheckTimer(int socketId, System.Action SendConnect, System.Action onTimeout=null)
    {
        SokcetCheckerVo checker = null;
        foreach (SokcetCheckerVo item in checkConnectList)
        {
            if (!item.IsDisposed && item.id == socketId)
            {
                checker = item;
                break;
            }
        }
        if (checker == null)
        {
            checker = new SokcetCheckerVo();
            checker.id = socketId;
            checkConnectList.Add(checker);
            // The count is set only for a new checker, so calling again for an id that is still
            // waiting keeps its remaining count and only swaps the callbacks.
            checker.Count = SocketInfo.CheckCount;
        }
        
        checker.action = SendConnect;
        checker.onTimeout = onTimeout;

        // The timer is started only once, and later calls just add checkers to the list.
        if (checkTimer == null)
        {
            checkTimer = SingleUpdateCS.GetInstance();
            checkTimer.StartTimer(OnCheckTimer, SocketInfo.CheckTime);
        }
    }

    public void RemoveSocketId(int socketId)
    {
        foreach (SokcetCheckerVo item in checkConnectList)
        {
            Debug.Log("item.id:" + item.id + ",socketId:"+ socketId);
            if (item.id == socketId)
            {
                // The checker is only marked here; the next tick removes it from the list.
                item.Dispose();
            }
        }
    }

    void OnCheckTimer()
    {
        NetworkMgr manager = NetworkMgr.Instance;
        for(int i = 0; i < checkConnectList.Count; i++){
            SokcetCheckerVo checker = checkConnectList[i];
            // Checkers that are connected or disposed are dropped without running Excute or
            // onTimeout.
            if (manager.IsConnectedAt(checker.id) || checker.IsDisposed)
            {
                deleteList.Add(checker);
                continue;
            }else{
                // For example, with CheckCount 3, ticks one and two call Excute and tick three
                // reaches zero and runs onTimeout instead.
                checker.Count -= 1;
                if (checker.Count <= 0)
                {
                    if (checker.onTimeout != null)
                    {
                        checker.onTimeout();
                    }
                    checker.Dispose();
                    deleteList.Add(checker);
                }
                else
                {
                    checker.Excute();
                }
            }
        }

        if (deleteList.Count > 0)
        {
            for (int i = 0; i < deleteList.Count; i++)
            {
                SokcetCheckerVo item = deleteList[i];
                checkConnectList.Remove(item);
            }
            deleteList.Clear();
        }

        if (checkConnectList.Count < 1)
        {
            // Stopping sets checkTimer to null, so the next StartCheckTimer creates the timer
            // again.
            StopCheckTimer();
        }
    }

    public void StopCheckTimer()
    {
        if(checkConnectList != null)
        {
            checkConnectList.Clear();
        }
        if (checkTimer != null)
        {
            checkTimer.StopTimer(true);
            checkTimer = null;
        }
    }
}

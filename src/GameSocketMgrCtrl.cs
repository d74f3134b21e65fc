/*
 * Keeps one socket controller per socket id (Room, PlayRoom and Team from SocketInfo) and lets
 * only one of them be current at a time. StartLogic stops a different current controller, then
 * selects and initialises the requested one, passing StopLogic as its callback. ConnectToServer
 * then starts the current controller, so StartLogic must come first.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;

public class GameSocketMgrCtrl :GameCtrlBase
{
  Dictionary<int, SocketBaseCtrl> socketCtrlMap;
  SocketBaseCtrl currentCtrl;

  public override void Initialize ()
  {
    base.Initialize ();

    socketCtrlMap = new Dictionary<int, SocketBaseCtrl>();

    socketCtrlMap.Add(SocketInfo.Room, new AdvanceSocketMgrCtrl());
    socketCtrlMap.Add(SocketInfo.PlayRoom, new PlayRoomSocketMgrCtrl());
    socketCtrlMap.Add(SocketInfo.Team, new PlayTeamSocketMgrCtrl());
  }

  public override void Dispose ()
  {
    base.Dispose ();

    // The current controller is dropped without calling Stop; all controllers, including it, are
    // disposed in the loop below.
    if (currentCtrl != null)
    {
      currentCtrl = null;
    }

    foreach (SocketBaseCtrl ctrl in socketCtrlMap.Values)
    {
      ctrl.Dispose();
    }
    socketCtrlMap.Clear();
  }

  /// <summary>
  /// Asking again for the id already current keeps it running and does not re-initialise it; an id
  /// missing from the map leaves no controller current.
  /// </summary>
  public void StartLogic(int socketId)
  {
    if (currentCtrl != null)
    {
      Debug.Log("GameSocketMgrCtrl.StartLogic()"+socketId+",currentCtrl:"+currentCtrl.socketId);
      if (currentCtrl.socketId != socketId)
      {
        currentCtrl.Stop();
        currentCtrl = null;
      }
    }

    if (currentCtrl == null)
    {
      if (socketCtrlMap.ContainsKey(socketId))
      {
        currentCtrl = socketCtrlMap[socketId];
        currentCtrl.Init(StopLogic);
      }
    }
  }

  /// <summary>
  /// Uses currentCtrl without a null check, so it needs a prior successful StartLogic.
  /// </summary>
  public void ConnectToServer(ServerInfo serverInfo)
  {
    currentCtrl.Start(serverInfo);
  }

  public void StopLogic()
  {
    if (currentCtrl != null)
    {
      currentCtrl.Stop();
      currentCtrl = null;
    }
  }
}

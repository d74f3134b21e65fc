/*
 * Holds socket ids, check constants and a static match status. SetStatus stores the status and
 * sends UPDATE_MATCH_STATUS through a GameCtrlBase created on first use. SokcetCheckerVo holds
 * callbacks; once Dispose clears them, Excute does nothing.
 */
using UnityEngine;
using LocalMsg;

public class SocketInfo
{
private static GameCtrlBase mvc;

public static readonly float CheckTime = 5;
public static readonly int CheckCount = 5;

public static MatchStatus status { get; private set; }
public static void SetStatus(MatchStatus value)
{
Debug.Log("SetStatus()"+value);
status = value;
// Created on the first SetStatus call and reused after that.
if (mvc == null)
{
mvc = new GameCtrlBase();
}
mvc.SendMessage(GameEvent.UPDATE_MATCH_STATUS, value);
}

public static readonly int Login = 0;
public static readonly int Room = 1;
public static readonly int PlayRoom = 2;
public static readonly int Team = 3;
}

public class SokcetCheckerVo : System.IDisposable
{
  public int id;
  public int Count;
  public System.Action action;
  public System.Action onTimeout;

  public bool IsDisposed { get; private set; }
  public void Excute()
  {
    if (action != null)
    {
      action();
    }
  }

  /// <summary>
  /// After this, Excute is a no-op, and IsDisposed lets holders skip the object.
  /// </summary>
  public void Dispose()
  {
    IsDisposed = true;
    action = null;
    onTimeout = null;
  }
}

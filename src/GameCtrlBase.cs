/*
 * Base controller whose instances all share one static message dispatcher: subclasses register
 * handlers by message id, DispatchMsg delivers an incoming buffer to every handler for that id,
 * and SendProtocol hands outgoing protobuf messages to NetworkMgr.
 */
using LocalMsg;
using UnityEngine;
using galrera.mvc;

public class GameCtrlBase : Controller
{
  /// <summary>
  /// Static, so a listener added through any controller instance receives messages dispatched
  /// through DispatchMsg.
  /// </summary>
  static EventDispatcher msgDispatcher = new EventDispatcher();
  public static void DispatchMsg(int msgId, ByteBuffer buffer)
  {
    msgDispatcher.DispatchType(msgId, buffer);
  }

  public virtual void AddMsgListeners()
  {

  }

  public virtual void RemoveMsgListeners()
  {

  }

  public void AddMsgListener(int msgId, EventListener listener, int priority = 0)
  {
    msgDispatcher.AddListener(msgId, listener, priority);
  }

  public void RemoveMsgListener(int msgId, EventListener listener)
  {
    msgDispatcher.RemoveListener(msgId, listener);
  }

  public void SendProtocol<T>(T entity) where T : global::ProtoBuf.IExtensible
  {
    NetworkMgr.Instance.SendProtocolMsg(entity);
  }
}

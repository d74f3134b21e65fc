/*
 * Carries an event type and a payload through EventDispatcher.DispatchEvent. The dispatcher stamps
 * itself into the event and stops calling further listeners once any listener calls Stop. The
 * static strings are shared names for common event types.
 */
namespace galrera.mvc {
  /// <summary>
  /// 事件描述
  /// </summary>
  public class Event {
    public static string COMPLETE = "complete";
    public static string CHANGE = "change";
    public static string INIT = "init";
    public static string ADDED = "added";
    public static string REMOVED = "removed";
    protected object _data;
    private string _eventType;
    private bool _enabled = true;
    /// <summary>
    /// Set by DispatchEvent before the first listener runs; target reads it.
    /// </summary>
    internal object dispatcher;

    public Event(string eventType, object data) {
      _eventType = eventType;
      _data = data;
      _enabled = true;
    }

    /// <summary>
    /// Nothing sets the flag back. Dispatching the same object again after Stop reaches no
    /// listener.
    /// </summary>
    public void Stop() {
      _enabled = false;
    }

    public bool enabled {
      get { return _enabled; }
    }

    public object target {
      get { return dispatcher; }
    }

    public string eventType {
      get { return _eventType; }
    }
  }
}

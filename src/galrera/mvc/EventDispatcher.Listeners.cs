using System.Collections.Generic;

namespace galrera.mvc {
  /// <summary>
  /// 监听表的增删查
  /// </summary>
  public partial class EventDispatcher {
    /// <summary>
    /// A listener is kept once per event type: adding it again only changes its priority. Every
    /// add marks the type for re-sorting, and every type in listenerMap gets its changedMap entry
    /// here. During a dispatch a listener that was removed is only flagged, so adding it back then
    /// appends a fresh entry, which runs from the next dispatch on; outside a dispatch the flagged
    /// entry is revived.
    /// </summary>
    protected void addListener(object eventType, EventListener listener, int priority) {
      List<ListenerItem> list;
      if (!listenerMap.TryGetValue(eventType, out list)) {
        list = new List<ListenerItem>();
        listenerMap[eventType] = list;
      }
      ListenerItem item = findItem(list, listener, false);
      if (item == null && !mIsDispatching) {
        item = findItem(list, listener, true);
      }
      if (item == null) {
        list.Add(new ListenerItem(listener, priority));
      } else {
        item.IsDelete = false;
        item.priority = priority;
      }
      changedMap[eventType] = true;
    }

    /// <summary>
    /// Listeners are matched by delegate equality, so a new EventListener made from the same
    /// method removes the one added before. While dispatching, entries are only flagged, so the
    /// list being walked keeps its indices.
    /// </summary>
    protected void removeListener(object eventType, EventListener listener) {
      List<ListenerItem> list;
      if (!listenerMap.TryGetValue(eventType, out list)) {
        return;
      }
      if (mIsDispatching) {
        for (int i = 0; i < list.Count; i++) {
          if (list[i].listener == listener) {
            list[i].IsDelete = true;
          }
        }
      } else {
        list.RemoveAll(item => item.listener == listener);
      }
    }

    protected bool hasListener(object eventType, EventListener listener) {
      List<ListenerItem> list;
      if (!listenerMap.TryGetValue(eventType, out list)) {
        return false;
      }
      return findItem(list, listener, false) != null;
    }

    private ListenerItem findItem(List<ListenerItem> list, EventListener listener, bool deleted) {
      for (int i = 0; i < list.Count; i++) {
        if (list[i].IsDelete == deleted && list[i].listener == listener) {
          return list[i];
        }
      }
      return null;
    }
  }
}

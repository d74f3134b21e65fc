/*
 * Keeps listener lists keyed by string or int event types and calls them from highest to lowest
 * priority. DispatchEvent wraps the data in an Event that listeners can stop, while DispatchType
 * passes the raw data. changedMap marks a list for re-sorting at its next dispatch. Entries
 * flagged IsDelete are skipped during a dispatch and removed from the list after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace galrera.mvc {
  /// <summary>
  /// 事件分发器
  /// </summary>
  public partial class EventDispatcher {
    protected int count = 0;
    /// <summary>
    /// Reported as the event target. A subclass can point it elsewhere in Config. After Dispose,
    /// events report a null target.
    /// </summary>
    protected object dispatcher;
    /// <summary>
    /// Keys are boxed ints or strings, compared by value, so int 3 and string "3" are separate
    /// types.
    /// </summary>
    protected Dictionary<object, List<ListenerItem>> listenerMap = new Dictionary<object, List<ListenerItem>>();
    protected Dictionary<object, bool> changedMap = new Dictionary<object, bool>();
    protected bool mIsDispatching;

    public EventDispatcher() {
      Config();
    }

    protected virtual void Config() {
      dispatcher = this;
    }

    public virtual void Dispose() {
      dispatcher = null;
    }

    public void AddListener(string eventType, EventListener listener) {
      addListener(eventType, listener, 0);
    }

    public void AddListener(string eventType, EventListener listener, int priority) {
      addListener(eventType, listener, priority);
    }

    public void AddListener(int eventType, EventListener listener) {
      addListener(eventType, listener, 0);
    }

    public void AddListener(int eventType, EventListener listener, int priority) {
      addListener(eventType, listener, priority);
    }

    public void RemoveListener(string eventType, EventListener listener) {
      removeListener(eventType, listener);
    }

    public void RemoveListener(int eventType, EventListener listener) {
      removeListener(eventType, listener);
    }

    public bool HasListener(string eventType, EventListener listener) {
      return hasListener(eventType, listener);
    }

    public bool HasListener(int eventType, EventListener listener) {
      return hasListener(eventType, listener);
    }

    protected int SortPriority(ListenerItem a, ListenerItem b) {
      // Higher priority runs first: priorities 5, 0 and -2 run in that order. List.Sort is not
      // stable, so the order among equal priorities is not fixed.
      return b.priority - a.priority;
    }

    public virtual void DispatchEvent(Event evt) {
      if (listenerMap.ContainsKey(evt.eventType)) {
        mIsDispatching = true;
        List<ListenerItem> dels = null;
        List<ListenerItem> list = listenerMap[evt.eventType];
        // changedMap is indexed directly, so every key in listenerMap needs an entry there or this
        // throws KeyNotFoundException.
        if (changedMap[evt.eventType]) {
          changedMap[evt.eventType] = false;
          list.Sort(SortPriority);
        }
        evt.dispatcher = dispatcher;
        // Read once, so the loop visits only the first len entries that were present when dispatch
        // began.
        int len = list.Count;
        for (int i = 0; i < len; i++) {
          mIsDispatching = true;
          if (evt.enabled) {
            ListenerItem item = list[i];
            if (item.IsDelete) {
              if (dels == null) {
                dels = new List<ListenerItem>();
              }
              dels.Add(item);
            } else {
              item.listener(evt);
            }
          } else {
            // After Stop, later listeners are not called, and their deleted entries are left for a
            // later dispatch.
            break;
          }
        }
        mIsDispatching = false;
        // Removal waits until after the loop so the indices used during the loop stay valid.
        if (dels != null) {
          for (int i = 0; i < dels.Count; i++) {
            list.Remove(dels[i]);
          }
        }
      }
    }

    public void DispatchType(string eventType, object data) {
      dispatchType(eventType, data);
    }

    public void DispatchType(int eventType, object data) {
      dispatchType(eventType, data);
    }

    /// <summary>
    /// The same pass as DispatchEvent, but listeners receive the raw data, so nothing can stop it
    /// midway.
    /// </summary>
    protected virtual void dispatchType(object eventType, object data) {
      if (listenerMap.ContainsKey(eventType)) {
        mIsDispatching = true;
        List<ListenerItem> dels = null;
        List<ListenerItem> list = listenerMap[eventType];
        if (changedMap[eventType]) {
          changedMap[eventType] = false;
          list.Sort(SortPriority);
        }
        int len = list.Count;
        for (int i = 0; i < len; i++) {
          mIsDispatching = true;
          ListenerItem item = list[i];
          if (item.IsDelete) {
            if (dels == null) {
              dels = new List<ListenerItem>();
            }
            dels.Add(item);
          } else {
            item.listener(data);
          }
        }
        mIsDispatching = false;
        if (dels != null) {
          for (int i = 0; i < dels.Count; i++) {
            list.Remove(dels[i]);
          }
        }
      }
    }
  }

  /// <summary>
  /// One registration: the callback, its priority, and a flag that dispatch reads to skip and then
  /// drop the entry.
  /// </summary>
  public class ListenerItem {
    public int priority = 0;
    public EventListener listener;
    public bool IsDelete = false;

    public ListenerItem(EventListener listener, int priority) {
      this.listener = listener;
      this.priority = priority;
    }
  }
}

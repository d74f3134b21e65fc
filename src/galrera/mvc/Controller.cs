/*
 * Base for controllers that share a registry of one instance per type and an event dispatcher. By
 * default every controller uses the same static map and static dispatcher, so registrations made
 * through one are seen by all. A subclass can supply its own by overriding configSelf. Listener
 * and message methods pass straight to the dispatcher. The singleton methods add, find, create and
 * remove entries keyed by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace galrera.mvc {
  /// <summary>
  /// 控制器基类
  /// </summary>
  public class Controller : IController {
    protected Dictionary<Type, IController> singletonMap;
    protected EventDispatcher dispatcher;
    protected static Dictionary<Type, IController> globalSingletonMap = new Dictionary<Type, IController>();
    protected static EventDispatcher globalDispatcher = new EventDispatcher();

    public Controller() {
      // This virtual call runs a subclass override before the subclass constructor body.
      configSelf();
    }

    /// <summary>
    /// 如果定义在构造函数里的，实例化子类的构造函数会嵌套父类的构造函数
    /// </summary>
    protected virtual void configSelf() {
      // The null checks let an override assign its own map or dispatcher first and then call the
      // base to fill only what is still null.
      if (singletonMap == null) {
        singletonMap = globalSingletonMap;
      }

      if (dispatcher == null) {
        dispatcher = globalDispatcher;
      }
    }

    /// <summary> 
    /// 视图、模块初始化函数
    /// </summary>
    public virtual void Initialize() {
    }

    /// <summary>
    /// 视图、模块释放
    /// </summary>
    public virtual void Dispose() {
      // Afterwards, listener, message and singleton calls use null fields and throw
      // NullReferenceException.
      singletonMap = null;
      dispatcher = null;
    }

    #region action type event
    public virtual void AddListeners() {
    }

    public virtual void RemoveListeners() {
    }

    public void AddListener(string key, EventListener listener, int priority = 0) {
      dispatcher.AddListener(key, listener, priority);
    }

    public void RemoveListener(string key, EventListener listener) {
      dispatcher.RemoveListener(key, listener);
    }

    public void SendMessage(string key, object data) {
      dispatcher.DispatchType(key, data);
    }

    public void SendMessage(string key) {
      dispatcher.DispatchType(key, null);
    }
    #endregion

    #region 单例检索
    /// <summary>
    /// 加入单例模块，如果已经存在其他同类型的单例则返回空
    /// </summary>
    /// <param name="ctrl">单例</param>
    protected T AddSingleton<T>(T ctrl) where T : class, IController {
      Type ctrlType = ctrl.GetType();
      // Entries are keyed by runtime type. Adding the same instance again succeeds; a different
      // instance of that type returns null and leaves the map unchanged.
      if (singletonMap.ContainsKey(ctrlType) && singletonMap[ctrlType] != (IController)ctrl) {
        Debug.LogError("MVC框架中已经存在此单例对象:" + ctrlType);
        return null;
      }
      singletonMap[ctrlType] = (IController)ctrl;

      return ctrl;
    }

    protected T AddSingleton<T>() where T : class, IController {
      // CreateInstance needs a public parameterless constructor. If another instance is already
      // registered, the new one is not stored and null is returned.
      return AddSingleton<T>(Activator.CreateInstance<T>());
    }

    protected IController AddSingleton(IController ctrl) {
      Type ctrlType = ctrl.GetType();
      if (singletonMap.ContainsKey(ctrlType) && singletonMap[ctrlType] != ctrl) {
        Debug.Log("MVC框架中已经存在此单例对象:" + ctrlType);
        return null;
      }
      singletonMap[ctrlType] = ctrl;

      return ctrl;
    }

    /// <summary>
    /// 移除单例模块，这里只是将其从框架中移除了，还需要对单例对象做本地的释放操作
    /// </summary>
    /// <returns>返回移除的单例</returns>
    protected T RemoveSingleton<T>() where T : class, IController {
      // Lookups by typeof(T) find only entries whose runtime type is exactly T. A subclass
      // instance added through AddSingleton is not found by asking for its base type.
      Type ctrlType = typeof(T);
      T ctrl = null;
      if (singletonMap.ContainsKey(ctrlType)) {
        ctrl = (T)singletonMap[ctrlType];
        singletonMap.Remove(ctrlType);
      }

      return ctrl;
    }

    /// <summary>
    /// 移除单例模块，这里只是将其从框架中移除了，还需要对单例对象做本地的释放操作
    /// </summary>
    /// <param name="ctrl">单例</param>
    /// <returns>返回移除的单例</returns>
    protected IController RemoveSingleton(IController ctrl) {
      // Returns whatever is registered under the argument's runtime type, which can be a different
      // object. If none is registered, the argument is returned. Neither removal calls Dispose.
      Type ctrlType = ctrl.GetType();
      if (singletonMap.ContainsKey(ctrlType)) {
        ctrl = singletonMap[ctrlType];
        singletonMap.Remove(ctrlType);
      }

      return ctrl;
    }

    /// <summary>
    /// 获取单例，如果单例不存在的话，就创建并加入
    /// </summary>
    /// <returns>单例对象</returns>
    protected T GetSingleton<T>() where T : class, IController {
      T ctrl = null;
      Type ctrlType = typeof(T);
      if (singletonMap.ContainsKey(ctrlType)) {
        ctrl = (T)singletonMap[ctrlType];
      }
      // The created object's runtime type is T, so the add that follows finds no conflict.
      if (ctrl == null) {
        ctrl = Activator.CreateInstance<T>();
        AddSingleton<T>(ctrl);
      }

      return ctrl;
    }

    /// <summary>
    /// 查询是否存在此单例
    /// </summary>
    /// <returns></returns>
    protected bool HasSingleton<T>() where T : class, IController {
      Type ctrlType = typeof(T);
      return singletonMap.ContainsKey(ctrlType);
    }
    #endregion
  }
}

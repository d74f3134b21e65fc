namespace galrera.mvc {
  /// <summary>
  /// 事件监听函数：DispatchEvent 传入 Event，DispatchType 传入原始数据
  /// </summary>
  public delegate void EventListener(object data);
}

namespace galrera.mvc {
  /// <summary>
  /// 控制器接口：Controller 实现它，单例表按它存放控制器
  /// </summary>
  public interface IController {
  }
}

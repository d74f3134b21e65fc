/// <summary>
/// 设置界面的“用户设置”页：账号信息的各项由 UserPanel 自己处理，这里只负责显示和隐藏
/// </summary>
public class UserSettingView : UIBaseView
{
}

using galrera.mvc;
using LitJson;
/// <summary>
/// 加载界面
/// </summary>
public class ResLoadingPanel : UIBase 
{
    /// <summary>
    /// 资源加载提示语
    /// </summary>
    private UILabel tipsLbl;

    /// <summary>
    /// 函数加载
    /// </summary>
    public override void Init()
    {
        base.Init();
        tipsLbl = _OPLogicBase.GetGameObject("Label").GetComponent<UILabel>();
    }
    /// <summary>
    /// 增加事件
    /// </summary>
    private void AddEvent()
    {
        Singleton<EventManager>.Instance.AddEventListener("LoadResChange", OnLoadResChangeEventHandler);
    }
    /// <summary>
    /// 移除事件
    /// </summary>
    private void RemoveEvent()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("LoadResChange", OnLoadResChangeEventHandler);
    }
    /// <summary>
    /// 显示ui
    /// </summary>
    /// <param name="uiName">UI name.</param>
    public override void ShowUI(string uiName,object arg = null)
    {
        // The caller's arg is not passed on; the base always receives null.
        base.ShowUI(uiName,null);
        // The listener exists only while the panel is shown. CloseUI removes it, so a closed panel
        // stops reacting to "LoadResChange".
        AddEvent();
    }
    /// <summary>
    /// 关闭ui
    /// </summary>
    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }
    /// <summary>
    /// 资源切换
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">E.</param>
    private void OnLoadResChangeEventHandler(object sender, System.EventArgs e)
    {
        // Only StringResultEventArgs carry tip text. Other args are ignored, as is any event that
        // arrives before Init has found the label.
        if (e is StringResultEventArgs && tipsLbl != null)
            tipsLbl.text = (e as StringResultEventArgs).Result;
    }
}

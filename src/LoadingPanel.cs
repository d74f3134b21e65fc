/*
 * Drives a loading progress bar from LoadingProgressValue events. It listens only between ShowUI
 * and CloseUI and starts each showing at zero.
 */
using System;

public class LoadingPanel : UIBase
{
    //UI
    private UIProgressBar progressBar;

    //初始化
    public override void Init()
    {
        base.Init();
        progressBar = _OPLogicBase.GetGameObject("bg").GetComponent<UIProgressBar>();
    }

    //初始化事件方法
    private void AddEvent()
    {
        Singleton<EventManager>.Instance.AddEventListener("LoadingProgressValue", LoadingProgressValueEventHandler);
    }


    //清除事件方法
    private void RemoveEvent()
    {
        Singleton<EventManager>.Instance.RemoveEventListener("LoadingProgressValue", LoadingProgressValueEventHandler);
    }

    public override void ShowUI(string uiName, System.Object arg = null)
    {
        base.ShowUI(uiName, null);
        AddEvent();

        progressBar.value = 0;
    }

    public override void CloseUI()
    {
        base.CloseUI();

        RemoveEvent();
    }


    void LoadingProgressValueEventHandler(object sender, EventArgs e)
    {
        // Events of any other type are ignored.
        if (e is FloatResultEventArgs)
        {
            float scale = (e as FloatResultEventArgs).Result;

            // A small offset is added before clamping to the 0 to 1 range, so 0.995 becomes 1 and
            // a negative value becomes 0.
            scale = UnityEngine.Mathf.Clamp01(scale + 0.01f);

            //进度条
            progressBar.value = scale;
        }
    }

}

/*
 * Settings page for button side and button transparency, backed by LocalDataMgr.IsLeft and
 * LocalDataMgr.Alpha. Show fills the controls from the stored values before base.Show, and changes
 * are written back and announced through EventManager events.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设置界面的“操作设置”页：按键在左手或右手，以及操作按钮的透明度
/// </summary>
public class OperationSettingView : UIBaseView
{
    UIToggle leftTg;
    UIToggle rightTg;
    UISlider alphaSlider;

    protected override void InitView()
    {
        leftTg = _opLogicBase.GetComponent<UIToggle>("leftTg");
        rightTg = _opLogicBase.GetComponent<UIToggle>("rightTg");
        alphaSlider = _opLogicBase.GetComponent<UISlider>("alphaSlider");
    }

    /// <summary>
    /// 先按当前设置摆好，再挂事件，免得显示时就写回设置
    /// </summary>
    public override void Show(object arg = null)
    {
        // IsLeft is stored as 1 for left; any other value turns the right toggle on.
        bool isLeft = LocalDataMgr.IsLeft == 1;
        leftTg.value = isLeft;
        rightTg.value = !isLeft;
        alphaSlider.value = LocalDataMgr.Alpha;
        base.Show(arg);
    }

    protected override void AddEvent()
    {
        UIEventListener.Get(leftTg.gameObject).onClick = OnLeftRightClick;
        UIEventListener.Get(rightTg.gameObject).onClick = OnLeftRightClick;
        alphaSlider.onChange = new List<EventDelegate>() { new EventDelegate(OnAlphaChange) };
    }

    protected override void RemoveEvent()
    {
        UIEventListener.Get(leftTg.gameObject).onClick = null;
        UIEventListener.Get(rightTg.gameObject).onClick = null;
        // An empty list rather than null leaves the slider with no handlers.
        alphaSlider.onChange = new List<EventDelegate>();
    }

    void OnLeftRightClick(GameObject go)
    {
        // Both toggles call this and the left toggle's state decides; the event fires only when
        // the stored value changes, so clicking the side already chosen sends nothing.
        int isLeft = leftTg.value ? 1 : 0;
        if (LocalDataMgr.IsLeft != isLeft)
        {
            LocalDataMgr.IsLeft = isLeft;
            Singleton<EventManager>.Instance.FireEvent("LeftRightSetChange", this, null);
        }
    }

    void OnAlphaChange()
    {
        LocalDataMgr.Alpha = alphaSlider.value;
        Singleton<EventManager>.Instance.FireEvent("AlphaSetChange", this, null);
    }
}

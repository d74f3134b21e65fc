/*
 * Joystick button that shows an item count and switches the button's normal sprite between two
 * names depending on whether any items are left. It adds its count bar to the mirrored objects so
 * it moves with the button.
 */
using System.Collections.Generic;
using UnityEngine;

public class JoystickBtnItem : JoystickSubItem
{
    protected UILabel countLb;
    protected UIButton button;

    // 道具的数量
    public int Count { get; protected set; }


    private bool mEnabeld;
    /// <summary>
    /// The setter fires OnEnabled when the value changes, and also on the very first assignment
    /// even if it equals the default false, so the initial sprite is always applied.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return mEnabeld;
        }
        set
        {
            if (mEnabeld != value || !mIsInited){
                mIsInited = true;
                mEnabeld = value;
                OnEnabled(value);
            }
        }
    }
    private bool mIsInited;

    protected List<string> spriteNameList = new List<string> { "z-daojukuang-1", "z-daodukuang-2" };
    
    public JoystickBtnItem(GameObject go)
        : base(go)
    { }

    protected override void OnConfig()
    {
        base.OnConfig();
        countLb = GetChild("countbar/count").GetComponent<UILabel>();
        button = gameObject.GetComponent<UIButton>();
        AddLeftRigthItem(GetChild("countbar"));
    }

    protected virtual void OnEnabled(bool value)
    {
        if (value)
        {
            button.normalSprite = spriteNameList[0];
        }
        else
        {
           button.normalSprite = spriteNameList[1];
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is int)
        {
            SetCount((int)data);
        }
    }

    /// <summary>
    /// Enabled is derived from the count: 3 gives enabled, 0 or a negative value gives disabled.
    /// The label shows the raw number.
    /// </summary>
    public void SetCount(int count)
    {
        Count = count;
        Enabled = count > 0;
        countLb.text = count.ToString();
    }

}

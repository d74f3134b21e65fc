/*
 * Joystick button for a buff skill. Its icon is chosen from a four-row table by the skill type
 * index and shows the first sprite name of a row when enabled and the second when disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillBtnItem : JoystickBtnItem
{
    protected UISprite skillIcon;

    private int mSkillType;

    private List<string[]> iconNameList = new List<string[]>
    {
        new string[]{"z-zhuwang-1", "z-zhuwang-1h"},
        new string[]{"z-youling-1", "z-youling-1h"},
        new string[]{"z-x-aniu-dun-2", "z-x-aniu-dun-1"},
        new string[]{"z-x-aniu-kuangbao2", "z-x-aniu-kuangbao1"}
    };

    public SkillBtnItem(GameObject go)
        : base(go)
    { 

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        skillIcon = GetChild("icon").GetComponent<UISprite>();
    }

    /// <summary>
    /// The type must be a valid row (0 to 3) of iconNameList; the icon is redrawn at once using the
    /// current enabled state.
    /// </summary>
    public void SetSkillType(int type)
    {
        mSkillType = type;
        SetIcon(Enabled);
    }

    public int skillType
    {
        get
        {
            return mSkillType;
        }
    }

    /// <summary>
    /// Runs on every enabled change, including the first assignment, so the icon always follows the
    /// count set through SetCount.
    /// </summary>
    protected override void OnEnabled(bool value)
    {
        base.OnEnabled(value);
        SetIcon(value);
    }

    protected void SetIcon(bool value)
    {
        string[] list = iconNameList[mSkillType];
        if (value)
        {
            skillIcon.spriteName = list[0];
        }
        else
        {
            skillIcon.spriteName = list[1];
        }
        skillIcon.MakePixelPerfect();
    }

}

/*
 * Routes activation changes: after the base class handles the change, becoming active calls
 * addEvents and then onShow, and becoming inactive calls removeEvents and then onHide.
 */
using System.Collections.Generic;
using UnityEngine;

public class PcGameRecordSubPage : UIBaseItem
{
    private List<GameObject> tabBtnList;

    private List<UIButton> tabBtnCSList;

    private List<UIBaseItem> tabPageList;

    private int tabIndex;

    public PcGameRecordSubPage(GameObject go) : base(go)
    {
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            this.addEvents();
            this.onShow();
        }
        else
        {
            this.removeEvents();
            this.onHide();
        }
    }

    protected void addEvents()
    {
    }

    protected void removeEvents()
    {
    }

    protected void onShow()
    {
    }

    protected void onHide()
    {
    }

    protected void onPageChanged()
    {
    }
}

/*
 * A selectable avatar cell whose click fires the "selected_head_icon" event with the item's
 * current data; selectedIcon is public and is cleared on dispose.
 */
using System;
using LitJson;
using UnityEngine;

public class PcHeadIconListItem : UIBaseItem
{
    public GameObject selectedIcon;

    private String uid;

    public PcHeadIconListItem() : base()
    {
    }

    public PcHeadIconListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        selectedIcon = GetChild("selectedIcon");
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        selectedIcon = null;
    }

    protected override void OnActive(Boolean value)
    {
        if (value)
        {
            // Assigning onClick replaces the listener, so activating twice still leaves one
            // handler, and deactivating removes it.
            UIEventListener.Get(gameObject).onClick = OnItemClick;
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
    }

    private void OnItemClick(GameObject go)
    {
        Singleton<EventManager>.Instance.FireEvent("selected_head_icon", data);
    }
}

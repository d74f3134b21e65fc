/*
 * Shows one value on the item's own UILabel, with no child lookup: the data's ToString text, or
 * "0" when the data is null.
 */
using LitJson;
using UnityEngine;

public class PcDetailTeamListItem : UIBaseItem
{
    protected UILabel label;

    public PcDetailTeamListItem() : base()
    {
    }

    public PcDetailTeamListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        label = gameObject.GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        label = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        label.text =(data != null) ? data.ToString() : "0";
    }
}

/*
 * The footer row of the message list: null data shows the "no more" text, any other data shows the
 * "load more" text, and the row keeps the size inherited from PcMessageBaseItem.
 */
using LitJson;
using UnityEngine;


class PcMessageMoreItem : PcMessageBaseItem
{
    private UILabel nameLb;

    public PcMessageMoreItem(GameObject obj) : base(obj)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        nameLb = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data == null)
        {
            nameLb.text = "暂无更多";
        }
        else
        {
            nameLb.text = "加载更多";
        }
    }
}

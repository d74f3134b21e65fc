/*
 * Shows one integer, passed to SetData, in the "count" child label. OnConfig binds both labels,
 * and OnDispose releases them.
 */
using UnityEngine;
using LitJson;

public class GameTeamRankMyItem : UIBaseItem
{

    UILabel nameLb;
    UILabel scoreLb;
    private Color[] nameColors = new Color[2] { MathUtil.ToColor(0x25df12, 255), MathUtil.ToColor(0xdbeed9, 255) };

    public GameTeamRankMyItem()
        : base()
    {
    }

    public GameTeamRankMyItem( GameObject obj ):base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        nameLb = GetChild( "name" ).GetComponent<UILabel>();
        scoreLb = GetChild(  "count" ).GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        nameLb = null;
        scoreLb = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        // data must be a boxed int. Any other type makes this unboxing cast throw
        // InvalidCastException.
        int count = (int)data;

        scoreLb.text = count.ToString();

    }

    public void HidePing()
    { 
        
    }
}

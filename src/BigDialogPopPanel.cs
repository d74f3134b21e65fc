/*
 * Extends the mini dialog popup with a title label, found under frame/titleLb and set from
 * DialogViewData.title each time the popup is shown.
 */
using UnityEngine;

public class BigDialogPopPanel : MiniDialogPopPanel
{

    private UILabel titleLb;

    public BigDialogPopPanel()
    {

    }

    public override void Init()
    {
        base.Init();

        titleLb = this.GetChild("frame/titleLb").GetComponent<UILabel>();
    }

    protected override void OnShow()
    {
        
        base.OnShow();

        if (m_data is DialogViewData)
        {
            var dvd = m_data as DialogViewData;
            titleLb.text = dvd.title;
        }
        else
        {
            // Any other data, null included, blanks the title.
            titleLb.text = string.Empty;
        }
    }


}

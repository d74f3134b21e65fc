/*
 * Shows floating pickup tips. PickipTipVo turns a pickup type and value into an icon name and
 * message. PickupTipListItem splits the message into number and text pieces on separate labels,
 * then plays a rise-and-fade tween and hides itself when the fade ends. PickupTipsPanel listens
 * for "ShowPickupTip" and reuses an inactive item from index 1 onward, or else hands the data to
 * its grid list to add one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PickipTipVo
{
    public int type;
    public int addNum;
    public float value;

    public PickipTipVo(int type, int add, float value)
    {
        this.type = type;
        this.addNum = add;
        this.value = value;
    }

    /// <summary>
    /// Types 1 to 9 have their own message; any other type falls back to the type 1 message. For
    /// type 3, the "#.#" format prints 1.5 as "1.5", 2 as "2" and 0.5 as ".5".
    /// </summary>
    public string ToText()
    {
        if (type == 1)
        {
            return string.Format("获得{0}积分", value);
        }
        else if (type == 2)
        {
            return string.Format("泡泡威力达到{0}格", value);
        }
        else if (type == 3)
        {
            return string.Format("移动速度提高到{0:#.#}", value);
        }
        else if (type == 4)
        {
            return string.Format("可释放{0}个泡泡", value);
        }
        else if (type == 5)
        {
            return "被炸后用来自救";
        }
        else if (type == 6)
        {
            return "移动速度减慢";
        }
        else if (type == 7)
        {
            return "反方向控制移动";
        }
        else if (type == 8)
        {
            return "属性达到最大值";
        }
        else if (type == 9)
        {
            return "抵挡泡泡爆炸";
        }
        return string.Format("获得{0}积分", value);
    }

    /// <summary>
    /// Icon names follow the same type numbering as ToText, with the same fallback to the type 1
    /// icon for unknown types.
    /// </summary>
    public string GetIcon()
    {
        if (type == 1)
        {
            return "z-jinbis";
        }
        else if (type == 2)
        {
            return "z-yaoshui";
        }
        else if (type == 3)
        {
            return "z-xies";
        }
        else if (type == 4)
        {
            return "z-zhadan";
        }
        else if (type == 5)
        {
            return "z-zhens";
        }
        else if (type == 6)
        {
            return "z-zhuwang42";
        }
        else if (type == 7)
        {
            return "z-youling42";
        }
        else if (type == 8)
        {
            return "newKuangBao42";
        }
        else if (type == 9)
        {
            return "newShield42-1";
        }
        return "z-jinbis";
    }
}

public class PickupTipListItem : UIBaseItem
{
    public static readonly int MAX_COUNT = 3;

    private UISprite icon;
    private UILabel countLb;
    private List<UILabel> textLbList;
    private List<UILabel> numLbList;
    private UITable uiTable;
    private TweenPosition tweenPos;
    private TweenAlpha tweenAlpha;
    private Vector3 startPos;
    private Vector3 endPos;
    public int posIndex = 0;
    public float itemHeight = 55f;
    public PickupTipListItem() {
    }

    public PickupTipListItem(GameObject obj)
        : base(obj)
    { 
        
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        icon = GetChild("icon").GetComponent<UISprite>();
        countLb = GetChild("countLb").GetComponent<UILabel>();
        uiTable = GetChild("tableBox").GetComponent<UITable>();
        textLbList = new List<UILabel>();
        numLbList = new List<UILabel>();
        textLbList.Add(GetChild("tableBox/Label").GetComponent<UILabel>());
        numLbList.Add(GetChild("tableBox/countLb").GetComponent<UILabel>());
        
        tweenPos = gameObject.GetComponent<TweenPosition>();
        tweenAlpha = gameObject.GetComponent<TweenAlpha>();
        startPos = tweenPos.from;
        endPos = tweenPos.to;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        icon = null;
        countLb = null;
        textLbList = null;
        numLbList = null;
        tweenPos = null;
        tweenAlpha = null;
    }

    /// <summary>
    /// The fade-finished handler is attached only while the item is active, so the item hides
    /// itself after its tween and is then free for reuse; deactivation also resets posIndex.
    /// </summary>
    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            EventDelegate.Add(tweenAlpha.onFinished, onFinished);
        }
        else
        {
            posIndex = 0;
            EventDelegate.Remove(tweenAlpha.onFinished, onFinished);
        }
    }

    private void onFinished()
    {
        SetActive(false);
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is PickipTipVo)
        {
            SetActive(true);
            // Labels cloned for an earlier, longer message persist, so all are blanked first and
            // only the ones this message needs get text again.
            for (int i = 0; i < textLbList.Count; i++)
            {
                textLbList[i].text = string.Empty;
            }
            for (int j = 0; j < numLbList.Count; j++)
            {
                numLbList[j].text = string.Empty;
            }
            PickipTipVo info = (PickipTipVo)data;
            icon.spriteName = info.GetIcon();
            countLb.text = "+" + info.addNum;
            SetText(info.ToText());
            tweenPos.ResetToBeginning();
            tweenAlpha.ResetToBeginning();
            tweenPos.PlayForward();
            tweenAlpha.PlayForward();
        }
    }

    public void UpdatePos()
    {
        tweenPos.ResetToBeginning();
        tweenAlpha.ResetToBeginning();
        tweenPos.PlayForward();
        tweenAlpha.PlayForward();
    }

    /// <summary>
    /// Splits text into alternating non-number and number pieces; e.g. "speed 1.5x" gives "speed ",
    /// "1.5", "x". Group 0 covers the whole match, and the check index &lt;= nStartPos skips groups
    /// 1 and 2 that repeat it; unmatched groups have empty values and are skipped too. Text with no
    /// digits is returned as one piece.
    /// </summary>
    private List<string> SplitText(string text)
    {
        List<string> list = new List<string>();
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(\d+\.\d+)|(\d+)");
        int index = 0;
        int len = text.Length;
        if (regex.IsMatch(text))
        {
            System.Text.RegularExpressions.MatchCollection mc = regex.Matches(text, 0);
            foreach (System.Text.RegularExpressions.Match m in mc)
            {
                for (int i = 0; i < m.Groups.Count; i++)
                {
                    int nStartPos = m.Groups[i].Index;
                    string finded = m.Groups[i].Value;
                    if (!string.IsNullOrEmpty(finded) && index <= nStartPos)
                    {
                        if (index < nStartPos)
                        {
                            list.Add(text.Substring(index, nStartPos - index));
                        }
                        list.Add(finded);
                        index = nStartPos + finded.Length;
                    }
                }
            }
            if (index < len)
            {
                list.Add(text.Substring(index, len - index));
            }
        }
        else
        {
            list.Add(text);
        }
        return list;
    }

    /// <summary>
    /// Returns the label at that position, or clones the first label and appends it when the list
    /// is too short; the list must already hold at least one label.
    /// </summary>
    private UILabel GetLabel(List<UILabel> list, int index)
    {
        if (index < list.Count)
        {
            return list[index];
        }
        UILabel temp = CloneChild(list[0].gameObject).GetComponent<UILabel>();
        list.Add(temp);
        return temp;
    }

    private void SetText(string text)
    {
        List<string> list = SplitText(text);
        int num = 0;
        int index = 0;
        for (int i = 0; i < list.Count; i++)
        {
            string str = list[i];
            UILabel lb = null;
            // Pieces that MathUtil.IsNumber accepts use the number labels, the rest use the text
            // labels, each list filled from its own counter; objects are renamed by piece position
            // before the table is repositioned.
            if (MathUtil.IsNumber(str))
            {
                lb = GetLabel(numLbList, num++);
            }
            else
            {
                lb = GetLabel(textLbList, index++);
            }
            lb.text = str;
            lb.gameObject.name = "Label" + i;
        }
        uiTable.Reposition();
    }
}

public class PickupTipsPanel : Mediator 
{
    private UIGridItemList<PickupTipListItem> itemList;
    private PickupTipListItem sourceItem;

    public PickupTipsPanel()
    { 

    }

    public override void Init()
    {
        itemList = new UIGridItemList<PickupTipListItem>(GetChild("UIGrid"));
        for (int i = 0; i < itemList.Count; i++)
        {
            PickupTipListItem item = itemList.GetItemAt(i);
            item.SetActive(false);
        }
    }

    protected override void OnDispose()
    {
        itemList.Dispose();
        base.OnDispose();
        itemList = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        Singleton<EventManager>.Instance.AddEventListener("ShowPickupTip", OnOpenEvent);
    }

    protected override void OnHide()
    {
        base.OnHide();
        Singleton<EventManager>.Instance.RemoveEventListener("ShowPickupTip", OnOpenEvent);
    }

    void OnOpenEvent(object data, System.EventArgs args){
        bool isOK = true;
        // The search starts at index 1, so item 0 is never reused here; when no inactive item is
        // found, the data goes to itemList.AddData instead.
        for (int i = 1; i < itemList.Count; i++)
        {
            PickupTipListItem item = itemList.GetItemAt(i);
            if (!item.isActived)
            {
                item.SetData(data);
                isOK = false;
                break;
            }
        }
        if (isOK)
        {
            itemList.AddData(data);
        }
    }
}

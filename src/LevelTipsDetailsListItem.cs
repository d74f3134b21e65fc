/*
 * One row of a level result tip list. SetData takes an int array of index, rank, score and colour.
 * It writes the signed score in colour markup and shows the rank as a sprite or as text. It then
 * plays fade-and-slide tweens staggered by the row index. OnConfig records the resting positions
 * and adds four tween components, which every SetData call resets and replays.
 */
using UnityEngine;
using LitJson;

public class LevelTipsDetailsListItem : UIBaseItem
{
    UILabel label;
    UILabel valueLb;
    UISprite icon;

    //播放动画用
    private Vector3 labelPos;
    /// <summary>
    /// labelPos and valuePos are the positions captured in OnConfig. The position tweens always end
    /// at them, whatever offset they start from.
    /// </summary>
    private Vector3 valuePos;

    //渐现的动画
    private TweenAlpha tweenAlp1;
    //坐标动画
    private TweenPosition tweenPos1;

    //渐现的动画
    private TweenAlpha tweenAlp2;
    //坐标动画
    private TweenPosition tweenPos2;

    #region 构造函数

    public LevelTipsDetailsListItem()
        : base()
    {
    }

    public LevelTipsDetailsListItem( GameObject obj ):base(obj)
    {
    }

    #endregion


    #region 成员

    /// <summary>
    /// Text fallback for ranks 1 to 6. A rank above 6 that takes the text path indexes past the
    /// end.
    /// </summary>
    static string[] rankNameList = new string[] { 
        "第一名", "第二名", "第三名", "第四名", "第五名", "第六名"
    };

    /// <summary>
    /// Sprites for ranks 1 to 4, used only when the score is positive.
    /// </summary>
    static string[] spriteNameList = new string[] { 
        "j-diyi", "j-dier", "j-disan", "j-disi"
    };

    #endregion

    #region 方法

    protected override void OnConfig()
    {
        base.OnConfig();
        label = GetChild("Label").GetComponent<UILabel>();
        valueLb = GetChild("valueLb").GetComponent<UILabel>();
        // icon is bound only when Label has children; otherwise it stays null.
        if(label.transform.childCount > 0)
        {
            icon = GetChild("Label/rankIcon").GetComponent<UISprite>();
        }
        labelPos = label.transform.localPosition;        
        valuePos = valueLb.transform.localPosition;       


        // Tweens are added once here. SetData reuses them instead of adding new components for
        // each row.
        tweenAlp1 = label.gameObject.AddComponent<TweenAlpha>();
        tweenPos1 = label.gameObject.AddComponent<TweenPosition>();
        tweenAlp2 = valueLb.gameObject.AddComponent<TweenAlpha>();
        tweenPos2 = valueLb.gameObject.AddComponent<TweenPosition>();


    }

    protected override void OnDispose()
    {
        base.OnDispose();
        label = null;
        valueLb = null;
        icon = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        int[] showData = (int[])data;

        int index = showData[0];
        int rank = showData[1];
        int score = showData[2];

        // showData[3] is written as a six-digit hex colour tag. For example, score 5 with colour
        // 0xFF0000 gives "[FF0000]+5[-]". Zero becomes "+0", and a negative score keeps its own
        // minus sign.
        valueLb.text = string.Format("[{1:X6}]{0}[-]", (score<0?string.Empty:"+")+score.ToString(), showData[3]);

        // A rank of 0 or below leaves the label text and icon as they were.
        if (rank > 0)
        {
            // For example, rank 2 with score 8 shows the second sprite. Rank 2 with score 0 shows
            // the second entry of rankNameList instead.
            if (score > 0 && rank <= spriteNameList.Length)
            {
                label.text = string.Empty;
                icon.gameObject.SetActive(true);
                icon.spriteName = spriteNameList[rank - 1];
            }
            else
            {
                label.text = rankNameList[rank - 1];
                icon.gameObject.SetActive(false);
            }
        }
        //播放动画

        Vector3 labelStartPos = new Vector3(-120, 0, 0);
        Vector3 valueStartPos = new Vector3(-60, 0, 0);
        // For example, index 2 starts the label tweens at 1.0 s. The value tweens then start at
        // 1.35 s.
        float delay = index * 0.5f;
        float duration = 0.3f;
        //tween position
        tweenAlp1.delay = delay;
        tweenAlp1.duration = duration;
        tweenAlp1.from = 0f;
        tweenAlp1.to = 1f;
        tweenAlp1.ResetToBeginning();
        tweenAlp1.PlayForward();
        tweenPos1.delay = delay;
        tweenPos1.duration = duration;
        // The label slides in from 120 units to the left of its resting position while fading from
        // 0 to 1.
        tweenPos1.from = labelPos + labelStartPos;
        tweenPos1.to = labelPos;
        tweenPos1.ResetToBeginning();
        tweenPos1.PlayForward();

        // The value starts 0.35 s after the label, which is 0.05 s after the label's 0.3 s tween
        // ends. It runs for 0.15 s.
        delay += 0.35f;
        duration = 0.15f;
        //tween position
        tweenAlp2.delay = delay;
        tweenAlp2.duration = duration;
        tweenAlp2.from = 0f;
        tweenAlp2.to = 1f;
        tweenAlp2.ResetToBeginning();
        tweenAlp2.PlayForward();
        tweenPos2.delay = delay;
        tweenPos2.duration = duration;
        tweenPos2.from = valuePos + valueStartPos;
        tweenPos2.to = valuePos;
        tweenPos2.ResetToBeginning();
        tweenPos2.PlayForward();
    }

    #endregion
}

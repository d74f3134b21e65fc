/*
 * Fills a rank board from the server's grade ranking. DuanWeiRankView listens for the GetRank
 * event while its events are attached. When the result is an S2C25002, it clears the rows, clones
 * the row prefab under the grid for each entry, binds a DuanWeiRankItem to each clone and fills
 * it. It then resets the scrolling and the grid layout. Show and Hide both clear the rows, so the
 * board never keeps entries from an earlier opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class DuanWeiRankItem : UIBaseView
{
    UILabel rank;
    UISprite playerIcon;
    GameObject femaleIcon;
    GameObject maleIcon;
    UILabel playerName;
    UISprite duanWeiIcon;
    UILabel duanWeiname;
    UILabel starCount;
    /// <summary>
    /// Binds the row's widgets by name from its cloned GameObject and makes that object active.
    /// </summary>
    protected override void InitView()
    {
        base.InitView();
        rank = _opLogicBase.GetComponent<UILabel>("rank");
        playerIcon = _opLogicBase.GetComponent<UISprite>("playerIcon");
        femaleIcon = _opLogicBase.GetGameObject("femaleIcon");
        maleIcon = _opLogicBase.GetGameObject("maleIcon");
        playerName = _opLogicBase.GetComponent<UILabel>("playerName");
        duanWeiIcon = _opLogicBase.GetComponent<UISprite>("duanWeiIcon");
        duanWeiname = _opLogicBase.GetComponent<UILabel>("duanWeiname");
        starCount = _opLogicBase.GetComponent<UILabel>("starCount");
        DisplayObject.SetActive(true);
    }

    /// <summary>
    /// Icon 0 maps to index 0; other values wrap 1-based into the name array, so with 6 names icon
    /// 8 gives (8-1)%6 = 1. Sex 1 shows only the female icon, 0 only the male icon, and any other
    /// value hides both. The star label shows the stars within the level from MathUtil.GetLevel,
    /// not totalStar.
    /// </summary>
    public void FillData(uint rank,int icon, uint sex,string name,uint totalStar)
    {
        this.rank.text = rank.ToString();
        playerIcon.spriteName = CommonValue.randomIconNames[icon != 0 ? (icon - 1) % CommonValue.randomIconNames.Length : 0];
        femaleIcon.SetActive(sex == 1);
        maleIcon.SetActive(sex == 0);
        playerName.text = name;
        LevelConfig levelConfig;
        uint level, levelStar;
        MathUtil.GetLevel(totalStar, out level, out levelStar, out levelConfig);
        duanWeiIcon.spriteName = levelConfig.Icon ;
        duanWeiname.text = levelConfig.Name;
        starCount.text = levelStar.ToString();
    }

}

/// <summary>
/// 段位看板
/// </summary>
public class DuanWeiRankView : UIBaseView
{
    GameObject rankItemPrefab;
    UIGrid rankItemGrid;
    UIScrollView scrollView;
    /// <summary>
    /// Rows currently on the board, in server order; ClearAllRankItem empties it.
    /// </summary>
    List<DuanWeiRankItem> items;

	GameObject rankItemTG3;
    public DuanWeiRankView()
    {
    }

    protected override void InitView()
    {
        base.InitView();
        rankItemPrefab = _opLogicBase.GetGameObject("duanWeiSrollItemProp");
        rankItemGrid = _opLogicBase.GetComponent<UIGrid>("duanWeiGrid");
        scrollView = _opLogicBase.GetComponent<UIScrollView>("duanWeiScrollView");
        items = new List<DuanWeiRankItem>();
		rankItemTG3 = _opLogicBase.GetGameObject("rankItem3");
    }

    public override void Show(object arg = null)
    {
        base.Show(arg);
        ClearAllRankItem();
    }
    public override void Hide(object arg = null)
    {
        base.Hide(arg);
        ClearAllRankItem();

    }
    protected override void AddEvent()
    {
        base.AddEvent();
        Singleton<EventManager>.Instance.AddEventListener("GetRank", OnGetRankEventHandler);
    }
    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        Singleton<EventManager>.Instance.RemoveEventListener("GetRank", OnGetRankEventHandler);
    }
    /// <summary>
    /// Events whose args are not S2CEventArgs carrying an S2C25002 are ignored.
    /// </summary>
    private void OnGetRankEventHandler(object sender, EventArgs e)
    {
        if (e is S2CEventArgs)
        {
            if ((e as S2CEventArgs).Result is S2C25002)
            {
                S2C25002 data = (e as S2CEventArgs).Result as S2C25002;
                OnRankDataBack(data.grandRanks);
            }
        }
    }

    void OnRankDataBack(List<_GradeRank> grandRanks)
    {
        ClearAllRankItem();
        for (int i = 0; i < grandRanks.Count; ++i)
        {
            DuanWeiRankItem item = new DuanWeiRankItem();
            GameObject go =  NGUITools.AddChild(rankItemGrid.gameObject, rankItemPrefab);
            // The item gets its cloned GameObject before FillData writes to its widgets.
            item.SetDisplayObject(go);
            item.FillData(grandRanks[i].rank,(int)grandRanks[i].head, grandRanks[i].sex,grandRanks[i].username,grandRanks[i].star);
            items.Add(item);
        }
        // Once all rows are added, the scroll view returns to its start and the grid lays out the
        // new rows.
        scrollView.ResetPosition();
        rankItemGrid.Reposition();
    }

    void ClearAllRankItem()
    {
        // Rows are disposed from the last index down, so RemoveAt never shifts an entry that has
        // not been visited yet.
        for (int i = items.Count - 1; i >= 0; --i)
        {
            items[i].Dispose();
            items.RemoveAt(i);
        }
        items.Clear();
    }
}

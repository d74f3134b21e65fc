/*
 * Shows a level's icon, name and star row for a total star count. The constructor stores the game
 * object and child paths, which OnConfig resolves into the sprite, star label, item grid and
 * table. SetTotalStar converts the total through MathUtil.GetLevel into a level config and the
 * stars within that level, then fills the grid and labels and repositions the table.
 */
using UnityEngine;

public class LevelInfoBox : UIBaseItem
{
	protected string starUIName;
	protected string listUIName;

	protected UISprite		levelIcon;
	protected UILabel 		starLb;
	protected UIGridItemList<UIBaseItem>		itemList;
	protected UITable levelTable;
	public bool showStars = true;

	protected UILabel _levelLb;
	public UILabel levelLb{
		get{ 
			return _levelLb;
		}
		set{
			_levelLb = value;
		}
	}
	protected UILabel numLb;

	public LevelInfoBox() { }
	public LevelInfoBox(GameObject go, string starUIName="tableBox/starLb", string listUIName="tableBox/itemList")
	{
		this.starUIName			= starUIName;
		this.listUIName			= listUIName;
		gameObject				= go;
	}

	protected override void OnConfig()
	{
		base.OnConfig();

		levelIcon 	= gameObject.GetComponent<UISprite>();

		starLb = GetChild(starUIName).GetComponent<UILabel>();

		itemList		= new UIGridItemList<UIBaseItem>(GetChild(listUIName));
		levelTable  = GetChild("tableBox").GetComponent<UITable>();
	}
		
	protected override void OnDispose()
	{
		itemList.Dispose();
		base.OnDispose();
		levelIcon	= null;
		starLb	= null;
		itemList	= null;
		levelTable = null;
	}

	public override void SetData (object data)
	{
		base.SetData (data);
		// The data must be a boxed int, or the cast throws.
		SetTotalStar((int)data);
	}

	public void SetTotalStar(int total)
	{
		uint level;
		LevelConfig levelConfig;
		uint starInLevel;
		MathUtil.GetLevel((uint)total, out level, out starInLevel, out levelConfig);
		int stars = (int)starInLevel;//计算星星种类
		int len = (int)levelConfig.Stars;

		levelIcon.spriteName = levelConfig.Icon;

		string starNumStr = string.Empty;

		// With more stars in the level than grid slots, one slot is shown and the count becomes
		// text: Stars 8, 5 slots and 6 earned show one filled slot and the name followed by 6.
		if (len > itemList.Count)
        {
			len = 1;
			starNumStr = stars.ToString();
		}

		if (showStars) {
			if (!itemList.isActived)
				itemList.SetActive (true);
			for (int i = 0; i < itemList.Count; i++) {
				UIBaseItem item = itemList.GetItemAt (i);

				GameObject go = item.GetChild ("icon");
				// Slots below the earned count get a filled icon; slots past the level's star
				// count are hidden.
				go.SetActive(i < stars);

				item.SetActive (i < len);
			}
		} else {
			starNumStr = string.Empty;
		}	
        
        // Without a separate level label, name and count share starLb.
        if(levelLb == null){
			starLb.text		= string.Format("{0} {1}", levelConfig.Name, starNumStr);
		}else{
			levelLb.text = levelConfig.Name;
			starLb.text		= starNumStr;
		}

		levelTable.Reposition ();
	}
}

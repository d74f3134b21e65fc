/*
 * Fills one leaderboard row from a GameRankVo. It sets a signal sprite chosen by ping thresholds,
 * a name coloured by whether the row is the hero, a medal icon or a rank number, and a score.
 * OnConfig finds the child widgets and OnDispose releases them. Data of any other type hides the
 * row.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

public class GameRankListItem : UIBaseItem {
	private GameObject rankIcon;
	private UISprite rankIconSp;
	private UILabel rankLb;
	private UILabel nameLb;
    private UILabel scoreLb;
    private UISprite pingIcon;

    public GameRankListItem():base()
	{
        
	}
	
	public GameRankListItem(GameObject obj):base(obj)
	{
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		rankIcon = GetChild("rank/icon");
		rankIconSp = rankIcon.GetComponent<UISprite>();
		rankLb = GetChild("rank").GetComponent<UILabel>();
		nameLb = GetChild("name").GetComponent<UILabel>();
        scoreLb = GetChild("count").GetComponent<UILabel>();
        pingIcon = GetChild("pingIcon").GetComponent<UISprite>();
    }
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		rankIcon = null;
		rankLb = null;
		nameLb = null;
		scoreLb = null;
        pingIcon = null;
    }

    /// <summary>
    /// Index 0 colours the hero's name and index 1 colours everyone else's.
    /// </summary>
    Color[] nameColors = new Color[] { MathUtil.ToColor(0x25df12, 255), MathUtil.ToColor(0xdbeed9, 255)};
	public override void SetData (object data)
	{
		base.SetData (data);
		if( data is GameRankVo)
		{
			GameRankVo rankData = data as GameRankVo;
            // A negative ping hides the icon. Otherwise 0–99 gives the first sprite, 100–199 the
            // second and 200 or more the third. For example, 150 gives the second.
            if (rankData.ping >= 0)
            {
                pingIcon.gameObject.SetActive(true);
                string pingSpName = "z-xinhao-lv";
                if (rankData.ping >= 200)
                {
                    pingSpName = "z-xinhao-hong";
                }
                else if (rankData.ping >= 100)
                {
                    pingSpName = "z-xinhao-huang";
                }
                this.pingIcon.spriteName = pingSpName;
            }
            else
            {
                this.pingIcon.gameObject.SetActive(false);
            }
            
            if(rankData.isHero)
			{
				nameLb.color = nameColors[0];
			}
			else
			{
				nameLb.color = nameColors[1];
			}
			nameLb.text = rankData.name;

            // Ranks of 3 or below get an empty label and the icon. A rank of 0 or below also
            // passes this test but matches no case, so the icon keeps whatever sprite it last had.
            rankLb.text = rankData.rank <= 3 ? string.Empty : rankData.rank.ToString();
			scoreLb.text = rankData.score.ToString();

            rankIcon.SetActive((rankData.rank <= 3));
            if (rankData.rank <= 3)
            {
                switch (rankData.rank)
                {
                    case 1:
                        rankIconSp.spriteName = "z-huangguan";
                        break;
                    case 2:
                        rankIconSp.spriteName = "z-dier";
                        break;
                    case 3:
                        rankIconSp.spriteName = "z-disan";
                        break;
                }
            }
        }
		else
		{
			SetActive(false);
		}
	}

    /// <summary>
    /// A later SetData with a ping of zero or more shows the icon again.
    /// </summary>
    public void HidePing()
    {
        this.pingIcon.gameObject.SetActive(false);
    }

}

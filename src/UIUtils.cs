/*
 * Static helpers that fill NGUI widgets from game data: sprite names for sex and rank, a
 * color-tagged score label, and a head icon that is either set from cached user info or fetched
 * over HTTP first.
 */
using LitJson;
using UnityEngine;

public class UIUtils
{
    /// <summary>
    /// 设置性别
    /// </summary>
    public static void SetSex(UISprite sexIcon, int sex)
    {
        if (sexIcon != null)
        {
            // Only 1 selects the first sprite name; every other value, including 0, selects the
            // second.
            sexIcon.spriteName = (sex == 1 ? "g-nan" : "g-nv");
        }
    }

    /// <summary>
    /// 设置排名
    /// </summary>
    /// <param name="spriteNames">默认为 "z-huangguan", "z-dier", "z-dier"</param>
    public static void SetRank(UISprite rankSp, UILabel rankLb, int rank, string[] spriteNames = null)
    {
        if (rankSp == null)
        {
            return;
        }
        if (rankLb == null)
        {
            return;
        }
        if (rank == 1)
        {
            rankSp.gameObject.SetActive(true);
            // A custom array is indexed by rank - 1, so for rank 3 it needs at least three
            // entries.
            rankSp.spriteName = spriteNames != null ? spriteNames[rank - 1] : "z-huangguan";
            rankSp.MakePixelPerfect();
            rankLb.text = string.Empty;
        }
        else if (rank == 2)
        {
            rankSp.gameObject.SetActive(true);
            rankSp.spriteName = spriteNames != null ? spriteNames[rank - 1] : "z-dier";
            rankSp.MakePixelPerfect();
            rankLb.text = string.Empty;
        }
        else if (rank == 3)
        {
            rankSp.gameObject.SetActive(true);
            rankSp.spriteName = spriteNames != null ? spriteNames[rank - 1] : "z-dier";
            rankSp.MakePixelPerfect();
            rankLb.text = string.Empty;
        }
        else
        {
            // Rank 0, negative ranks and ranks above 3 all land here: sprite hidden and the number
            // shown, for example rank 4 shows "4".
            rankSp.gameObject.SetActive(false);
            rankLb.enabled = true;
            rankLb.text = rank.ToString();
        }
    }

    /// <summary>
    /// 设置房间得分
    /// <para>得分[ (本局总分-本局加分) | 本局加分 ]</para>
    /// </summary>
    public static void SetPlayRoomScore(UILabel scoreLb, int score, int round_add_score_sum)
    {
        if (scoreLb == null) { return; }

        int all = score;
        int add = score - round_add_score_sum;

        // The bracketed hex codes are NGUI color tags closed by [-]; the white base color leaves
        // them untinted.
        scoreLb.color = Color.white;
        // Example: score 120 and round_add_score_sum 100 give add 20, shown as 120 then (+20);
        // score 80 gives add -20, shown as (-20) in the other color, the minus coming from the
        // number itself.
        if (add >= 0)
        {
            scoreLb.text = "[439B9E]" + all + "[-][06CE80](+" + add + ")[-]";
        }
        else
        {
            scoreLb.text = "[439B9E]" + all + "[-][EF5378](" + add + ")[-]";
        }
    }

	public static void SetHead(string uid, HeadIconBox headIconBox)
	{
		UserInfoVo userInfoVo = UserInfoVo.GetData (uid);
		// Three cases: valid cached data is shown at once, a requestable record is fetched first,
		// and otherwise nothing happens.
		if (userInfoVo.IsValid ()) 
		{
			headIconBox.SetHeadId (userInfoVo.uid, userInfoVo.headIcon, userInfoVo.headImage, userInfoVo.headVer);
		} 
		else if (userInfoVo.IsCanRequest ()) 
		{
			// On result 1 the reply is parsed into the record looked up by its fid field, then the
			// box is refreshed from userInfoVo's fields.
			HttpCallBack httpReqCb =  delegate(JsonData json) {
				int result = int.Parse (json ["result"].ToString ());
				if (result == 1) 
				{
					UserInfoVo temp = UserInfoVo.GetData (json ["fid"].ToString ());
					temp.ParseJson (json);

					// 刷新
					headIconBox.SetHeadId (userInfoVo.uid, userInfoVo.headIcon, userInfoVo.headImage, userInfoVo.headVer);
				}
			};
			NetworkUpdater.Instance.HttpReqUserInfoByUID (httpReqCb, userInfoVo.uid);
		}
	}
}

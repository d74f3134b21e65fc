/*
 * End-of-match team result row. OnConfig binds the widgets and wires the follow button, the
 * guajiGo marker and its guajiTip. SetData fills the row from a TeamBattleReport: stats, the
 * own-row background, the guajiGo and godGo markers, and the medal and gold bean text for ranks 1
 * to 3. It also builds the name prefixed by the team name. It then loads user info from the cache
 * or by HTTP. UpdateVo sets the head icon and currUid, and shows the follow button only when the
 * relation is 0. The follow callback updates the cached relation, shows a message and re-enables
 * the button.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamEndRankItem : UIBaseItem
{
    #region 属性

    public HeadIconBox iconBox;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UILabel killLabel;
    public UILabel saveLabel;
    public UILabel deadLabel;
    public UILabel goldBeanLabel;
    public UIButton folowBtn;
    public UISprite icon;
    public UITexture iconTexture;
    /// <summary>
    /// Stays -1 until SetData runs. It is then used as an index into the team name list.
    /// </summary>
    int teamId = -1;
    /// <summary>
    /// Set in UpdateVo. The follow request sends it, and the follow button only becomes visible in
    /// UpdateVo.
    /// </summary>
    string currUid;
    UISprite rankSp_one;
    UISprite rankSp_two;
    UISprite rankSp_three;
    GameObject myBg;
    GameObject otherBg;
    GameObject guajiGo;
    GameObject guajiTip;
    GameObject godGo;
    /// <summary>
    /// Holds report.PlayerId so that SetData can look up the PlayerOL for the name.
    /// </summary>
    long robotId;

    #endregion

    #region 方法

    protected override void OnConfig()
    {
        base.OnConfig();
        nameLabel = GetChild("info/name").GetComponent<UILabel>();
        scoreLabel = GetChild("info/point").GetComponent<UILabel>();
        killLabel = GetChild("info/killcount").GetComponent<UILabel>();
        saveLabel = GetChild("info/save").GetComponent<UILabel>();
        deadLabel = GetChild("info/deadcount").GetComponent<UILabel>();
        goldBeanLabel = GetChild("info/goldcount").GetComponent<UILabel>();
        folowBtn = GetChild("info/followBt").GetComponent<UIButton>();
        rankSp_one = GetChild("info/rank/onesp").GetComponent<UISprite>();
        rankSp_two = GetChild("info/rank/twosp").GetComponent<UISprite>();
        rankSp_three = GetChild("info/rank/threesp").GetComponent<UISprite>();
        UIEventListener.Get(folowBtn.gameObject, true).onClick = OnAddFolow;
        iconTexture = GetChild("info/headImage").GetComponent<UITexture>();
        icon = GetChild("info/headIcon").GetComponent<UISprite>();
        guajiGo = GetChild("info/guaji");
        godGo = GetChild("info/god");
        // Wraps the sprite and texture pair. UpdateVo hands it the head data.
        iconBox = new HeadIconBox(icon, iconTexture);

        myBg = GetChild("heroBG");
        otherBg = GetChild("otherBG");
        guajiTip = GetChild("info/guajitip");
        UIEventListener.Get(guajiGo, true).onClick = ClickGuaji;
        // Pairs with ClickGuaji, which selects guajiTip; losing the selection hides the tip again.
        UIEventListener.Get(guajiTip, true).onSelect = SelectTip;

    }

    void OnAddFolow(GameObject go)
    {
        folowBtn.enabled = false;
        // The reply arrives in OnHttpFollowStateChanged, which reads currUid again.
        NetworkUpdater.Instance.HttpReqGetFollowAddGame(new HttpCallBack(this.OnHttpFollowStateChanged), currUid);
    }

    void OnHttpFollowStateChanged(LitJson.JsonData json)
    {
        UserInfoVo vo = UserInfoVo.GetData(currUid);
        // The server's relation is stored in the cache, and the button stays visible only if the
        // relation is still 0.
        vo.relation = int.Parse(json["relation"].ToString());
        UserInfoVo.UpdateRelation(vo);
        folowBtn.gameObject.SetActive(vo.relation == 0);
        // A message appears only when the relation is above 0. For example, bean 2 gives the text
        // with "+2", while bean 0 gives the plain success text.
        int bean = int.Parse(json["bean"].ToString());
        
        if (vo.relation > 0)
        {
            if (bean > 0)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("关注成功，金豆+{0}", bean), PopType.Common);
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("关注成功！", PopType.Common);
            }
        }

        folowBtn.isEnabled = true;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Hidden until UpdateVo decides, so a reused row never shows a stale follow button.
        folowBtn.gameObject.SetActive(false);
        TeamBattleReport report = (TeamBattleReport)data;
        scoreLabel.text = report.Score.ToString();
        killLabel.text = report.KillCount.ToString();
        deadLabel.text = report.DeadCount.ToString();
        saveLabel.text = report.accountInfo.Rescue.ToString();
        robotId = report.PlayerId;
        teamId = report.accountInfo.GroupId;
        
        // The row whose PlayerId matches the local player gets the heroBG background.
        if (LocalDataMgr.PlayerId == report.PlayerId)
        {
            myBg.SetActive(true);
            otherBg.SetActive(false);
        }
        else
        {
            myBg.SetActive(false);
            otherBg.SetActive(true);
        }
        
        // The cache is keyed by the PlayerId string. vo.IsValid below decides between cached data
        // and a request.
        UserInfoVo vo = UserInfoVo.GetData(report.PlayerId.ToString());
        CloseAllRankSp();
        guajiTip.SetActive(false);
        // guajiGo appears only when the report IsWithoutControl and LocalDataMgr.IsHero holds for
        // that player.
        if (report.IsWithoutControl() && LocalDataMgr.IsHero(report.PlayerId))
        {
            guajiGo.SetActive(true);
        }
        else
        {
            guajiGo.SetActive(false);
        }
        if (report.IsSuperGod())
        {
            godGo.SetActive(true);
        }
        else
        {
            godGo.SetActive(false);
        }
        // Ranks 1, 2 and 3 show "5", "4" and "3" beans, or "0" when IsWithoutControl. Any other
        // rank shows no medal, since CloseAllRankSp ran, and leaves goldBeanLabel's earlier text.
        switch (report.Rank)
        {
            case 1:
                if (report.IsWithoutControl())
                {
                    goldBeanLabel.text = "0";
                }
                else
                {
                    goldBeanLabel.text = "5";
                }

                rankSp_one.gameObject.SetActive(true);
                break;
            case 2:
                {
                    if (report.IsWithoutControl())
                    {
                        goldBeanLabel.text = "0";
                    }
                    else
                    {
                        goldBeanLabel.text = "4";
                    }

                    rankSp_two.gameObject.SetActive(true);
                }
                break;
            case 3:
                {
                    if (report.IsWithoutControl())
                    {
                        goldBeanLabel.text = "0";
                    }
                    else
                    {
                        goldBeanLabel.text = "3";
                    }

                    rankSp_three.gameObject.SetActive(true);
                }
                break;
        }
        PlayerOL p = Singleton<PlayerMgrOL>.Instance.GetPlayer(robotId);

        int id = teamId;
        string str = "[{0}]{1}";
        int teamNameId = Singleton<TeamModeDataMgr>.Instance.TeamNameId;
        List<string> nameList = TeamNameConfig.GetTeamNameConfig(teamNameId).teamNameList;
        // The team name is taken at index teamId and placed in brackets before the player name,
        // for example "[" + nameList[1] + "]" + the name for team 1.
        nameLabel.text = string.Format(str, nameList[id], p.DataModel.PlayerName);

        if (vo.IsValid())
        {
            UpdateVo(vo);
        }
        else
        {
            // Used when the cached info is not valid. The reply is handled by OnHttpResult.
            NetworkUpdater.Instance.HttpReqUserInfoByUID(new HttpCallBack(OnHttpResult), vo.uid);
        }
    }

    void CloseAllRankSp()
    {
        rankSp_one.gameObject.SetActive(false);
        rankSp_two.gameObject.SetActive(false);
        rankSp_three.gameObject.SetActive(false);
    }

    void OnHttpResult(LitJson.JsonData json)
    {
        // Only result 1 is handled. The vo is found by the reply's "fid", filled by ParseJson and
        // shown by UpdateVo. Other results leave the follow button hidden.
        int result = int.Parse(json["result"].ToString());

        if (result == 1)
        {
            UserInfoVo vo = UserInfoVo.GetData(json["fid"].ToString());
            vo.ParseJson(json);
            UpdateVo(vo);
        }
    }

    void UpdateVo(UserInfoVo vo)
    {
        // currUid takes real_uid, and that value is what the follow request sends.
        iconBox.SetHeadId(vo.real_uid, vo.headIcon, vo.headImage, vo.headImageVersion);
        int id = teamId;
        int teamNameId = Singleton<TeamModeDataMgr>.Instance.TeamNameId;
        currUid = vo.real_uid;
        // The follow button is shown only when the relation is 0, meaning not yet followed.
        if (vo.relation == 0)
        {

            folowBtn.gameObject.SetActive(true);
        }
        else
        {

            folowBtn.gameObject.SetActive(false);
        }
    }

    void ClickGuaji(GameObject go)
    {
        guajiTip.SetActive(true);
        // Making guajiTip the selected object means that selecting anything else calls SelectTip
        // with false, which hides it.
        UICamera.selectedObject = guajiTip;
    }

    void SelectTip(GameObject go, bool select)
    {
        if (!select)
        {
            guajiTip.SetActive(false);
        }
    }

    #endregion
}

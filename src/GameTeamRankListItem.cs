/*
 * Fills one row of a team ranking list from a GameRankVo. OnConfig binds the child labels and
 * SetData then runs once per row. SetData writes the team's display name, taken from the active
 * team-name config, along with its teammate count and its score. It colours the row green when the
 * team is the local player's team. OnDispose drops the widget references.
 */
using UnityEngine;
using LitJson;

public class GameTeamRankListItem : UIBaseItem
{
    GameObject rankIcon;

    UISprite rankIconSp;

    UILabel rankLb;
    UILabel nameLb;
    UILabel scoreLb;
    UILabel teamCountLb;
    private Color[] nameColors = new Color[2] { MathUtil.ToColor(0x25df12, 255), MathUtil.ToColor(0xdbeed9, 255) };

    public GameTeamRankListItem()
        : base()
    {
    }

    public GameTeamRankListItem( GameObject obj ):base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        rankIcon = GetChild("rank/icon");
        rankIconSp = rankIcon.GetComponent<UISprite>();
        rankLb = GetChild("rank").GetComponent<UILabel>();
        nameLb = GetChild( "name" ).GetComponent<UILabel>();
        scoreLb = GetChild(  "count" ).GetComponent<UILabel>();
        teamCountLb = GetChild("teamCount").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        rankIcon = null;
        rankLb = null;
        nameLb = null;
        scoreLb = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        GameRankVo vo = (GameRankVo)data;

        //武装组队名字的id
        int teamNameId = Singleton<TeamModeDataMgr>.Instance.TeamNameId;
        // vo.teamId is used directly as an index into teamNameList, so it must lie within that
        // list or the lookup throws.
        nameLb.text = TeamNameConfig.GetTeamNameConfig(teamNameId).teamNameList[vo.teamId];

        //正确的获取该队伍的人数
        teamCountLb.text = "(" + Singleton<PlayerMgrOL>.Instance.GetTeammateCount(vo.teamId) + ")";

        // Both branches set all three label colours, so a reused row never keeps the green tint
        // from an earlier team.
        if (vo.teamId == Singleton<PlayerMgrOL>.Instance.GetPlayer(LocalDataMgr.PlayerId).DataModel.TeamId)
        {
            nameLb.color = Color.green;
            scoreLb.color = Color.green;
            teamCountLb.color = Color.green;
        }
        else
        {
            scoreLb.color = Color.white;
            nameLb.color = Color.white;
            teamCountLb.color = Color.white;
        }

        scoreLb.text = vo.score.ToString();
    }

    public void HidePing()
    { 
        
    }
}

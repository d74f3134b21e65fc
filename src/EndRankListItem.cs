/*
 * One row of the end-of-match ranking list. SetData fills the labels, honor, highlight and
 * top-three sprites from a BattleReport. It shows cached user info for that player and requests it
 * over HTTP when the cache entry is not valid. A follow button, shown only while the relation is
 * 0, sends a follow request and applies the returned relation and bean reward.
 */
using UnityEngine;
using LitJson;

public class EndRankListItem : UIBaseItem
{
    private EasyToggle bgToggle;
    private EasyToggle rankToggle;
    private EasyToggle honorToggle;
    private UserInfoBox userInfoBox;
    private GameObject followBt;
    private UIButton followUIBn;
    private UILabel rankLb;
    private UILabel scoreLb;
    private UILabel killLb;
    private UILabel deadLb;
    private UILabel beanLb;
    private UILabel nickNamLb;
    private string currUid;

    public EndRankListItem() { }
    public EndRankListItem(GameObject obj) : base(obj)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        // Toggle order sets the indices used in SetData: background 0 for the local hero and 1 for
        // others, rank 0 to 2 for places 1 to 3, and honor 0 for MVP and 1 for the other honor.
        bgToggle = new EasyToggle();
        bgToggle.Add(GetChild("heroBG"));
        bgToggle.Add(GetChild("otherBG"));
        rankToggle = new EasyToggle();
        rankToggle.Add(GetChild("rankLb/onesp"));
        rankToggle.Add(GetChild("rankLb/twosp"));
        rankToggle.Add(GetChild("rankLb/threesp"));
        honorToggle = new EasyToggle();
        honorToggle.Add(GetChild("rankLb/mvpSp"));
        honorToggle.Add(GetChild("rankLb/godSp"));
        userInfoBox = new UserInfoBox(GetChild("userInfo"));
        followBt = GetChild("followBt");
        followUIBn = followBt.GetComponent<UIButton>();
        rankLb = GetChild("rankLb").GetComponent<UILabel>();
        scoreLb = GetChild("scoreLb").GetComponent<UILabel>();
        killLb = GetChild("killLb").GetComponent<UILabel>();
        deadLb = GetChild("deadLb").GetComponent<UILabel>();
        beanLb = GetChild("beanLb").GetComponent<UILabel>();
        nickNamLb = GetChild("nickNamLb").GetComponent<UILabel>();
    }
    protected override void OnDispose()
    {
        base.OnDispose();
        bgToggle.Dispose();
        rankToggle.Dispose();
        honorToggle.Dispose();
        userInfoBox.Dispose();
        bgToggle = null;
        rankToggle = null;
        userInfoBox = null;
        followBt = null;
        followUIBn = null;
        rankLb = null;
        scoreLb = null;
        killLb = null;
        deadLb = null;
        beanLb = null;
        nickNamLb = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        BattleReport br = data as BattleReport;
        currUid = br.PlayerId.ToString();

        // MVP wins over the other honor when both hold; -1 selects neither.
        if (br.IsMvp())
        {
            honorToggle.selectedIndex = 0;
        }
        else if (br.IsSuperGod())
        {
            honorToggle.selectedIndex = 1;
        }
        else
        {
            honorToggle.selectedIndex = -1;
        }

        if (LocalDataMgr.IsHero(br.PlayerId))
        {
            bgToggle.selectedIndex = 0;
        }
        else
        {
            bgToggle.selectedIndex = 1;
        }
        // Rank 1 selects index 0. Places above 3 give an index past the three sprites and show the
        // number in the label instead; for example, rank 5 gives index 4 and text 5.
        rankToggle.selectedIndex = br.Rank - 1;
        rankLb.text = br.Rank <= 3 ? string.Empty : br.Rank.ToString();
        scoreLb.text = br.Score.ToString();
        killLb.text = br.KillCount.ToString();
        deadLb.text = br.DeadCount.ToString();
        beanLb.text = br.GoldBean.ToString();

        UserInfoVo vo = UserInfoVo.GetData(currUid);
        UpdateData(vo);

        // Cached data is shown at once. When it is not valid, OnHttpResult caches the reply and
        // redraws the row.
        if (!vo.IsValid())
        {
            NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, currUid);
        }
        followUIBn.isEnabled = true;
    }

    private void OnHttpResult(JsonData json)
    {
        // Only result 1 is applied, and the reply's fid picks the cache entry to fill.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            var vo = UserInfoVo.GetData(json["fid"].ToString());
            vo.ParseJson(json);
            UpdateData(vo);
        }
    }

    protected void UpdateData(UserInfoVo vo)
    {
        userInfoBox.SetData(vo);
        followBt.SetActive(vo.relation == 0);
        nickNamLb.text = vo.nickName;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            // The click handler is hooked only while the item is active.
            UIEventListener.Get(followBt).onClick = OnFollowBtnClick;
        }
        else
        {
            UIEventListener.Get(followBt).onClick = null;
        }
    }

    private void OnFollowBtnClick(GameObject go)
    {
        // Disabled so that repeat clicks wait for the reply; it is re-enabled in
        // OnHttpFollowStateChanged.
        followUIBn.isEnabled = false;
        NetworkUpdater.Instance.HttpReqGetFollowAddGame(OnHttpFollowStateChanged, currUid);
    }

    private void OnHttpFollowStateChanged(JsonData json)
    {
        UserInfoVo data = UserInfoVo.GetData(currUid);
        // The returned relation is stored and cached, and a nonzero relation hides the button. On
        // a positive relation, the success message names the bean reward when it is above 0.
        data.relation = int.Parse(json["relation"].ToString());
        UserInfoVo.UpdateRelation(data);

        followBt.SetActive(data.relation == 0);
        int num = int.Parse(json["bean"].ToString());
        if (data.relation > 0)
        {
            if (num > 0) Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("关注成功，金豆+{0}", num), PopType.Common);
            else Singleton<PopMessageItemMgr>.Instance.ShowMsg("关注成功！", PopType.Common);
        }

        followUIBn.isEnabled = true;
    }
}

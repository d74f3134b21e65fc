/*
 * Fills one row of the end-of-round ranking list from a BattleReport. OnConfig looks up the child
 * widgets once, and SetData writes the rank, kills, deaths, scores and hang-up badge; for the
 * local hero on the final round it also computes the sweet reward stored in RoomModeData. Profile
 * data comes from the UserInfoVo cache and is refreshed by an HTTP request when the cached entry
 * is not valid. The follow button sends a follow request and stays disabled until the reply
 * arrives, and OnActive hooks and unhooks the click and select handlers.
 */
using UnityEngine;

public class EndRankRoomListItem : UIBaseItem
{
	private EasyToggle bgToggle;
	private EasyToggle rankToggle;
	private EasyToggle honorToggle;

	private UserInfoBox userInfoBox;
	private GameObject followBt;
	private UIButton followUIBn;

	private UILabel rankLb;
	private UILabel nickNamLb;
	private UILabel skillLb;
	private UILabel deathLb;
	private UILabel enterScoreLb;

	private UILabel beanLb;//金豆图标请使用GetChild
	private GameObject beanIcon;

	private UILabel rewardLb;//金豆图标请使用GetChild
	private GameObject rewardIcon;

	private GameObject guaji;//类似Vip标志

	private GameObject guajiTip;

	private string currUid;

    Color normalColor = new Color(0x43 / 255.0f, 0x9b / 255.0f, 0x9e / 255.0f);
	
	public EndRankRoomListItem()
	{
	}
	
	public EndRankRoomListItem(GameObject obj)
		: base(obj)
	{
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();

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
		nickNamLb = GetChild("nickNamLb").GetComponent<UILabel>();
		// Widget names do not match the field names: skillLb is the child scoreLb and shows the
		// kill count, deathLb is killLb and shows deaths, and enterScoreLb is deadLb and shows the
		// entry score.
		skillLb = GetChild("scoreLb").GetComponent<UILabel>();
		deathLb = GetChild("killLb").GetComponent<UILabel>();
		enterScoreLb = GetChild("deadLb").GetComponent<UILabel>();

		beanLb = GetChild("beanLb").GetComponent<UILabel>();
		beanIcon = GetChild("beanLb/icon");

		rewardLb = GetChild("pptLb").GetComponent<UILabel>();
		rewardIcon = GetChild("pptLb/icon");

		guaji = GetChild ("guaji");

		guajiTip = GetChild ("guajitip");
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
		skillLb = null;
		deathLb = null;
		enterScoreLb = null;
		beanLb = null;
        nickNamLb = null;
	}
	
	public override void SetData (object data)
	{
		base.SetData (data);
		
		BattleReport vo = data as BattleReport;
		currUid = vo.PlayerId.ToString();
		
		// Index -1 leaves no honor sprite selected; the hero row uses background 0 and other
		// players use background 1.
		honorToggle.selectedIndex = -1;
		if(LocalDataMgr.IsHero(vo.PlayerId))
		{
			bgToggle.selectedIndex = 0;
			if (RoomModeData.Instance.LocalGuaji || RoomModeData.Instance.realHang)
			{
				guaji.SetActive (true);
			}
			else
			{
				guaji.SetActive (false);
			}
		}
		else
		{
			bgToggle.selectedIndex = 1;
			guaji.SetActive (false);
		}
		
		// Ranks 1 to 3 select the sprite at Rank - 1 and leave the text empty; higher ranks show
		// the number instead.
		rankToggle.selectedIndex = vo.Rank - 1;
		rankLb.text = vo.Rank <= 3 ? string.Empty : vo.Rank.ToString();

        skillLb.text = vo.KillCount.ToString();
		deathLb.text = vo.DeadCount.ToString();

		// Outside the final round the bean icon, reward label and hang-up badge are hidden, even
		// on the hero row.
		if (vo.isFinal == false)
		{
			//金豆数=输赢金钱+投入金币-消耗金币
			int addEnterScore = RoomModeData.Instance.GetTotalEnterScore(vo.PlayerId);
			UIUtils.SetPlayRoomScore(beanLb, vo.Score, addEnterScore);
			enterScoreLb.text = ""+vo.enterScore;
            enterScoreLb.color = normalColor;


			beanIcon.SetActive(false);
			rewardLb.gameObject.SetActive (false);

			guaji.SetActive (false);
		}
		else
		{
			int addEnterScore = RoomModeData.Instance.GetTotalEnterScore(vo.PlayerId);
			UIUtils.SetPlayRoomScore(beanLb, vo.Score, addEnterScore);
            enterScoreLb.text = "" + vo.enterScore;
            enterScoreLb.color = normalColor;
            if (LocalDataMgr.IsHero(vo.PlayerId))
			{
				// The reward is computed only for a hero who did not hang up, but the hero's round
				// list is cleared on the final round either way.
				if (!RoomModeData.Instance.LocalGuaji && !RoomModeData.Instance.realHang) {
					int eggCount = 0;
					// GetIsMaster is called before isMaster is read, and its return value is
					// ignored.
					RoomModeData.Instance.GetIsMaster ();
					// The master bonus is 2, or 1 when only one slot is left under the cap of 6;
					// e.g. homeowner_sweet_num 5 gives 1 and 4 gives 2.
					if (RoomModeData.Instance.isMaster && RoomModeData.Instance.homeowner_sweet_num < 6) {
						int addSlow = 2;
                        if (6 - RoomModeData.Instance.homeowner_sweet_num < addSlow)
                        {
                            addSlow = 1;
                        }
						eggCount += addSlow;
					}
					//新加奖励
					int readyCount = AgainGameMgr.Instance.GetLocalPlayRound ().Count;//总局数
					int persentCount = 5;
					if (RoomModeData.Instance.TimeId == 2) {
						persentCount = 10;
					}
					// reachedCount is the number of rounds times 5, or times 10 when TimeId is 2.
					// Only the listed totals add sweets, each capped by what is left of 10.
					// Example: TimeId 2 with 3 rounds gives 30, worth up to 8; with time_sweet_num
					// 7 only 3 remain, so 3 are added.
					int reachedCount = persentCount * readyCount;//需要达到的次数
					int endingCount = 10 - RoomModeData.Instance.time_sweet_num;
					switch (reachedCount) {
					case 5:
						eggCount += 0;
						break;
					case 15:
						eggCount += (endingCount >= 4) ? 4: endingCount;
						break;
					case 25:
						eggCount += (endingCount >= 6) ? 6: endingCount;
						break;
					case 10:
						eggCount += (endingCount >= 2) ? 2: endingCount;
						break;
					case 30:
						eggCount += (endingCount >= 8) ? 8: endingCount;
						break;
					case 50:
						eggCount += (endingCount >= 10) ? 10: endingCount;
						break;
					}
					RoomModeData.Instance.getAwardSweetCount = eggCount;
				}
                AgainGameMgr.Instance.ClearLocalPlayRound();
            }
		}

		// The row is drawn from the cached profile at once; if that entry is not valid,
		// OnHttpResult redraws it when the reply arrives.
		UserInfoVo userInfoVo = UserInfoVo.GetData(currUid);

		UpdateData(userInfoVo);
		
		if(!userInfoVo.IsValid())
		{
			NetworkUpdater.Instance.HttpReqUserInfoByUID(new HttpCallBack(OnHttpResult), currUid);
		}
		
		followUIBn.isEnabled = true;
	}
	
	void OnHttpResult(LitJson.JsonData json)
	{
		// Only result 1 is applied, and the profile is looked up by the fid in the reply rather
		// than by currUid.
		int result = int.Parse(json["result"].ToString());
		if(result == 1)
		{
			UserInfoVo userInfoVo = UserInfoVo.GetData(json["fid"].ToString());
			userInfoVo.ParseJson(json);
			UpdateData(userInfoVo);
		}
	}
	
	protected void UpdateData(UserInfoVo vo)
	{
		userInfoBox.SetData(vo);
		
		// Follow is offered only while relation is 0.
		followBt.SetActive(vo.relation == 0);
        nickNamLb.text = vo.nickName;
	}
	
	protected override void OnActive(bool value)
	{
		base.OnActive(value);
		
		if(value)
		{
			UIEventListener.Get(followBt, true).onClick = OnFollowBtnClick;
			UIEventListener.Get (guaji, true).onClick = ClickGuaji;
			UIEventListener.Get (guajiTip, true).onSelect = SelectTip;
		}
		else
		{
			UIEventListener.Get(followBt, true).onClick = null;
			UIEventListener.Get (guaji, true).onClick = null;
			UIEventListener.Get (guajiTip, true).onSelect = null;
		}
	}
	
	void OnFollowBtnClick(GameObject go)
	{
		// The button stays disabled until OnHttpFollowStateChanged re-enables it, so repeated
		// clicks cannot send more requests in the meantime.
		followUIBn.isEnabled = false;
		NetworkUpdater.Instance.HttpReqGetFollowAddGame(new HttpCallBack(OnHttpFollowStateChanged), currUid);
	}
	
	void OnHttpFollowStateChanged(LitJson.JsonData json)
	{
		UserInfoVo userInfoVo = UserInfoVo.GetData(currUid);
		userInfoVo.relation = int.Parse(json["relation"].ToString());
		UserInfoVo.UpdateRelation(userInfoVo);
		
		followBt.SetActive(userInfoVo.relation == 0);
		
		int beanCount = int.Parse(json["bean"].ToString());
		
		// A positive relation means the follow succeeded; the message includes the bean reward
		// only when it is above zero.
		if(userInfoVo.relation > 0)
		{
			if(beanCount > 0)
			{
				Singleton<PopMessageItemMgr>.Instance.ShowMsg($"关注成功，金豆+{beanCount}", PopType.Common);
			}
			else
			{
				Singleton<PopMessageItemMgr>.Instance.ShowMsg("关注成功！", PopType.Common);
			}
		}
		
		followUIBn.isEnabled = true;
	}

	void ClickGuaji(GameObject go)
	{
		guajiTip.SetActive (true);
		// Selecting the tip lets SelectTip hide it when focus moves elsewhere, because NGUI then
		// calls onSelect with false.
		UICamera.selectedObject = guajiTip;
	}

	void SelectTip(GameObject go,bool select)
	{
		if (!select) {
			guajiTip.SetActive (false);
		}
	}
}

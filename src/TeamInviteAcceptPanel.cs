/*
 * Shows a team invite from another player and lets the local player accept or decline it. ShowUI
 * reads the inviter's id from TeamModeDataMgr and looks up the cached UserInfoVo. It fills the
 * name, level and head icon at once, or after an HTTP user-info request when the cached data is
 * not valid. Accepting closes the panel and, unless a game stage is already running, asks to join
 * the group room with the id and token stored in TeamModeDataMgr.
 */
using System;
using grouproom;
using LitJson;


public class TeamInviteAcceptPanel : Mediator
{
    public UnityEngine.GameObject yesBtn;
    public UnityEngine.GameObject noBtn;
    public HeadIconBox iconBox;
    public UISprite sex;
    public UILabel nameLabel;
    public UIStarGrid starGrid;
    public UISprite levelSp;
    public UILabel levelName;
    GameCtrlBase voiceProto = new GameCtrlBase();

    public override void Init()
    {
        base.Init();
        noBtn = GetChild("root/no");
        yesBtn = GetChild("root/yes");
        UIEventListener.Get(yesBtn).onClick = OnYes;
        UIEventListener.Get(noBtn).onClick = OnNo;

        UISprite icon = GetChild("root/icon").GetComponent<UISprite>();
        UITexture iconTexture = GetChild("root/iconTexture").GetComponent<UITexture>();
        nameLabel = GetChild("root/name").GetComponent<UILabel>();
        starGrid = new UIStarGrid(GetChild("root/startGrid"), GetChild("root/star"));
        iconBox = new HeadIconBox(icon, iconTexture);
        sex = GetChild("root/sex").GetComponent<UISprite>();
        levelSp = GetChild("root/level").GetComponent<UISprite>();
        levelName = GetChild("root/levelName").GetComponent<UILabel>();
    }


    private void OnYes(UnityEngine.GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamInviteAcceptPanel);
        var state = Singleton<GameStageMachine>.Instance.IsInGameStage();
        // The panel is already closed here, so when a game is running the invite is dropped
        // without a request.
        if (state)
        {
            return;
        }
        voiceProto.SendProtocol(new msg.GoGroupRoomReq { GroupRoomId = Singleton<TeamModeDataMgr>.Instance.GroupRoomId, Token = Singleton<TeamModeDataMgr>.Instance.GroupRoomToken });
    }

    private void SetData(UserInfoVo vo)
    {
        if (vo != null)
        {
            if (vo.IsValid())
            {
                UpdateVo(vo);
            }
            else
            {
                // The reply arrives in OnHttpResult, which fills the panel only when result is 1.
                NetworkUpdater.Instance.HttpReqUserInfoByUID(new HttpCallBack(OnHttpResult), vo.uid);
            }
        }
    }

    private void OnHttpResult(JsonData json)
    {
        var result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The reply is parsed into the cache entry for its "fid" before it is shown, so later
            // lookups see the same data.
            var data = UserInfoVo.GetData(json["fid"].ToString());
            data.ParseJson(json);
            UpdateVo(data);
        }
    }

    private void UpdateVo(UserInfoVo vo)
    {
        nameLabel.text = vo.userName;
        uint starInLevel;
        uint level;
        LevelConfig levelConfig;
        // The grid shows starInLevel out of the level's levelConfig.Stars, and the name and icon
        // come from the returned LevelConfig.
        MathUtil.GetLevel((uint)vo.star, out level, out starInLevel, out levelConfig);
        // The level name, icon and star total all come from the LevelConfig that GetLevel returns
        // for the star count.
        levelName.text = levelConfig.Name;
        levelSp.spriteName = levelConfig.Icon;
        starGrid.SetStarCount((int)starInLevel, (int)levelConfig.Stars);
        iconBox.SetHeadId(vo.uid.ToString(), vo.headIcon, vo.headImage, vo.headImageVersion);
    }

    private void OnNo(UnityEngine.GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamInviteAcceptPanel);
    }

    public override void ShowUI(string uiName, Object arg = null)
    {
        base.ShowUI(uiName, arg);
        Singleton<TeamModeDataMgr>.Instance.isAcceptPanelShow = false;
        long fid = Singleton<TeamModeDataMgr>.Instance.invitePlayerId;
        // If GetData returns null, SetData does nothing and the fields keep their previous
        // contents.
        SetData(UserInfoVo.GetData(fid.ToString()));
    }

    void OnInviteTimeOut()
    {
        OnNo(null);
    }

    protected override void OnShow()
    {
        // The message tip sound plays every time the panel is shown.
        SoundManager.instance.PlayEffectSound(SoundType.MessageTip);
        base.OnShow();
    }
    protected override void OnHide()
    {
        base.OnHide();
    }
    protected override void OnDispose()
    {
        base.OnDispose();
    }
}

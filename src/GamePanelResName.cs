/// <summary>
/// Holds the panel names that UIManager.ShowUI and CloseUI are called with, as EndPanel,
/// GetCodePanel1, GetCodePanel2 and GuidePanel do. Each value is spelled the same as its field
/// name. Because they are static readonly rather than const, callers read them at run time instead
/// of having the text copied in.
/// </summary>
public class GamePanelResName
{
	public static readonly string LoginPanel				    = "LoginPanel";						//登录界面
	public static readonly string BattlePanel					= "BattlePanel";					//战斗界面
	public static readonly string DeadPanel						= "DeadPanel";						//死亡界面
	/// <summary>
	/// EndPanel closes itself with this key before it changes stage, both from its back button and
	/// from its play-again button.
	/// </summary>
	public static readonly string EndPanel						= "EndPanel";						//结束界面
    public static readonly string EndPanelOL                    = "EndPanelOL";
	/// <summary>
	/// EndPanel's play-again button shows this panel, and the dialog handler in EndPanel closes it
	/// again after a network failure.
	/// </summary>
	public static readonly string LoadingPanel					= "LoadingPanel";					//加载界面
	public static readonly string RankPanel						= "RankPanel";						//个人排行界面
	public static readonly string UserPanel						= "UserPanel";						//个人界面
	public static readonly string RegisterPanel					= "RegisterPanel";					//注册界面

	/// <summary>
	/// The text after each field is the panel's description; the value is the only thing the UI
	/// manager receives.
	/// </summary>
	public static readonly string DialogPanel					= "DialogPanel";					//对话框界面

    public static readonly string ConfirmPanel = "ConfirmPanel";					    //确认界面
    public static readonly string SecurityPanel = "SecurityPanel";						//密保界面
    public static readonly string OperationTipsPanel = "OperationTipsPanel";				//操作提示界面

    public static readonly string ChangeBindPanel = "ChangeBindPanel";
    /// <summary>
    /// GetCodePanel1 and GetCodePanel2 form a two-step pair. Panel 1 opens panel 2 with a string
    /// array, and panel 2's back button reopens panel 1 with the stored target name.
    /// </summary>
    public static readonly string GetCodePanel1 = "GetCodePanel1";
	public static readonly string GetCodePanel2 = "GetCodePanel2";
    public static readonly string ChangeNamePanel = "ChangeNamePanel";
    public static readonly string ChangePasswordPanel = "ChangePasswordPanel";
    public static readonly string PhotoPanel = "PhotoPanel";
    public static readonly string NewLoginPanel = "NewLoginPanel";
    public static readonly string LevelTipsPanel = "LevelTipsPanel";
    public static readonly string RankTipsPanel = "RankTipsPanel";
    public static readonly string OperatingPanel = "OperatingPanel";

    public static readonly string ResLoadingPanel = "ResLoadingPanel";

    public static readonly string PolicyPanel = "PolicyPanel";
    public static readonly string NoticePanel = "NoticePanel";
    public static readonly string CombatGainsPanel = "CombatGainsPanel";
    public static readonly string LevelDescriptionPanel = "LevelDescriptionPanel";
    /// <summary>
    /// GuidePanel closes itself through this key from both its close button and its background.
    /// </summary>
    public static readonly string GuidePanel = "GuidePanel";

    public static readonly string PersonalCenterPanel = "PersonalCenterPanel";
    public static readonly string UserInfoPopPanel = "UserInfoPopPanel";
    /// <summary>
    /// EndPanel shows this panel with a DialogViewData argument when the play-data request returns
    /// null.
    /// </summary>
    public static readonly string MiniDialogPopPanel = "MiniDialogPopPanel";
    public static readonly string BigDialogPopPanel = "BigDialogPopPanel";
	public static readonly string GameDialogPopPanel = "GameDialogPopPanel";
    public static readonly string LikeCheckPopPanel = "LikeCheckPopPanel";
    public static readonly string HeadIconsPopPanel = "HeadIconsPopPanel";
    public static readonly string PaoPaoHelpPopPanel = "PaoPaoHelpPopPanel";
    public static readonly string UploadPicturePopPanel = "UploadPicturePopPanel";
    public static readonly string RecordVoicePopPanel = "RecordVoicePopPanel";
    public static readonly string MessageReportPopPanel = "MessageReportPopPanel";
    public static readonly string MessageHelpPopPanel = "MessageHelpPopPanel";
    public static readonly string RemarkEditPopPanel = "RemarkEditPopPanel";
    public static readonly string RelationPanel = "RelationPanel";
    public static readonly string FindFriendPopPanel = "FindFriendPopPanel";
    public static readonly string TechniqueScoreHelpPopPanel = "TechniqueScoreHelpPopPanel";
    public static readonly string AddressBookPopPanel = "AddressBookPopPanel";
    public static readonly string MagicRoomPanel = "MagicRoomPanel";
    public static readonly string MagicRoomGoodsPopPanel = "MagicRoomGoodsPopPanel";

    public static readonly string SignPanel = "SignPanel";
    public static readonly string SignByMoneyPopPanel = "SignByMoneyPopPanel";
    public static readonly string SignGotAwardPopPanel = "SignGotAwardPopPanel";
    public static readonly string SignAccumulativeAwardPanel = "SignAccumulativeAwardPanel";
    
    public static readonly string MoneyContentPopPanel = "MoneyContentPopPanel";

    public static readonly string PaoPaoTangPanel = "PaoPaoTangPanel";

    public static readonly string InvitePhoneUserPanel = "InvitePhoneUserPanel";
    public static readonly string AchievementPanel = "AchievementPanel";

    public static readonly string PickupTipsPanel = "PickupTipsPanel";
    public static readonly string ActivityPanel = "ActivityPanel";
    public static readonly string Activity2Panel = "Activity2Panel";
    public static readonly string Activity3Panel = "Activity3Panel";

    public static readonly string TeamModePanel = "TeamModePanel";

	public static readonly string OnlineStartPanel			 = "OnlineStartPanel";
	public static readonly string OnlineContinuePanel		    = "OnlineContinuePanel";
	public static readonly string OnlineGamePanel			    = "OnlineGamePanel";
	public static readonly string GameDebugPanel			    = "GameDebugPanel";

	public static readonly string RoomModePanel 			    = "RoomModePanel";
	public static readonly string RoomCreatePanel			    = "RoomCreatePanel";
	public static readonly string RoomReadyPanel			    = "RoomReadyPanel";
	public static readonly string JoystickPanel 			    = "JoystickPanel";
	public static readonly string RoomNumInputPanel 		    = "RoomNumInputPanel";
	/// <summary>
	/// EndPanelOLRoom and EndPanelOL are different strings from EndPanel, so each names its own
	/// panel in ShowUI and CloseUI calls.
	/// </summary>
	public static readonly string EndPanelOLRoom			   	= "EndPanelOLRoom";
	public static readonly string WaitingPlayRoomPanel 	        = "WaitingPlayRoomPanel";
	public static readonly string PlayRoomContinuePanel 	    = "PlayRoomContinuePanel";
    public static readonly string MailPanel                     = "MailPanel";
    public static readonly string MailPopPanel                  = "MailPopPanel"; 

    public static readonly string TeamRoomModePanel 			= "TeamRoomModePanel";
    public static readonly string TeamInvitePanel 				= "TeamInvitePanel";
    /// <summary>
    /// Fields are grouped only by blank lines. Adding a panel means adding a field here and using
    /// that field wherever the panel is opened or closed, so the strings cannot drift apart.
    /// </summary>
    public static readonly string TeamEndPanel			   	    = "TeamEndPanel";
    public static readonly string TeamInviteAcceptPanel	        = "TeamInviteAcceptPanel";
    public static readonly string TeamGameContinuePanel 	    = "TeamGameContinuePanel";
    public static readonly string TeamMatchPanel 	            = "TeamMatchPanel";
    
}

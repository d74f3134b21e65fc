/// <summary>
/// class   GameDialogPopPanel
/// brief	游戏中的对话框(恢复比赛等)：与 BigDialogPopPanel 相同，预制体的层级在战斗界面之上
/// </summary>
public class GameDialogPopPanel : BigDialogPopPanel
{
	public GameDialogPopPanel() { }
}

/// <summary>
/// class   TechniqueScoreHelpPopPanel
/// brief	技术评分帮助弹窗：与留言帮助弹窗相同，只是界面不同
/// </summary>
public class TechniqueScoreHelpPopPanel : MessageHelpPopPanel
{
}

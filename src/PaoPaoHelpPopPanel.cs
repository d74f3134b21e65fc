/// <summary>
/// class   PaoPaoHelpPopPanel
/// brief	泡泡号帮助弹窗：与留言帮助弹窗相同，只是界面不同
/// </summary>
public class PaoPaoHelpPopPanel : MessageHelpPopPanel
{
}

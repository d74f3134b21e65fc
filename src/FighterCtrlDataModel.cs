/// <summary>
/// Carries one control action string, null until set; Buff fills it with BuffAction's number as
/// text.
/// </summary>
public class FighterCtrlDataModel
{
	public FighterCtrlDataModel()
	{
		m_ctrlAction = null;
	}
	public string m_ctrlAction { get; set; }
}

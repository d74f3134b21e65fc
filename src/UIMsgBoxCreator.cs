/// <summary>
/// this class is a msgBox contain some info 
/// </summary>
public class ConfirmMsg
{
	/// <summary>
	/// Default button text used when none is given.
	/// </summary>
	public string buttonLabel = "确认";

	public string text;
	public ConfirmToDo ToDo;
}
/// <summary>
/// Dialog text with the action run after it.
/// </summary>
public class DialogMsg
{
	public string DialogDes;
	public DialogToDo ToDo;
}

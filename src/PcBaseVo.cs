/// <summary>
/// One row of a profile's record list: a caption, its value as text, and how the value is shown
/// (0 and 1: as text; 2: the value is a star total, shown as the rank icon with its stars).
/// </summary>
public class PcBaseVo
{
	public string name;
	public string value;
	public int type;

	public PcBaseVo(string name, string value, int type)
	{
		this.name = name;
		this.value = value;
		this.type = type;
	}
}

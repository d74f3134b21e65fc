/// <summary>
/// 字符串工具
/// </summary>
public class StringUtil
{
	/// <summary>
	/// null 或空串
	/// </summary>
	public static bool IsEmpty(string str)
	{
		return string.IsNullOrEmpty(str);
	}
}

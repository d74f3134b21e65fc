/// <summary>
/// 短域名信息反馈函数
/// </summary>
public class ShortUrlDataVO  {
    /// <summary>
    /// Plain data holder for a short link, its long link and a type string.
    /// </summary>
    public string url_short;
    public string url_long;
    public string type;
}

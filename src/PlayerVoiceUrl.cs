/// <summary>
/// Pairs a numeric id with a URL string.
/// </summary>
public class PlayerVoiceUrl
{
    public long id;
    public string url;
}

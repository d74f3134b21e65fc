/// <summary>
/// One Key/Value row of a key-value config table (GameConfig, GameClientConfig).
/// </summary>
public class KeyValueVo
{
    public string Key;
    public string Value;
}

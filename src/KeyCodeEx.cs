/// <summary>
/// 方向键的记录码(JoyStickMgr记录按下的方向键，最后按下的生效)，数值同KeyCode的字母键
/// </summary>
public enum KeyCodeEx
{
    /// <summary>
    /// 97 is 'a', so each value is its lowercase letter's character code.
    /// </summary>
    KEY_A = 97,
    KEY_D = 100,
    KEY_S = 115,
    KEY_W = 119,
}

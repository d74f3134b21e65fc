/// <summary>
/// 冷却倒计时(秒)：Tick每帧扣时间，Reset重新开始
/// </summary>
public class CountDown
{
    private float total;
    private float left;

    public CountDown(float total)
    {
        this.total = total;
    }

    /// <summary>
    /// left starts at 0, so Tick does nothing until Reset; it stops at 0 and never goes negative.
    /// </summary>
    public void Tick(float deltaTime)
    {
        if (left > 0)
        {
            left = left > deltaTime ? left - deltaTime : 0;
        }
    }

    public void Reset()
    {
        left = total;
    }
}

using UnityEngine;

/// <summary>
/// Explode 的数值模型。Mono层的Explode需要引用它。
/// </summary>
public class ExplodeDataModel
{
    /// <summary>
    /// Not set by the constructor; the caller assigns it.
    /// </summary>
    public BombFxConfig fxInfo = null;
    public ExplodeDataModel(int x, int z)
    {
        CellX = x;
        CellZ = z;
        // An explosion stays for a fixed 0.7 seconds.
        LeftTime = 0.7f;
    }

    /// <summary>
    /// 爆炸所在的X坐标
    /// </summary>
    public int CellX { get; private set; }

    /// <summary>
    /// 爆炸所在的Z坐标
    /// </summary>
    public int CellZ { get; private set; }

    /// <summary>
    /// 爆炸距离消失的剩余时间。秒
    /// </summary>
    public float LeftTime { get; set; }

    public string ModelName { get; set; }
}

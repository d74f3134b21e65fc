/// <summary>
/// 进入战斗时写入 LocalDataMgr.isOnlineMode 的玩法编号（int），与 SocketInfo 的连接编号一致
/// </summary>
public static class PlayMode
{
    public const int NORMAL = 1;    //快速匹配
}

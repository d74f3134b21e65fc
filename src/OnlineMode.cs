/// <summary>
/// 联机模式，数值与 SocketInfo 的房间连接编号一致（与 LocalDataMgr.isOnlineMode 比较）
/// </summary>
public enum OnlineMode
{
    Normal = 1,     //快速匹配
    Team = 3,       //分组
}

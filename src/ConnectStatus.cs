/// <summary>
/// 房间连接状态，对应 SocketInfo.status：不在匹配或对局中（MatchStatus.None）就是没有房间连接。
/// </summary>
public static class ConnectStatus
{
	public const MatchStatus DisConnected = MatchStatus.None;
}

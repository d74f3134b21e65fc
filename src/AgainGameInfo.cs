/// <summary>
/// 一个未结束的对局：本地房间类型与重连用的服务器信息
/// </summary>
public class AgainGameInfo
{
    public LocalRoomType roomType;
    public msg.ServerInfo roomInfo;
}

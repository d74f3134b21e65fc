/// <summary>
/// Friend entry with user id, relation, profile, star and online status. The relation codes 0 to 4
/// are listed beside the field.
/// </summary>
public class MyFriendJsonInfo
{
    public long fid;      // 好友UserID
    public int relation;       // 0不是好友 1是好友 2等待同意
    // 3请求添加对方为好友 4他人请求添加本人为好友(targetid should be UserID)
    public string username;    // 好友NickName
    public int sex;            // 性别
    public int head;           // 头像ID
    public int head_image;      //头像ID是图片类型 区分是本地XML头像还是自定义头像
    public int head_image_version;  //头像版本不能为空
    public int star;           // 星级 
    public int status;        // 在线状态1在线0离线
    public int status_time;   // 上次在线时间 yy/mm/dd hh:mm:ss
    public int time;
}

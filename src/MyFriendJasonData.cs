using System.Collections.Generic;

/// <summary>
/// 组队好友列表的一页(get_both_follow_list_by_team / _online)
/// </summary>
public class MyFriendJasonData
{
    public int result;
    public int page;
    public List<MyFriendjasonInfo> list = new List<MyFriendjasonInfo>();
}

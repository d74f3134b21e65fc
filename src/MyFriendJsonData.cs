/*
 * Holds one page of a reply: result code, page number and entries.
 */
using System.Collections.Generic;

/// <summary>
/// 组队好友列表的一页(get_both_follow_list_by_team / _online)
/// </summary>
public class MyFriendJsonData
{
    public int result;
    public int page;
    public List<MyFriendJsonInfo> list = new List<MyFriendJsonInfo>();
}

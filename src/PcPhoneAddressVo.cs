/*
 * Holds one address-book contact and, once the server has matched its phone number, the registered
 * user behind it. ParseText fills name and number from the device text, ParseJson adds the account
 * fields, and IsRegistered tells the two apart by whether uid was set.
 */
using System.Text;
using LitJson;

/// <summary>
/// 通讯录中的一个联系人，以及服务端按手机号查到的注册用户信息
/// </summary>
public class PcPhoneAddressVo
{
    public string name;             //通讯录里的名字
    public string phoneNumber;      //手机号(只含数字)
    public string uid;              //已注册时的用户id，未注册为空
    public string username;         //已注册时的用户名
    public int headIcon;
    public int headImage;
    public int imageVersion;
    public int status = -1;         //邀请奖励：-1 对方未注册，0 可领取，1 已领取
    public bool isInvited;          //是否已发过邀请短信
    public bool isValid = true;     //重复的号码为无效数据

    /// <summary>
    /// 解析通讯录的一项 "名字,号码"(ImplUtil.GetAddressBook 以 ';' 分隔各项)。
    /// 号码只留数字，去掉国家码 86；没有号码时 phoneNumber 为空。
    /// </summary>
    public void ParseText(string text)
    {
        // For "Ann,+86 138-0000-0000" the last comma splits it: name "Ann", digits
        // "8613800000000", 13 long with 86 first, so the number becomes "13800000000". With no
        // comma, index is -1, the whole text is scanned and the name falls back to the number.
        int index = text.LastIndexOf(',');
        name = index < 0 ? string.Empty : text.Substring(0, index).Trim();
        StringBuilder sb = new StringBuilder();
        foreach (char c in text.Substring(index + 1))
        {
            if (c >= '0' && c <= '9')
            {
                sb.Append(c);
            }
        }
        phoneNumber = sb.ToString();
        if (phoneNumber.Length == 13 && phoneNumber.StartsWith("86"))
        {
            phoneNumber = phoneNumber.Substring(2);
        }
        if (string.IsNullOrEmpty(name))
        {
            name = phoneNumber;
        }
    }

    /// <summary>
    /// get_pim_all_list 的一项：phone uid username head head_image head_image_version
    /// </summary>
    public void ParseJson(JsonData json)
    {
        uid = json["uid"].ToString();
        username = json["username"].ToString();
        headIcon = int.Parse(json["head"].ToString());
        headImage = int.Parse(json["head_image"].ToString());
        imageVersion = int.Parse(json["head_image_version"].ToString());
    }

    /// <summary>
    /// 对方已经注册过，邀请不再有效
    /// </summary>
    public bool IsRegistered()
    {
        return !string.IsNullOrEmpty(uid);
    }
}

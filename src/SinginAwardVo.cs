/*
 * Parses a reward text into type and number pairs. SinginAwardBaseVo holds the resulting list for
 * each sign-in row.
 */
using System.Collections.Generic;

/// <summary>
/// 一项签到奖励：type 1 金豆，其它为泡泡糖
/// </summary>
public class SinginAwardVo
{
    public int type;
    public int number;
    /// <summary>
    /// 领奖弹窗的标题前缀，空则用默认标题
    /// </summary>
    public string tipText;

    /// <summary>
    /// 解析 "类型:数量,类型:数量"，如 "1:10,2:5"
    /// </summary>
    public static List<SinginAwardVo> ParseList(string text)
    {
        List<SinginAwardVo> list = new List<SinginAwardVo>();
        // Empty text splits into one empty piece, which the check below skips. "" therefore gives
        // an empty list, and a trailing comma is harmless.
        string[] arr = text.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            if (string.IsNullOrEmpty(arr[i]))
                continue;
            string[] pair = arr[i].Split(':');
            SinginAwardVo vo = new SinginAwardVo();
            // A piece without ":" has no pair[1] and throws IndexOutOfRangeException.
            vo.type = int.Parse(pair[0]);
            vo.number = int.Parse(pair[1]);
            list.Add(vo);
        }
        return list;
    }
}

/// <summary>
/// 带一组奖励的数据(每日签到、累计签到)，领奖弹窗按列表逐个展示
/// </summary>
public class SinginAwardBaseVo
{
    /// <summary>
    /// Initialised so a row's list is never null, even before ParseList assigns one.
    /// </summary>
    public List<SinginAwardVo> awardList = new List<SinginAwardVo>();
}

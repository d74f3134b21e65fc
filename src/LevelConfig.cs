/*
 * Loads rank levels into a static table keyed by Id and finds the level whose star range holds a
 * given star count. Each row's BaseStars and UpStars become the protected bounds that
 * GetDataByStar checks.
 */
using System.Collections.Generic;
using System.Xml;


public class LevelConfig
{
    public static readonly string urlKey = "LevelConfig";

    public int Id;
    public string Name;
    public string Icon;
    public uint Stars;
    public string Desc1;//【段位区间】
    public string Desc2;//【符号说明】
    public int WinRank;//胜利奖励物品id|持续时间
    public int LostRank;//失败惩罚物品id|持续时间
    public int lev;//等级

    protected int baseStars;
    protected int upStars;

    static Dictionary<int, LevelConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, LevelConfig>();

        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
                foreach (XmlElement ele in nodeList)
                {
                    LevelConfig vo = new LevelConfig();
                    vo.Id = int.Parse(ele.GetAttribute("Id"));
                    vo.Name = ele.GetAttribute("Name");
                    vo.Icon = ele.GetAttribute("Icon");
                    // uint.Parse rejects a negative Stars value with OverflowException. Every int
                    // attribute, including lev, throws FormatException when it is missing.
                    vo.Stars = uint.Parse(ele.GetAttribute("Stars"));
                    vo.WinRank = int.Parse(ele.GetAttribute("WinRank"));
                    vo.LostRank = int.Parse(ele.GetAttribute("LostRank"));

                    vo.baseStars = int.Parse(ele.GetAttribute("BaseStars"));
                    vo.upStars = int.Parse(ele.GetAttribute("UpStars"));
                    vo.Desc1 = ele.GetAttribute("desc1");
					vo.Desc2 = ele.GetAttribute("desc2");
					
					vo.lev = int.Parse(ele.GetAttribute("lev"));

                    Dictionary.Add(vo.Id, vo);
                }
        }
		
    }

    public static LevelConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
    public static Dictionary<int, LevelConfig> Get()
    {
        return Dictionary;
    }

    //通过星星，获取等级数据
    public static LevelConfig GetDataByStar(int star)
    {
        if (Dictionary == null)
            return null;
        foreach (LevelConfig data in Dictionary.Values)
        {
            // Both bounds are inclusive: with ranges 0 to 9 and 10 to 19, star 10 gives the second
            // level and star 20 gives null. Dictionary order is not guaranteed, so when ranges
            // overlap, which match is returned is not fixed.
            if (star >= data.baseStars && star <= data.upStars)
                return data;
        }
        return null;
    }
}

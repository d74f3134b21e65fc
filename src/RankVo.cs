/*
 * Ranking records parsed from positional JSON rows. ParseJson reads fields in a fixed order,
 * taking the column of each field from the indexs array, and returns the next field position so a
 * subclass can continue from there.
 */
using LitJson;

public class RankBaseVo
{
    public int type;//用来区分日榜、周榜、总榜 0--日榜  1--周榜  2--总榜
    public int rank;
    public string uid;
    public string userName;
    public int sex;
    public int headIcon;
    public int headImage;
    public int headVer;
    public RankBaseVo()
    { }
    /// <summary>
    /// indexs[k] is the column of the k-th field. For example, with indexs[0] = 2, rank is read
    /// from column 2. The base class reads seven fields and returns 7.
    /// </summary>
    public virtual int ParseJson(int[] indexs, JsonData json)
    {
        int index = 0;
        rank = int.Parse(json[indexs[index++]].ToString());
        uid = json[indexs[index++]].ToString();
        userName = json[indexs[index++]].ToString();
        sex = int.Parse(json[indexs[index++]].ToString());
        headIcon = int.Parse(json[indexs[index++]].ToString());
        headImage = int.Parse(json[indexs[index++]].ToString());
        headVer = int.Parse(json[indexs[index++]].ToString());
        return index;
    }
}

public class RankFansVo:RankBaseVo
{
    public int value;
    public int total;

    public RankFansVo()
    { }

    public override int ParseJson(int[] indexs, JsonData json)
    {
        // Continues at position 7: value is read from column indexs[7] and total from column
        // indexs[8], and the method returns 9.
        int length = base.ParseJson(indexs, json);
        value = int.Parse(json[indexs[length++]].ToString());
        total = int.Parse(json[indexs[length++]].ToString());
        return length;
    }
}

public class RankLevelVo:RankBaseVo
{
    public int star;
    public RankLevelVo()
    { }

    public override int ParseJson(int[] indexs, JsonData json)
    {
        int length = base.ParseJson(indexs, json);
        // Reads star from column indexs[7] and returns 8.
        star = int.Parse(json[indexs[length++]].ToString());
        return length;
    }
}

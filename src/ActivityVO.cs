/*
 * Holds one activity's id, type, subtype, description and start and end times, filled from a
 * LitJson object. Change parses each field from its string form, so every key must be present and
 * numeric.
 */
using LitJson;

public class ActivityVO {

    public int id;//活动id
	public int type;//活动类型
    public int subtype;//活动子类型
    public string desc;//活动描述
    public int start_time;//开始时间
    public int end_time;//结束时间

    public void Change(JsonData json)
    {
        id = int.Parse(json["id"].ToString());
        type = int.Parse(json["type"].ToString());
        subtype = int.Parse(json["subtype"].ToString());
        desc = json["desc"].ToString();
        start_time = int.Parse(json["start_time"].ToString());
        end_time = int.Parse(json["end_time"].ToString());
    }

}

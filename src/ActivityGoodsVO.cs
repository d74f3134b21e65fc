/*
 * Holds one activity goods entry, filled by Change from a JSON object whose three fields are
 * parsed from their string form into ints.
 */
using LitJson;
using UnityEngine;

public class ActivityGoodsVO
{
    public int goods_id;
    public int start_time;
    public int end_time;


    public void Change(JsonData json)
    {
        goods_id = int.Parse(json["goods_id"].ToString());
        start_time = int.Parse(json["start_time"].ToString());
        end_time = int.Parse(json["end_time"].ToString());
    }
}

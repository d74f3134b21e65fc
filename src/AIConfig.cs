/*
 * Holds AI profiles read from the child elements of one XML node. Each profile has a weight, nine
 * action entries sorted by priority, and a weighted item list. Parse must run first: it fills the
 * static lookup and sums the weights into Total, giving each profile a randomFlag equal to the
 * running sum before its own percent, so GetRandom can pick a profile by weight. Get returns a
 * profile by id or falls back to the first id stored. Per profile, GetData builds an action lookup
 * on first use and GetRandomItem picks a weighted item through AIItemConfig.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIConfig
{
    public static readonly string urlKey = "AIConfig";

    public int id;
    public int level;
    /// <summary>
    /// This profile's weight in GetRandom; Parse overwrites the default 100 with the perc
    /// attribute.
    /// </summary>
    public int percent = 100;
    /// <summary>
    /// Start of this profile's weight range, which covers randomFlag up to but not including
    /// randomFlag + percent.
    /// </summary>
    public int randomFlag;

    private List<AIVo> list;

    private List<AIItemPercVo> itemList;
    private int itemTotal;

    private Dictionary<AIActionType,AIVo> dict;

    static Dictionary<int, AIConfig> Dictionary = null;
    /// <summary>
    /// Id that Get falls back to. It is set by the first parsed entry with a nonzero id and is not
    /// reset by a later Parse while it is nonzero.
    /// </summary>
    static int defaultId = 0;

    static public int Total{
        get;
        private set;
    }

    static public void Parse(System.Xml.XmlNode node)
    {
        Dictionary = new Dictionary<int, AIConfig>();
        // With no child elements, Total stays 100 and the dictionary stays empty, so GetRandom
        // returns null.
        AIConfig.Total = 100;
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                AIConfig.Total = 0;
                // The foreach casts every child to XmlElement, so the node is expected to hold
                // elements only.
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    AIConfig temp = new AIConfig();
                    // Example: percents 30 then 70 give randomFlags 0 and 30 and a final Total of
                    // 100.
                    temp.randomFlag = AIConfig.Total;
                    temp.list = new List<AIVo>();

                    temp.id = int.Parse(xe2.GetAttribute("id"));
                    temp.level = int.Parse(xe2.GetAttribute("level"));
                    temp.percent = int.Parse(xe2.GetAttribute("perc"));

                    AIVo vo = AIVo.CreateData(AIActionType.useNeedle,xe2.GetAttribute("useNeedle"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.forceMove,xe2.GetAttribute("forceMove"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.rescue,xe2.GetAttribute("rescue"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.poke,xe2.GetAttribute("poke"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.dodge,xe2.GetAttribute("dodge"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.pickup,xe2.GetAttribute("pickup"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.attack,xe2.GetAttribute("attack"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.destroy,xe2.GetAttribute("destroy"));
                    temp.list.Add(vo);

                    vo = AIVo.CreateData(AIActionType.patrol,xe2.GetAttribute("patrol"));
                    temp.list.Add(vo);

                    // Highest priority first, as ordered by Sort.
                    temp.list.Sort(AIConfig.Sort);


                    temp.itemList = AIItemPercVo.ParseText(xe2.GetAttribute("item_id"));
                    // GetRandomItem draws below itemTotal, the total field of the last entry, or 0
                    // when the list is empty.
                    temp.itemTotal = temp.itemList.Count <= 0?0:temp.itemList[temp.itemList.Count-1].total;

                    // Ids must be unique, since Add throws on a duplicate key. Entries added
                    // before the throw stay in the lookup.
                    Dictionary.Add(temp.id,temp);
                    AIConfig.Total += temp.percent;

                    if(defaultId == 0){
                        defaultId = temp.id;
                    }
                }
            }
        }
    }

    static private int Sort(AIVo a,AIVo b){
        // Descending order: for priorities 5 and 2 this returns -3, so the entry with priority 5
        // sorts first.
        return b.priority - a.priority;
    }

    static public AIConfig Get(int id){
        if(Dictionary != null){
            if(Dictionary.ContainsKey(id)){
                return Dictionary[id];
            }else{
                return Dictionary[defaultId];
            }
        }
        return null;
    }

    static public AIConfig GetRandom(){
        if(Dictionary != null){
            // The integer Random.Range excludes its upper bound, so the draw runs from 0 to
            // Total-1. The ranges don't overlap, so the order in which Values yields profiles
            // doesn't matter.
            int randomFlagValue = Random.Range(0,Total);
            foreach(AIConfig vo in Dictionary.Values){
                if(randomFlagValue >= vo.randomFlag && randomFlagValue < vo.randomFlag + vo.percent){
                    return vo;
                }
            }
        }
        return null;
    }

    public AIItemConfig GetRandomItem(){
        int total = this.itemList.Count;
        if (total > 0)
        {
            // A single entry is returned without a random draw.
            if(total > 1){
                int randomValue = UnityEngine.Random.Range(0,this.itemTotal);
                for (int i = 0; i < total; i++)
                {
                    AIItemPercVo vo = this.itemList[i];
                    if(randomValue >= vo.randomFlag && randomValue < (vo.randomFlag + vo.percent)){
                        return AIItemConfig.Get(vo.itemId);
                    }
                }
            }else{
                return AIItemConfig.Get(this.itemList[total-1].itemId);
            }
        }
        // Reached for an empty list or for a draw that no entry's range covers. Get(0) falls back
        // to AIItemConfig's default item when id 0 is absent.
        return AIItemConfig.Get(0);
    }

    public AIVo GetData(AIActionType type)
    {
        // The action lookup is built once, on the first call, from the sorted list.
        if (this.dict == null && this.list != null)
        {
            this.dict = new Dictionary<AIActionType, AIVo>();
            for (int i = 0; i < this.list.Count;i++ )
            {
                this.dict.Add(list[i].actionType, list[i]);
            }
        }
        if (this.dict.ContainsKey(type))
        {
            return this.dict[type];
        }
        return null;
    }
}

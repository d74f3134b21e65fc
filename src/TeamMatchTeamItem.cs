/*
 * Wraps one team container and builds a TeamMachPlayerItem for each child player0 to player2,
 * keyed 0 to 2 in teammateDic; SetData only forwards to the base.
 */
using UnityEngine;
using System.Collections.Generic;

   public class TeamMatchTeamItem:UIBaseItem
    {
        public Dictionary<int,TeamMachPlayerItem> teammateDic=new Dictionary<int,TeamMachPlayerItem>();
        
        public TeamMatchTeamItem(GameObject go)
        {
            gameObject = go;
            for (int i = 0; i < 3; i++)
            {
                GameObject obj = GetChild("player"+i);
                TeamMachPlayerItem item = new TeamMachPlayerItem(obj);
                teammateDic.Add(i, item);
            }
        }


    public override void SetData(object data)
    {
        base.SetData(data);
    }
        
    }

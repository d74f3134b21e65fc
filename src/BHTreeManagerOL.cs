/*
 * Owns a fighter's prioritized list of selectors and switches between them. Every timerItem period
 * (0.1) Update asks each selector's DoCheck in list order, and the first non-null result wins. If
 * the winner is the current selector it gets Update; otherwise the current one gets OnEnd and the
 * winner gets OnBegin. Between polls only the current selector is updated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using galrera;
public class BHTreeManagerOL : System.IDisposable
{
    FighterOL owner;
    List<BHTreeSelectorBaseOL> selectorChilds;
    BHTreeSelectorBaseOL currSelector;
    TimerItem timerItem;

    public BHTreeManagerOL(FighterOL fighter)
    {
        owner = fighter;
        selectorChilds = new List<BHTreeSelectorBaseOL>();
        InitSeletor();

        timerItem = new TimerItem();
        timerItem.totalTime = 0.1f;
        timerItem.Reset();
    }

    void InitSeletor()
    {
        // List order is priority: stop, death, control and skill come before any movement, and
        // idle comes last.
        selectorChilds.Add(new BHTreeStopSeletorOL(owner));
        selectorChilds.Add(new BHTreeDeadSeletorOL(owner));
        selectorChilds.Add(new BHTreeCtrlSelectorOL(owner));
        selectorChilds.Add(new BHTreeSkillSelectorOL(owner));
        // The client and network move branches exist only for players outside motion mode.
        if (owner is PlayerOL && !(owner as PlayerOL).IsMotionMode)
        {
            selectorChilds.Add(new BHTreeMoveSeletorOL(owner));
            selectorChilds.Add(new BHTreeNetworkMoveSeletorOL(owner));
        }
        selectorChilds.Add(new BHTreeIdleSeletorOL(owner));
    }

    public void Update()
    {
        if (selectorChilds == null || selectorChilds.Count == 0) 
            return;

        BHTreeSelectorBaseOL newSelector = null;
        
        if (timerItem.isComplete)
        {
            timerItem.Reset();
            for (int i = 0, length = selectorChilds.Count; i < length; i++)
            {
    
                newSelector = selectorChilds[i].DoCheck();
                if (newSelector != null) break;
            }

            // If nothing claimed control, the current selector keeps running but is not updated on
            // this tick.
            if (newSelector == null) return;

            if (currSelector == null)
            {
                currSelector = newSelector;
                currSelector.OnBegin();
            }
            else
            {
                // Reference equality: the same selector instance continues, and any other instance
                // triggers an OnEnd/OnBegin switch. A newly begun selector gets no Update on the
                // tick it starts.
                if (currSelector == newSelector)
                {
                    currSelector.Update();
                }
                else
                {
                    currSelector.OnEnd();
                    currSelector = newSelector;
                    currSelector.OnBegin();
                }
            }

         }
         else if (currSelector!=null)
         {
            currSelector.Update();
    
         }
    }

    /// <summary>
    /// Disposes every selector and drops all references, so Update returns early afterwards.
    /// </summary>
    public void Dispose()
    {
        currSelector = null;
        owner = null;
        if (selectorChilds != null)
        {
            for (int i = 0, length = selectorChilds.Count; i < length; i++)
            {
                selectorChilds[i].Dispose();
            }
            selectorChilds.Clear();
            selectorChilds = null;
        }
    }
}

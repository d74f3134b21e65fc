/*
 * Runs one fighter's behaviour tree by priority each frame. The constructor builds an ordered list
 * of selectors, adding several only for units of type Player. Update asks each selector in order
 * and takes the first whose DoCheck returns non-null. A newly chosen selector gets OnBegin, the
 * same selector on later frames gets Update, and a change ends the old selector before beginning
 * the new one. Dispose releases every selector and the list.
 */
using System.Collections.Generic;

public class BHTreeManager:System.IDisposable
{
    private Fighter owner;
    private List<BHTreeSelectorBase> selectorChilds;
    /// <summary>
    /// The selector chosen on the previous frame. It stays null until the first Update picks one.
    /// </summary>
    private BHTreeSelectorBase currSelector;

    public BHTreeManager(Fighter fighter)
    {
        owner = fighter;
        selectorChilds = new List<BHTreeSelectorBase>();
        InitSeletor();
    }

    /// <summary>
    /// List order is priority order. Stop and Dead come first so they override everything else, and
    /// Idle comes last because its DoCheck always claims.
    /// </summary>
    private void InitSeletor()
    {
        //停止选择器
        selectorChilds.Add(new BHTreeStopSeletor(owner));
        //死亡
        selectorChilds.Add(new BHTreeDeadSeletor(owner));
        if (owner.Type == UnitType.Player)
        {
            //挣扎(床上地狱)
            selectorChilds.Add(new BHTreeHelpSeletor(owner));
        }
        //控制(主角发送过来的指令优先级最高 客户端控制)
        selectorChilds.Add(new BHTreeCtrlSelector(owner));
        //技能
        selectorChilds.Add(new BHTreeSkillSelector(owner));
        if (owner.Type == UnitType.Player)
        {
            //拯救(非主角)
            selectorChilds.Add(new BHTreePokeDyingSeletor(owner));
            //躲避
            selectorChilds.Add(new BHTreeDodgeSeletor(owner));
            //拾取道具.
            selectorChilds.Add(new BHTreeGetPropSeletor(owner));
            //攻击
            selectorChilds.Add(new BHTreeAttackSeletor(owner));
            //摧毁箱子
            selectorChilds.Add(new BHTreeDestroyBoxSeletor(owner));
            //巡逻
            selectorChilds.Add(new BHTreePatrolSeletor(owner));
        }
        //移动
        selectorChilds.Add(new BHTreeMoveSeletor(owner));
        //站立
        selectorChilds.Add(new BHTreeIdleSeletor(owner));
    }

    public void Update()
    {
        if (null == selectorChilds || selectorChilds.Count == 0)
        {
            return;
        }

        int c = selectorChilds.Count;
        BHTreeSelectorBase newSelector = null;

        //常规遍历
        for (int i = 0; i < c; ++i)
        {
            // DoCheck can count down timers, and only selectors up to the first claimer are asked.
            // Selectors later in the list skip their checks and timers on that frame.
            newSelector = selectorChilds[i].DoCheck();
            if (newSelector != null)
                break;
        }

        if (null == newSelector)
        {
            return;
        }

        //这一次选择与上一次选择不相同的时候
        if (null == currSelector)
        {
            currSelector = newSelector;
            currSelector.OnBegin();
        }
        else
        {
            // A selector's first frame gets only OnBegin. Its Update starts on the following
            // frame.
            if (currSelector == newSelector)
            {
                currSelector.Update();
            }
            else
            {
                // The old selector ends before the new one begins, so a navigation stop in the old
                // OnEnd cannot undo navigation started by the new OnBegin.
                currSelector.OnEnd();
                currSelector = newSelector;
                currSelector.OnBegin();
            }
        }
    }

    public void Dispose()
    {
        // Each selector disposes its own children. Afterwards Update returns at once because the
        // list is null.
        currSelector = null;
        owner = null;
        if (selectorChilds != null)
        {
            int i = 0;
            int l = selectorChilds.Count;
            for (; i < l; ++i)
            {
                selectorChilds[i].Dispose();
            }

            selectorChilds.Clear();
            selectorChilds = null;
        }
    }
}

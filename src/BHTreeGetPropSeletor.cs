/*
 * Sends a bot to pick up props. DoCheck keeps the frame while CanGetProp is set, and otherwise
 * asks DoCheckCanGetProp each time the 0.5 s TimerItem completes. OnBegin takes the nearest entry
 * of GetPropTargets and navigates to it through the BHTreeNavSequence child. Update clears
 * CanGetProp when the prop is gone or the move has finished, which releases the selector.
 */
using System.Collections.Generic;
using galrera;

public class BHTreeGetPropSeletor : BHTreeSelectorBase
{
    private Prop target;
    /// <summary>
    /// 广播间隔.
    /// </summary>
    private TimerItem timer;
    /// <summary>
    /// 广播计时.
    /// </summary>
    private float HasPropBroadcastTimeRemaining;

    public BHTreeGetPropSeletor(Fighter fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.GetProp;
        timer = new TimerItem();
        // The timer runs for 0.5 s, and DoCheck restarts it with Reset after each completed wait.
        timer.totalTime = 0.5f;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(fighter));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (fighter.BHTreeData.CanGetProp)
        {
            return this;
        }

        if (timer.isComplete)
        {
            timer.Reset();
            if (player.BHTreeData.DoCheckCanGetProp())
            {
                return this;
            }
        }

        return base.DoCheck();
    }
    /// <summary>
    /// 取得最近的道具
    /// </summary>
    /// <returns></returns>
    protected Prop GetNearestProp(List<Prop> list)
    {
        // list[0] seeds the search, so callers must pass a non-empty list. A later entry replaces
        // it only if alive and strictly closer by GetSqrDistance, so ties keep the earlier prop.
        Prop tempprop = list[0];
        int distancLengt = GridPosVo.GetSqrDistance(player.DataModel.CellX, player.DataModel.CellZ, tempprop.DataModel.CellX, tempprop.DataModel.CellZ);
        for (int i = 1; i < list.Count; i++)
        {
            Prop prop = list[i];
            if (prop.m_blIsAlive)
            {
                int len = GridPosVo.GetSqrDistance(player.DataModel.CellX, player.DataModel.CellZ, prop.DataModel.CellX, prop.DataModel.CellZ);
                if (len < distancLengt)
                {
                    distancLengt = len;
                    tempprop = prop;
                }
            }
        }
        return tempprop;
    }

    public override void OnBegin()
    {
        if (player.BHTreeData.GetPropTargets.Count > 0)
        {
            target = GetNearestProp(player.BHTreeData.GetPropTargets);
            player.BHTreeData.StartNav(target.position);
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            // With no targets the request is dropped, so the selector releases the frame.
            player.BHTreeData.CanGetProp = false;
        }
    }

    public override void Update()
    {
        base.Update();

        if (currSequence != null)
        {
            currSequence.Update();

            // Any one of these conditions ends the pickup. ContainsValue scans every value of
            // PropDic, so this check costs time in proportion to the number of props on every
            // frame.
            if (target == null || !target.m_blIsAlive || !SceneMgr.Instance.PropDic.ContainsValue(target) || (currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                player.BHTreeData.CanGetProp = false;
            }
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        if (currSequence != null)
        {
            currSequence.OnEnd();
        }
    }
}

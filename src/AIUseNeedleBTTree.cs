/*
 * Runs an AI player's survival routine as a behaviour-tree action of type useNeedle. While the
 * player is alive, CheckBegin rolls for prop use and reports grid changes as moves. The action
 * itself only runs when the player is down or a move error has set breakAction. CheckStep then
 * fires a needle while the player is dying with needles left, or, once the player is dead, waits
 * on reviveTimer and decides by a random roll whether to send a revive request. Death and
 * move-error events from the player's DataModel feed this state; SetPlayer moves the listeners to
 * the new player and Dispose removes them.
 */
using UnityEngine;
using galrera;
using galrera.mvc;

/// <summary>
/// 使用银针行为树（有针盾的AI和真人玩家都需要）
/// </summary>
public class AIUseNeedleBTTree : AIPlayerBT
{
    /// <summary>
    /// Gates needle use in CheckStep; CheckBegin re-arms it with zero length whenever the player is
    /// dying with needles.
    /// </summary>
    private TimerItem timer;
    /// <summary>
    /// Paces death handling: first the random delay started on death, then either the wait before
    /// the revive request or the wait before the next roll.
    /// </summary>
    private TimerItem reviveTimer;
    private TimerItem propTimer;
    /// <summary>
    /// Set by a move error and consumed by the next CheckStep, which returns false to end the step.
    /// </summary>
    private bool breakAction;
    /// <summary>
    /// True after a roll chose to revive, so the next reviveTimer completion sends the revive
    /// request instead of rolling again.
    /// </summary>
    private bool isActived;//自己复活
    public AIUseNeedleBTTree(PlayerOL player) : base(player)
    {
        timer = new TimerItem();
        reviveTimer = new TimerItem();
        propTimer = new TimerItem();
        // CheckUseProp resets this on each pass, so the prop rolls run at most once per 0.3 of
        // timer time rather than on every check.
        propTimer.totalTime = 0.3f;
        // A player that already has a killer when this is built has missed the death event, so the
        // revive delay is started directly.
        if (player.DataModel.KillerID > 0)
        {
            onDeathHandler(null);
        }
    }

    public override void SetPlayer(PlayerOL player)
    {
        // Listeners come off the current player before the base switches players, so the old
        // DataModel stops calling back into this object.
        RemoveEvents();
        base.SetPlayer(player);
        AddEvents();
    }

    public override void Dispose()
    {
        RemoveEvents();
        base.Dispose();
    }

    private void AddEvents()
    {
        player.DataModel.AddListener(player.DataModel.EVENT_ON_DEATH, onDeathHandler);
        player.DataModel.AddListener(player.DataModel.EVENT_ON_MOVE_ERROR, onMoveErrorHandler);
    }

    private void RemoveEvents()
    {
        // Covers the case where no player has been assigned yet.
        if (player != null)
        {
            player.DataModel.RemoveListener(player.DataModel.EVENT_ON_DEATH, onDeathHandler);
            player.DataModel.RemoveListener(player.DataModel.EVENT_ON_MOVE_ERROR, onMoveErrorHandler);
        }
    }

    private void onPosChanged(object data)
    {
        if (player.IsAlive())
        {
            mvc.SendMove(player, true);
        }
    }

    private void onDeathHandler(object data)
    {
        player.motionInfo.IsMarkMoving = false;
        // Random.Range(1, 4) uses the integer overload, so the first revive delay is 1, 2 or 3.
        reviveTimer.totalTime = Random.Range(1, 4);
        reviveTimer.Reset();
    }

    private void onMoveErrorHandler(object data)
    {
        player.motionInfo.IsMarkMoving = false;
        breakAction = true;
    }

    protected override void Config()
    {
        actionType = AIActionType.useNeedle;
        base.Config();
    }

    /// <summary>
    /// Alive players only roll props and report moves here. The method returns true only when the
    /// player is not alive or a move error is pending. For example, when the player is alive and
    /// IsMoveError is set, breakAction becomes true, isDoing becomes true, and the next CheckStep
    /// ends at once.
    /// </summary>
    protected override bool CheckBegin()
    {
        //有针盾的玩家被武器炸死后，断开socket连接，需要马上使用针盾自动救助
        bool result = player.IsAlive();
        if (result)
        {
            CheckUseProp();
            if (player.AIData.IsMoveError)
            {
                // The AIData flag is cleared here so that one move error interrupts the action
                // only once.
                player.AIData.IsMoveError = false;
                breakAction = true;
            }
            else
            {
                // A move is sent only when the player's grid differs from the last grid recorded
                // in motionInfo.
                if (player.motionInfo.LastGridId != player.GetPosGridId())
                {
                    onPosChanged(null);
                }
            }
        }
        else
        {
            player.motionInfo.IsMarkMoving = false;
            // Re-armed on every check while dying. The zero-length timer lets CheckStep use the
            // needle straight away, and any pending revive decision or break is dropped.
            if (player.DataModel.IsDying && player.DataModel.Needle > 0)
            {
                isActived = false;
                timer.totalTime = 0;
                timer.Reset();
                breakAction = false;
            }
        }
        isDoing = !result || breakAction;
        return isDoing;
    }

    /// <summary>
    /// Returns true while the player is still not alive, so the step continues until a needle or
    /// revive brings the player back. A pending breakAction ends it immediately.
    /// </summary>
    protected override bool CheckStep()
    {
        if (breakAction)
        {
            breakAction = false;
            return false;
        }

        if (player.DataModel.IsDying && player.DataModel.Needle > 0)
        {
            if (timer.isComplete)
            {
                // Raising totalTime to float.MaxValue keeps the timer from completing again, so
                // only one needle request goes out until CheckBegin re-arms it.
                timer.totalTime = float.MaxValue;
                mvc.UseNeedle(player);
            }
        }
        else if (player.DataModel.IsDead && reviveTimer.isComplete)
        {
            //针对炸死的玩家
            if (isActived)
            {
                // Second phase: the earlier roll chose to revive, so the flag is cleared,
                // reviveTimer is parked at float.MaxValue and the request is sent once.
                isActived = false;
                reviveTimer.totalTime = float.MaxValue;
                reviveTimer.Reset();
                mvc.ReviveReq(player);
            }
            else
            {
                // First phase: the AI's useNeedle config drives the roll. On success the wait is a
                // random value between vo.width and vo.height scaled by 0.001, so 800 and 2000
                // give 0.8 to 2.0. Otherwise the wait is vo.time, and the roll repeats after it.
                AIConfig config = AIConfig.Get(player.AIData.id);
                AIVo vo = config.GetData(AIActionType.useNeedle);
                isActived = IsActiveByRandom();
                if (isActived)
                {
                    reviveTimer.totalTime = Random.Range(vo.width, vo.height) * 0.001f;
                }
                else
                {
                    reviveTimer.totalTime = vo.time;
                }
                reviveTimer.Reset();
            }
        }
        return !player.IsAlive();
    }

    /// <summary>
    /// 使用道具的判断
    /// </summary>
    private void CheckUseProp()
    {
        // Each roll compares Random.Range(0, 100), an integer from 0 to 99, against a percentage
        // from the AI's item config, so a value of 30 passes on 30 of the 100 possible rolls.
        AIItemConfig propConfig = AIItemConfig.Get(player.AIData.itemId);
        if (!propTimer.isComplete)
        {
            return;
        }
        propTimer.Reset();
        bool result = false;
        BuffOL buff = Singleton<BuffMgrOL>.Instance.GetBuff(player.DataModel.PlayerID);
        // With no buff, a trapped AI only tries a shield (dunpai[0]), and only while not
        // invincible. A free AI tries violent (kuangbao[1]) and falls back to a shield (dunpai[2])
        // when violent was not used.
        if (buff == null)
        {
            if (player.AIData.IsTrapped) //AI被无敌泡泡关住了
            {
                if (!player.DataModel.IsInvincible && Random.Range(0, 100) < propConfig.dunpai[0])
                {
                    result = mvc.UseShield(player);
                }
            }
            else
            {
                if (Random.Range(0, 100) < propConfig.kuangbao[1])
                {
                    result = mvc.UseViolent(player);
                }
                if (!result && Random.Range(0, 100) < propConfig.dunpai[2])
                {
                    result = mvc.UseShield(player);
                }
            }
        }
        else if (buff.IsDebuff())
        {
            // A debuff has its own odds: violent from kuangbao[0], then a shield from dunpai[1] if
            // violent was not used. Any other buff skips both.
            if (Random.Range(0, 100) < propConfig.kuangbao[0])
            {
                result = mvc.UseViolent(player);
            }
            if (!result && Random.Range(0, 100) < propConfig.dunpai[1])
            {
                result = mvc.UseShield(player);
            }
        }

        // A skill prop is placed only on the player's own grid, and only when that grid is
        // moveable relative to the last bomb grid, holds no live bomb or dropped prop, and is not
        // the AI's target grid.
        if (player.SkillProp != null && player.SkillProp.PropNum > 0)
        {
            posParser.gridId = player.GetPosGridId();
            MapCodeInfoX dangerousMap = Singleton<SceneInterfaceOL>.Instance.BigGridInfo;
            int key = dangerousMap.GetFindKey(new int[1]);
            if (dangerousMap.CheckMoveable(posParser, player.LastBombGridId) && !Singleton<BombMgrOL>.Instance.HasALiveBomb(posParser.gridId) && !Singleton<SceneMgrOL>.Instance.Props.ContainsKey(posParser.gridId))
            {
                //不能放在当前目标点
                if (posParser.gridId != player.AIData.targetPos.gridId)
                {
                    // && binds tighter than ||, so this reads as (prop 1001 and a passing jiansu
                    // roll) or a passing fanxiang roll, and the fanxiang roll applies to any prop
                    // id.
                    if (player.SkillProp.PropId == 1001u && Random.Range(0, 100) < propConfig.jiansu || Random.Range(0, 100) < propConfig.fanxiang)
                    {
                        mvc.PlaceProp(player);
                    }
                }
            }
        }
    }
}

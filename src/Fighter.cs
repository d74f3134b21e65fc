/*
 * Base for units driven by a behavior tree and an Animator. Update runs the base update, then
 * ticks the tree when one is set. PlayAction cross-fades on layer 0 only when IsPlaying says the
 * state is not already current or coming next. Dispose releases the animator, the tree manager and
 * the tree data before calling the base.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// NPC基类
/// </summary>
public class Fighter : UnitBase
{
    /// <summary>
    /// 行为树管理
    /// </summary>
    protected BHTreeManager bhTreeMgr;
    protected FighterBHTreeData bhTreeData;
    /// <summary>
    /// 动画组件（动画自动机）
    /// </summary>
    protected Animator animator;

    public Fighter(UnitType type)
        : base(type)
    {
    }

    public FighterBHTreeData BHTreeData { get { return bhTreeData; } }

    public BHTreeManager BHTreeMgr { get { return bhTreeMgr; } }

    public override void Update()
    {
        base.Update();
        if (bhTreeMgr != null)
        {
            bhTreeMgr.Update();
        }
    }

    /// <summary>
    /// 播放指定的动画（若未在播放中）
    /// </summary>
    /// <param name="nextClipName">目标动画状态名称</param>
    public void PlayAction(string nextClipName)
    {
        if (animator != null && animator.isInitialized)
        {
            if (!IsPlaying(nextClipName))
            {
                // A cross-fade duration of 0 switches the state at once.
                animator.CrossFade(nextClipName, 0);
            }
        }
    }

    /// <summary>
    /// 判断指定的动画是否已经在播放中（或者即将播放中）
    /// </summary>
    /// <param name="nextClipName">目标动画状态名称</param>
    /// <returns></returns>
    public bool IsPlaying(string nextClipName)
    {
        if (animator != null && animator.isInitialized)
        {
            //是否处于动画状态切换中
            if (animator.IsInTransition(0))
            {
                // A match on either the state name or the state tag counts as playing.
                return animator.GetNextAnimatorStateInfo(0).IsName(nextClipName) || animator.GetNextAnimatorStateInfo(0).IsTag(nextClipName);
            }
            else
            {
                return animator.GetCurrentAnimatorStateInfo(0).IsName(nextClipName) || animator.GetCurrentAnimatorStateInfo(0).IsTag(nextClipName);
            }
        }
        else
        {
            // Returning true when there is no usable animator makes PlayAction do nothing.
            return true;
        }
    }

    public override void Dispose()
    {
        animator = null;

        if (bhTreeMgr != null)
        {
            bhTreeMgr.Dispose();
            bhTreeMgr = null;
        }

        if (bhTreeData != null)
        {
            bhTreeData.Dispose();
            bhTreeData = null;
        }

        base.Dispose();
    }
}

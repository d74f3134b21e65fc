/*
 * Holds the decision state of one AI-controlled player: the chosen action type, a target grid cell
 * and path, the candidate actions, and a cooldown timer per action type built lazily from
 * AIConfig. Callers restart a timer with ResetTime after acting and check IsTimeOver before
 * repeating that action. CanBreak decides whether a newly picked action may replace the current
 * one, and Reset clears the current choice between decisions.
 */
using UnityEngine;
using System.Collections.Generic;
using galrera;

public class AIActionData
{
  /// <summary>
  /// Set to the first id passed to any constructor while it is still zero, and shared by all
  /// instances; isDebug compares it with the id taken from the config, so it is true only where the
  /// two agree.
  /// </summary>
  static int debugId = 0;
  public int id
  {
    get;
    protected set;
  }

  public int itemId
  {
    get;
    protected set;
  }

  Dictionary<AIActionType, TimerItem> actionTimeMap = null;

  public AIActionType actionType = AIActionType.nothing;
  public GridPosVo targetPos = new GridPosVo();
  public List<GridPosVo> pathList = new List<GridPosVo>();
  public List<AIActionType> canDoList = new List<AIActionType>();
  public bool IsMoveError = false;
  public bool IsTrapped = false;

  public bool isDebug
  {
    get
    {
      return id == debugId;
    }
  }

  public AIActionData(int id)
  {
    if (debugId == 0)
      debugId = id;

    this.id = id;
    // A gridId of -1 marks "no target"; Reset restores it.
    targetPos.gridId = -1;

    actionTimeMap = new Dictionary<AIActionType, TimerItem>();
    // The passed id is only a lookup key: the next line replaces it with the config's own id, and
    // later AIConfig.Get calls in ResetTime use that value.
    AIConfig aiConfig = AIConfig.Get(this.id);
    this.id = aiConfig.id;
    // One random item is chosen per instance, and itemId keeps it for the object's lifetime.
    AIItemConfig itemConfig = aiConfig.GetRandomItem();
    this.itemId = itemConfig.id;
  }

  public void ResetTime(AIActionType actionType)
  {
    if (actionType == AIActionType.nothing)
      return;

    // An existing timer is restarted. Otherwise one is built from the config's time for this
    // action. When the config has no data for the action, no timer is stored, and IsTimeOver keeps
    // returning true for it.
    if(actionTimeMap.ContainsKey(actionType))
    {
      TimerItem tItem = actionTimeMap[actionType];
      tItem.Reset();
    }
    else
    {
      AIConfig aiConfig = AIConfig.Get(id);
      AIVo vo = aiConfig.GetData(actionType);
      if (vo != null)
      {
        TimerItem tItem = new TimerItem();
        tItem.totalTime = vo.time;
        tItem.Reset();
        actionTimeMap.Add(actionType, tItem);
      }
    }
  }

  /// <summary>
  /// An action with no timer yet counts as ready, so the first use of any action is never blocked.
  /// </summary>
  public bool IsTimeOver(AIActionType actionType)
  {
    if (actionTimeMap.ContainsKey(actionType))
    {
      TimerItem tItem = actionTimeMap[actionType];
      return tItem.isComplete;
    }
    return true;
  }

  /// <summary>
  /// While idle (nothing), any new action is accepted, even the same one. Pickup, attack and
  /// destroy never interrupt each other in either direction. When mypos is given and its
  /// sqrMagnitude to targetPos is 6 or less, the current action is kept.
  /// </summary>
  public bool CanBreak(AIActionType newType, GridPosVo mypos = null)
  {
    if (actionType == AIActionType.nothing)
      return true;

    if (actionType == AIActionType.pickup && newType == AIActionType.attack)
      return false;

    if (actionType == AIActionType.attack && newType == AIActionType.pickup)
      return false;

    if (actionType == AIActionType.destroy && newType == AIActionType.pickup)
      return false;

    if (actionType == AIActionType.pickup && newType == AIActionType.destroy)
      return false;

    if (actionType == AIActionType.destroy && newType == AIActionType.attack)
      return false;

    if (actionType == AIActionType.attack && newType == AIActionType.destroy)
      return false;

    if (mypos != null && mypos.sqrMagnitude(targetPos) <= 6)
      return false;

    return true;
  }

  /// <summary>
  /// Clears only the current choice; pathList, IsMoveError, IsTrapped and the action timers are
  /// left as they are.
  /// </summary>
  public void Reset()
  {
    canDoList.Clear();
    targetPos.gridId = -1;
    actionType = AIActionType.nothing;
  }
}

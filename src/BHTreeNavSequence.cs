/// <summary>
/// 导航.
/// </summary>
using UnityEngine;

public class BHTreeNavSequence : BHTreeSquenceBase
{
    /// <summary>
    /// The path is built in OnBegin. CheckMoveEnd reads it, so OnBegin must run first.
    /// </summary>
    private NavMeshPath newPath;
    /// <summary>
    /// The sampled destination, reused when a stale path is recalculated.
    /// </summary>
    private NavMeshHit nmh;
    private float startTime;

    public BHTreeNavSequence(Fighter fighter) : base(fighter)
    {
        
    }

    public override void OnBegin()
    {
        base.OnBegin();
        newPath = new NavMeshPath();
        // Navigation starts only if the destination samples onto the NavMesh strictly within
        // SamplePositionDistance and a complete path to that point exists. Otherwise StopNav drops
        // the request.
        if (NavMesh.SamplePosition(_fighter.BHTreeData.DestinationPos, out nmh, CommonValue.SamplePositionDistance, NavMesh.AllAreas)
            && nmh.distance < CommonValue.SamplePositionDistance
            && player.NavMeshAgent.CalculatePath(nmh.position, newPath)
            && newPath.status == NavMeshPathStatus.PathComplete)
        {
            if (player.NavMeshAgent.isOnNavMesh && player.NavMeshAgent.isActiveAndEnabled)
            {
                player.NavMeshAgent.Resume();
            }
            player.NavMeshAgent.path = newPath;
            player.PlayAction("run");
            startTime = Time.time;
        }
        else
        {
            _fighter.BHTreeData.StopNav();
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public bool CheckMoveEnd()
    {
        // Any failed guard counts as finished. This covers death, dying, an inactive or off-mesh
        // agent, an incomplete path and navigation no longer being active.
        if (player.BHTreeData.IsNavigating
            && !player.DataModel.IsDying
            && !player.DataModel.IsDead
            && player.NavMeshAgent.isOnNavMesh 
            && player.NavMeshAgent.isActiveAndEnabled 
            && newPath.status == NavMeshPathStatus.PathComplete)
        {
            // Path pending is true while the agent is working out how to
            // reach its destination asynchronously.
            if (player.NavMeshAgent.pathPending)
            {
                return false;
            }

            // If the path has become "stale" then set the destination again.
            if (player.NavMeshAgent.isPathStale)
            {
                if (player.NavMeshAgent.CalculatePath(nmh.position, newPath) && newPath.status == NavMeshPathStatus.PathComplete)
                {
                    player.NavMeshAgent.path = newPath;
                    return false;
                }else
                {
                    return true;
                }
            }

            // Agent speed is set from TotalSpeed times AISpeedFactor on every check, so speed
            // changes take effect mid-route.
            player.NavMeshAgent.speed = player.DataModel.TotalSpeed * GameConfig.AISpeedFactor;
            float distance = player.NavMeshAgent.remainingDistance;

            // Infinity means the remaining distance is not known yet. Arrival needs the remaining
            // distance within float.Epsilon of stoppingDistance or below: remaining 0.5 with
            // stopping 0.5 ends the move, while 0.6 does not.
            if (distance == Mathf.Infinity || distance - player.NavMeshAgent.stoppingDistance > float.Epsilon)
            {
                return false;
            }
            return true;
        }
        return true;
    }

    public override void OnEnd()
    {
        // Ending always clears the shared navigation request and halts the agent, whichever
        // selector started it.
        _fighter.BHTreeData.StopNav();
        base.OnEnd();
        player.NavMeshAgent.Stop();
    }
}

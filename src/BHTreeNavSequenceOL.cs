/*
 * Drives NavMeshAgent navigation to BHTreeData.DestinationPos. OnBegin snaps the destination onto
 * the navmesh, requires a complete path, assigns it and plays the run animation; otherwise it
 * calls StopNav. Owning selectors poll CheckMoveEnd each update. It returns true once the move is
 * over for any reason: arrival, an unrecoverable stale path, death, dying, or navigation no longer
 * active.
 */
using UnityEngine;
public class BHTreeNavSequenceOL : BHTreeSquenceBaseOL
{
    public BHTreeNavSequenceOL(FighterOL fighter) : base(fighter)
    {

    }

    NavMeshPath newPath;
    NavMeshHit nmh;
    float startTime;
    public override void OnBegin()
    {
        base.OnBegin();
        newPath = new NavMeshPath();
        // The sampled hit must lie strictly within SamplePositionDistance and lead to a complete
        // path. Partial or invalid paths are rejected, and navigation stops.
        if (NavMesh.SamplePosition(_fighter.BHTreeData.DestinationPos, out nmh, CommonValue.SamplePositionDistance, NavMesh.AllAreas)
            && (nmh.distance < CommonValue.SamplePositionDistance) && player.NavMeshAgent.CalculatePath(nmh.position, newPath)
            && (NavMeshPathStatus.PathComplete == newPath.status))
        {
            // Resume is called only when the agent is on the navmesh and enabled.
            if (player.NavMeshAgent.isOnNavMesh && player.NavMeshAgent.isActiveAndEnabled)
            {
                player.NavMeshAgent.Resume();
            }
            player.NavMeshAgent.path = newPath;
            player.PlayAction("run");
            startTime = Time.realtimeSinceStartup;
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


        if (player.BHTreeData.IsNavigating && !player.DataModel.IsDying && !player.DataModel.IsDead && player.NavMeshAgent.isOnNavMesh && player.NavMeshAgent.isActiveAndEnabled && NavMeshPathStatus.PathComplete == newPath.status)
        {
            Vector3 posY = player.position;
            float distanceRemaining = 0f;
            // A player raised above 1 on Y is pulled back to CommonValue.PlayerOffset while
            // navigating.
            if (posY.y > 1f)
            {
                player.position = new Vector3(player.position.x, CommonValue.PlayerOffset, player.position.z);
            }
            if (player.NavMeshAgent.pathPending)
            {
                return false;
            }
            else if (player.NavMeshAgent.isPathStale)  //如果目标点被遮挡，则pathStale为true
            {
                // A stale path is recalculated to the same sampled point; if no complete path
                // exists any more, the move counts as finished.
                if (player.NavMeshAgent.CalculatePath(nmh.position, newPath) && (NavMeshPathStatus.PathComplete == newPath.status))
                {
                    player.NavMeshAgent.path = newPath;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Speed is refreshed every poll from TotalSpeed times AISpeedFactor, so speed
                // changes apply mid-route.
                player.NavMeshAgent.speed = player.DataModel.TotalSpeed * GameConfig.AISpeedFactor;

                //Check if we've reached the destination
                distanceRemaining = player.NavMeshAgent.remainingDistance;
                // remainingDistance is infinity while unknown, which never counts as arrival. With
                // remaining 0.5 and stoppingDistance 0.5 the difference is 0, and the agent has
                // arrived.
                if (float.PositiveInfinity != distanceRemaining && distanceRemaining - player.NavMeshAgent.stoppingDistance <= float.Epsilon)
                {
                    return true;
                }
            }

        }
        else
        {
            return true;
        }
        return false;
    }

    public override void OnEnd()
    {
        _fighter.BHTreeData.StopNav();
        base.OnEnd();
        // StopNav clears the navigation state before the agent itself is stopped.
        player.NavMeshAgent.Stop();
    }
}

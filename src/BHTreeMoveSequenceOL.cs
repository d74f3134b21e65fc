/*
 * Moves the player locally each update along BHTreeData.NormalMoveDir when not in motion mode. A
 * move request goes out whenever StepSendMotion time has built up or the player's cell has
 * changed. OnEnd sends one more request when the sequence stops.
 */
using UnityEngine;

public class BHTreeMoveSequenceOL : BHTreeSquenceBaseOL
{
    public BHTreeMoveSequenceOL(FighterOL fighter) : base(fighter)
    {

    }
    public override void OnBegin()
    {
        base.OnBegin();
    }
    float updateHeroMovePositionTimeOffset;
    GridPosVo lastGrid = new GridPosVo();
    Vector3 lastPos = Vector3.zero;
    public override void Update()
    {
        base.Update();
        if (!player.IsMotionMode)
        {
            DoClientMove();
        }
    }

    public void DoClientMove()
    {
        player.DoSimpleMove(player.BHTreeData.NormalMoveDir);
       
        updateHeroMovePositionTimeOffset += Time.deltaTime;
        // A cell change, for example from (3,4) to (4,4), sends at once without waiting for the
        // timer.
        if (updateHeroMovePositionTimeOffset >= GameConfig.StepSendMotion 
            || lastGrid.GridX != player.DataModel.CellX || lastGrid.GridZ != player.DataModel.CellZ)
        {
            lastGrid.GridX = player.DataModel.CellX;
            lastGrid.GridZ = player.DataModel.CellZ;
            // lastGrid and the timer are reset even when nothing is sent because the player is
            // dead or no longer moving.
            if (player.IsAlive() && player.BHTreeData.IsMoving)
            {
                lastPos = player.position;
                NetworkMgr.Instance.SendPlayerMoveReqs(player);
            }
            updateHeroMovePositionTimeOffset = 0f;
        }
    }
    public override void OnEnd()
    {
        // The final request reports where the player stopped.
        NetworkMgr.Instance.SendPlayerMoveReqs(player);
        base.OnEnd();
    }
}

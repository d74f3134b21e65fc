/*
 * Applies server-driven movement by setting the player's position to BHTreeData.GetCurrentPos on
 * each update, without local stepping, while not in motion mode.
 */
using UnityEngine;

public class BHTreeNetworkMoveSequence : BHTreeSquenceBaseOL
{
    public BHTreeNetworkMoveSequence(FighterOL fighter) : base(fighter)
    {

    }
    public override void OnBegin()
    {
        base.OnBegin();
    }
    float updateHeroMovePositionTimeOffset;


    public override void Update()
    {
        base.Update();
        DoMove();
    }

    void DoMove()
    {
        if (player == null) return;

        if (!player.IsMotionMode)
        {
            if (player.BHTreeData.IsServerMoving)
            {
                Vector3 pos = player.BHTreeData.GetCurrentPos();
                // The position is overwritten outright, so any local movement during this sequence
                // is replaced.
                player.position = pos;
            }

        }
    }


    public override void OnEnd()
    {
        base.OnEnd();
    }
}

/*
 * Uses the rescue needle after a delay. OnBegin arms a one-second countdown, and once it reaches
 * zero Update calls CastPickUpSkill a single time. hasUse blocks repeats until OnBegin runs again.
 */
using UnityEngine;

public class BHTreeNeedleSequence : BHTreeSquenceBase
{
    /// <summary>
    /// 延时使用.
    /// </summary>
    private float delayTime;
    private bool hasUse;

    public BHTreeNeedleSequence(Fighter fighter):base(fighter)
    {

    }

    public override void OnBegin()
    {
        base.OnBegin();
        delayTime = 1;
        hasUse = false;
    }

    public override void Update()
    {
        base.Update();

        if (!hasUse)
        {
            delayTime -= Time.deltaTime;
            if (delayTime <= 0)
            {
                hasUse = true;
                player.CastPickUpSkill();
            }
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}

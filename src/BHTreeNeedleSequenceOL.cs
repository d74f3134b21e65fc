/*
 * Once begun, waits one second of frame time and then sends a single use-needle request; OnBegin
 * re-arms both the delay and the sent flag.
 */
using UnityEngine;
using galrera;
public class BHTreeNeedleSequenceOL : BHTreeSquenceBaseOL
{
    public BHTreeNeedleSequenceOL(FighterOL fighter) : base(fighter)
    {

    }

    public override void OnBegin()
    {
        base.OnBegin();
        delayTime = 1;
        hasUse = false;
    }
    float delayTime;
    bool hasUse;
    public override void Update()
    {
        base.Update();

        if (!hasUse)
        {
            delayTime -= Time.deltaTime;
            if (delayTime <= 0)
            {
                hasUse = true;
                NetworkMgr.Instance.SendPlayerUseNeedleReq();
            }
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}

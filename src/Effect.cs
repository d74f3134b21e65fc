/*
 * Base lifecycle for skill effects. Begin, Update and End wrap the virtual OnBegin, OnUpdate and
 * OnEnd hooks and are gated by IsRunning. Subclasses call End() themselves when they finish.
 */
using UnityEngine;

public class Effect  {

    protected  EffectConfig cfg;
    protected  Player player;

    public Effect(EffectConfig cfg, Player player)
    {
        this.cfg = cfg;
        this.player = player;
    }

    public bool IsRunning { get; set; }

    public bool Begin()
    {
        // IsRunning is set before OnBegin, so an OnBegin that calls End() leaves the effect
        // stopped.
        IsRunning = true;
        return OnBegin();
    }

    public virtual bool OnBegin()
    {            
        return true;
    }

    public void Update()
    {
        if (IsRunning)
        {
            // Unity treats a destroyed Transform as null, so a removed model ends the effect
            // before OnUpdate can run.
            if (player == null || player.modelContainerTF == null)
            {
                if(player != null)
                    player = null;
                End();
                return;
            }
            OnUpdate();
        }
    }

    public virtual void OnUpdate()
    {
        
    }

    public void End()
    {
        IsRunning = false;
        OnEnd();
    }

    public virtual void OnEnd()
    {

    }
}

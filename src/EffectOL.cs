/*
 * Base for a timed skill effect: Begin sets IsRunning and calls OnBegin, Update calls OnUpdate
 * each frame while running, and End clears the flag and calls OnEnd.
 */
using UnityEngine;

public class EffectOL
{
    public bool IsRunning { get; set; }

    protected EffectConfig cfg;
    protected PlayerOL player;

    public EffectOL(EffectConfig cfg, PlayerOL player)
    {
        this.cfg = cfg;
        this.player = player;
    }

    public bool Begin()
    {
        // Set first so that OnBegin can call End and leave the effect stopped.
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
            // A lost player or model transform ends the effect rather than updating it.
            if (player == null || player.modelContainerTF == null)
            {
                if (player != null)
                {
                    player = null;
                }
                End();
            }
            else
            {
                OnUpdate();
            }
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

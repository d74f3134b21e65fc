/*
 * Bomb button that lights its child effect when ShowEffect is called and turns it off through a
 * one-shot SingleUpdateCS timer after the given seconds (default one), clearing the timer
 * afterwards.
 */
using UnityEngine;

public class BombBtnItem : JoystickBtnItem
{
    protected GameObject effect;
    protected SingleUpdateCS timer;

    public BombBtnItem(GameObject go)
        : base(go)
    { 
        
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        effect = GetChild("fx_anjianchufa");
    }

    public void ShowEffect(float time = 1f)
    {
        if (timer == null)
        {
            timer = SingleUpdateCS.GetInstance();
        }
        timer.StartTimer(onComplete, time, 1);
        effect.SetActive(true);
    }

    void onComplete()
    {
        timer = null;
        effect.SetActive(false);
    }
}

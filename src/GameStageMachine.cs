/*
 * Holds one LoginStage and one BattleStage, created in Init and reused, so their fields survive
 * across switches. Init makes login current without calling its Begin. Update and LateUpdate
 * forward to whichever stage is current.
 */
using UnityEngine;

public class GameStageMachine : Singleton<GameStageMachine>
{
    public enum StageType
    {
        None = 0,
        Login,
        Battle,
    }

    LoginStage  m_loginStage;
    BattleStage m_battleStage;

    GameStage m_curStage;

    public void Init()
    {
        m_loginStage = new LoginStage();
        m_battleStage= new BattleStage();

        m_curStage = m_loginStage;
    }

    public void Update()
    {
        if (m_curStage != null)
            m_curStage.Update();
    }

    public void LateUpdate()
    {
        if (m_curStage != null)
            m_curStage.LateUpdate();
    }

    public void ChangeStage(StageType type)
    {
        GameStage tarStage = null;
        switch (type)
        {
            case StageType.Login:
                tarStage = m_loginStage;
                break;

            case StageType.Battle:
                tarStage = m_battleStage;
                break;
        }

        // The old stage ends even for an unknown type, which then leaves no current stage and logs
        // a warning. Changing to the stage that is already current runs its End and then its Begin
        // again.
        if (m_curStage != null)
            m_curStage.End();

        m_curStage = tarStage;
        if(m_curStage == null)
        {
            Debug.LogWarning("[GameStageMachine.Change() => can't find type " + type + " stage!!!!]");
            return;
        }

        if (m_curStage != null)
            m_curStage.Begin();
    }

    public bool IsInGameStage()
    {
        return m_curStage is BattleStage;
    }
}

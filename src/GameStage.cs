/*
 * Base for the stages run by GameStageMachine, with empty Begin, Update and LateUpdate hooks; End
 * frees unused assets, which is why overrides call base.End().
 */
using UnityEngine;

public class GameStage
{
    protected GameStageMachine.StageType _stageType;
	public GameStage()
	{
        _stageType = GameStageMachine.StageType.None;
	}

	public virtual void Begin()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void LateUpdate()
	{
	}

	public virtual void End()
	{
        Resources.UnloadUnusedAssets();
    }
}

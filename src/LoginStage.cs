/*
 * Shows the login panel and plays the UI music on Begin, and stops the music on End. The first
 * Begin in the process shows the notice panel, tracked by the static CommonValue.HasShowNotice;
 * later Begins request the login award instead.
 */
using UnityEngine;

public class LoginStage : GameStage
{
	public LoginStage()
	{
	}

	public override void Begin()
	{
		base.Begin();
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);
        SoundManager.instance.PlayBack(SoundType.UIBG);
        onDialogClick(0);
    }

    void onDialogClick(int flag)
    {
        if (!CommonValue.HasShowNotice)
        {
            CommonValue.HasShowNotice = true;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.NoticePanel);
        }
        else
        {
            ActivityCtrl.Instance.GetLoginAward(false);
        }
    }

    public override void Update()
	{
		base.Update();
    }

	public override void End()
	{
        base.End();

        SoundManager.instance.StopBack(SoundType.UIBG);
	}
}

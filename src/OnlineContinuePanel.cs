/*
 * Reuses the team continue panel; when m_data is an int, start closes it and enters a
 * LocalRoomType.CHAOS room.
 */
using UnityEngine;

/// <summary>
/// 快速匹配比赛继续面板：与组队的相同，倒计时到保存的结束时间，开始按钮重新进入快速匹配的房间
/// </summary>
public class OnlineContinuePanel : TeamGameContinuePanel
{
	protected override void OnShow()
	{
		base.OnShow();
		if (m_data is int)
			UIEventListener.Get(GetChild("frame/startBtn")).onClick = OnStartBtnClick;
	}

	private void OnStartBtnClick(GameObject go)
	{
		OnCloseBtnClick(null);
		new GameCtrlBase().SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.CHAOS);
	}
}

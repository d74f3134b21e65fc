using System;
using System.Collections.Generic;
//---------------------自定义事件参数---------------------

public class EventManager : Singleton<EventManager>
{
	private Dictionary<string, List<EventHandler>> dictEv = new Dictionary<string, List<EventHandler>>();
	private Dictionary<EventHandler, string> deleteMap = new Dictionary<EventHandler, string>();
	private List<KeyValuePair<EventHandler, string>> deleteExtra = new List<KeyValuePair<EventHandler, string>>();
	private bool mIsFireEvent = false;
	public EventManager()
	{
		
	}

	public void AddEventListener(string eventName, EventHandler evHandle)
	{
		List<EventHandler> listEvent = null;
		// Names are created on first add. An empty list is left in the dictionary after its last
		// handler is removed.
		if(dictEv.ContainsKey(eventName))
			listEvent = dictEv[eventName];
		else
		{
			listEvent = new List<EventHandler>();
			dictEv.Add(eventName, listEvent);			
		}
		// Adding a handler back cancels a queued removal, but only if the removal was queued for
		// this same event name. A handler that is then still in the list is not added again.
		bool queued = deleteMap.ContainsKey(evHandle) && deleteMap[evHandle] == eventName;
		if(queued)
			deleteMap.Remove(evHandle);
		else
			queued = deleteExtra.Remove(new KeyValuePair<EventHandler, string>(evHandle, eventName));
		if(!queued || !listEvent.Contains(evHandle))
			listEvent.Add(evHandle);
	}

	/// <summary>
	/// An unknown event name, or a handler that was never added, is ignored without error.
	/// </summary>
	public void RemoveEventListener(string eventName, EventHandler evHandle)
	{
		if(dictEv.ContainsKey(eventName))
		{
			List<EventHandler> listEvent = dictEv[eventName];
			// While events are being fired, the removal is queued in deleteMap and not made
			// directly, so the list being walked keeps its indices.
			if(mIsFireEvent)
			{
				// deleteMap holds one event name per handler. Queuing the same handler for a
				// second event stores that removal in deleteExtra.
				if(deleteMap.ContainsKey(evHandle))
				{
					if(deleteMap[evHandle] != eventName)
						deleteExtra.Add(new KeyValuePair<EventHandler, string>(evHandle, eventName));
				}
				else
				{
					deleteMap.Add(evHandle, eventName);
				}
			}
			else
				listEvent.Remove(evHandle);			
		}
	}

	public void FireEvent(string eventName, object sender = null, EventArgs args = null)
	{
		// Removals requested during dispatch are only applied here, at the start of the next
		// outermost FireEvent, and never while handlers run. Until that happens the removed
		// handler stays in its list.
		if(!mIsFireEvent && (deleteMap.Count > 0 || deleteExtra.Count > 0))
		{
			//在事件激发的时候不能修改事件列表
			//真正删除对象
			foreach(EventHandler key in deleteMap.Keys)
			{
				string name = deleteMap[key];
				if(dictEv.ContainsKey(name))
				{
					List<EventHandler> listEvent = dictEv[name];
					listEvent.Remove(key);
				}				
			}
			deleteMap.Clear();
			foreach(KeyValuePair<EventHandler, string> pair in deleteExtra)
			{
				if(dictEv.ContainsKey(pair.Value))
					dictEv[pair.Value].Remove(pair.Key);
			}
			deleteExtra.Clear();
		}
		
		
		if(dictEv.ContainsKey(eventName))
		{
			List<EventHandler> listEvRes = dictEv[eventName];
			int nCount = listEvRes.Count;
			// The count is taken before the loop, so a listener added to this event during
			// dispatch does not run until the next fire.
			bool wasFiring = mIsFireEvent;
			for(int i = 0; i < nCount; ++i)
            {
                // The flag is set inside the loop and put back to its earlier value after it, so a
                // nested FireEvent from a handler leaves the outer dispatch's removals queued.
                mIsFireEvent = true;
                // Handlers run in the order they were added. A handler added under the same name
                // more than once runs once per add.
                listEvRes[i](sender, args);			
			}
            // If a handler throws, this line is skipped and the flag stays true. Later removals
            // are then only queued, and they are not applied until a fire completes normally.
            mIsFireEvent = wasFiring;
		}
	}
}

public class IntResultEventArgs : EventArgs
{
	public int Result;
}

public class StringResultEventArgs : EventArgs
{
	public string Result;
}

public class BoolResultEventArgs : EventArgs
{
	public bool Result;
}
	
public class FloatResultEventArgs : EventArgs
{
	public float Result;
}

public class LongResultEventArgs : EventArgs
{
	public long Result;
}

public class S2CEventArgs : EventArgs
{
	public ScBase Result;
}

public class DictionaryEventArgs<K,V> : EventArgs
{
	public Dictionary<K,V> Result;
}

public class Vector3ResultEventArgs : EventArgs
{
	public UnityEngine.Vector3 Pos;
	public int Point;
}

public class PlaceInfoResultEventArgs : EventArgs
{
    public LocalMsg.PlaceInfo Result;
    public long PlayerID;
    public int Score;
    public float delay;//延迟显示
}

public class PlayerItemResultEventArgs : EventArgs
{
    public room.PlayerItem Result;
    public long KillID;
}

public class EventName
{
	public const string BallNumChange = "BallNumChange";//球数量改变了
	public const string BallPowerChange = "BallPowerChange";//球爆炸威力改变了
	public const string SpeedChange = "SpeedChange";//角色速度改变了
	public const string PropNumChange = "PropNumChange";//道具数量变化
	public const string ShoeNumChange = "ShoeNumChange";//鞋子数量变化
	public const string SkillPropChange = "SkillPropChange";
	public const string PlayerBaseInfoChange = "PlayerBaseInfoChange";
	public const string BattleTimeLeftChange = "BattleTimeLeftChange";
	public const string GameStart = "GameStart";
	public const string GameOver = "GameOver";
	public const string SkillCDReset = "SkillCDReset";
	public const string ChooseRoleIDChange = "ChooseRoleIDChange";
	public const string BattlePointChange = "BattlePointChange";
	
	public const string  UnregisterAndRelogin = "UnregisterAndRelogin";//通知取消注册重发送断线链接请求

	public const string RegisterChange = "RegisterChange";//注册类型改变了
	public const string UserNameChange = "UserNameChange";//账号名改变了
	public const string SexChange = "SexChange";//性别改变了
	public const string AgeChange = "AgeChange";//年龄改变了
	public const string PhoneChange = "PhoneChange";//电话改变了
	public const string TouXiangChange = "TouXiangChange";//头像改变了
	public const string LeftRightSetChange = "LeftRightSetChange";//左右手改变了
	public const string AlphaSetChange = "AlphaSetChange";//半透明设置
	
	public const string GetRank = "GetRank";//获取排行榜
	public const string LoadingProgressValue = "LoadingProgressValue";//加载进度改变
	public const string GetBattleReport = "GetBattleReport";//获取战报
	public const string StarNumChange = "StarNumChange";//得到金星数量改变
	public const string BgSoundChange = "BgSoundChange";//音量改变
	public const string LoadResChange = "LoadResChange";//资源加载完毕
	public const string ConnectAndLoginGameerver = "ConnectAndLoginGameerver";//链接登陆游戏服务端
	public const string ShowGoldCollect = "ShowGoldCollect";//采集获得金星
	public const string ShowMinimap = "ShowMinimap";//显示小地图
	public const string GetCombatGains = "GetCombatGains";//获取战斗收益
	public const string HeroDying = "HeroDying";//英雄濒死提醒
	public const string GetTodayBest = "GetTodayBest";//今日最佳
	public const string BombBursPlaceInfoMessage = "BombBursPlaceInfoMessage";//炸弹爆炸炮弹防X
	public const string UpdatePlaceInfoMessage = "UpdatePlaceInfoMessage";//刷新雷达中的X
	public const string BombBursPlayerItemMessage = "BombBursPlayerItemMessage";//玩家自己爆炸炸毁道具
	public const string PlayerDelResPlaceInfoMessage = "PlayerDelResPlaceInfoMessage";//玩家因为自己爆炸炸毁防X消失
	public const string UseGoodsChanged = "UseGoodsChanged";//使用的道具变化
	public const string OnMoneyChanged = "OnMoneyChanged";//金钱数改变了
	public const string ResetUserInfo = "ResetUserInfo";//重置用户信息
	public const string ShowPickupTip = "ShowPickupTip";//显示拾取提示
	public const string OnClearScene = "OnClearScene";//清理场景

	public const string ServerTimeNotSameError10021 = "ServerTimeNotSameError10021"; //客户端与服务器端的时间不一致
	public const string BombLaydown = "BombLaydown";//放炸弹
	public const string BombDispose = "BombDispose";
	public const string HasReadMessage = "HasReadMessage";//有未读消息

	public const string UploadHeadImageSuccMessage = "UploadHeadImageSuccMessage";//头像上传成功
	public const string UploadHeadImageFailMessage = "UploadHeadImageFailMessage";//头像上传失败
	public const string FirstLoginMessage = "FirstLoginMessage";//第一次登陆
	public const string LogoutMessage= "LogoutMessage";//登出
	public const string LoginMessage = "LoginMessage";//已经登陆
	public const string UploadVoiceSuccMessage = "UploadVoiceSuccMessage";//上传语音文件成功
	public const string RoomModePlayerListUpdateMessage = "RoomModePlayerListUpdateMessage";//房间玩家列表更新了
	public const string RoomModePlayerLeaveMessage = "RoomModePlayerLeaveMessage";
	public const string GamePlayerDeadMessage = "GamePlayerDeadMessage";
	public const string ShowRoomWarningMessage = "ShowRoomWarningMessage";//封停警告
	public const string LookPlayRoomLogMessage = "LookPlayRoomLogMessage";//查看回放
	public const string ShowBuffBnMessage = "ShowBuffBnMessage";//显示Buff使用按
	public const string JoinRoomFailMessage = "JoinRoomFailMessage";//获取随机房间失败
	public const string ShowRoomEndMessage = "ShowRoomEndMessage";//显示房间结束界面
	public const string ShareResultMessage = "ShareResultMessage";//分享结果
	public const string SelfMoveMessage = "SelfMoveMessage";//通知移动了
	public const string HangUpMessage = "HangUpMessage";//挂机房间被踢出
	public const string UploadPicSuccMessage = "UploadPicSuccMessage";//头像上传成功
	public const string UploadPicFailMessage = "UploadPicFailMessage";//头像上传失败
	public const string ReportSuccMessage = "ReportSuccMessage";//举报成功

	//邮件
	public const string ClickMailItemMessage = "ClickMailItemMessage";
	public const string DelMailItemMessage = "DelMailItemMessage";
	public const string UpdateMailReadCountMessage = "UpdateMailReadCountMessage";
}

using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Xunit;

// Rules of the shared classes: timers, tables and the message-id lists.
public class InfraTests
{
	public InfraTests()
	{
		Engine.Reset();
	}

	static void Run(float seconds)
	{
		Engine.Advance(seconds);
		TimerHeap.Update();
	}

	[Fact]
	public void TimersFireInStartOrderAndRepeat()
	{
		var fired = new List<string>();
		TimerHeap.AddTimer(300, 0, () => fired.Add("late"));
		TimerHeap.AddTimer(100, 0, () => fired.Add("early"));
		uint rep = TimerHeap.AddTimer(50, 100, () => fired.Add("rep"));
		Run(0.06f);
		Run(0.06f);
		Run(0.1f);
		Run(0.2f);
		Assert.Equal(new[] { "rep", "early", "rep", "rep", "late" }, fired);
		TimerHeap.DelTimer(rep);
		TimerHeap.DelTimer(0);
		TimerHeap.DelTimer(rep);
		Run(0.5f);
		Assert.Equal(5, fired.Count);
	}

	[Fact]
	public void TimerDeletedInsideAnEarlierCallbackDoesNotFire()
	{
		var fired = new List<string>();
		uint second = 0;
		TimerHeap.AddTimer(10, 0, () => { fired.Add("first"); TimerHeap.DelTimer(second); });
		second = TimerHeap.AddTimer(20, 0, () => fired.Add("second"));
		Run(0.1f);
		Assert.Equal(new[] { "first" }, fired);
	}

	[Fact]
	public void LevelByStarUsesInclusiveRanges()
	{
		LevelConfig.Parse(Singleton<GameResMgr>.Instance.GetXmlByName(LevelConfig.urlKey).SelectSingleNode("Config"));
		Assert.Equal(1, LevelConfig.GetDataByStar(3).Id);
		Assert.Equal(2, LevelConfig.GetDataByStar(4).Id);
		Assert.Equal(12, LevelConfig.GetDataByStar(57).Id);
		Assert.Null(LevelConfig.GetDataByStar(-1));
	}

	[Fact]
	public void EveryMessageOfTheFourTablesIsAGameClassWithItsOwnKey()
	{
		string[] tables = ProtocolConfig.urlKey.Split(',');
		for (int i = 0; i < tables.Length; i++)
		{
			XmlDocument xml = Singleton<GameResMgr>.Instance.GetXmlByName(tables[i]);
			ProtocolConfig.Parse(xml.SelectSingleNode("MsgListes"), i);
		}
		var keys = new HashSet<int>();
		foreach (ProtocolConfig cfg in ProtocolConfig.Get().Values)
		{
			Type type = typeof(ProtocolConfig).Assembly.GetType(cfg.MsgName);
			Assert.True(type != null, cfg.MsgName);
			Assert.Equal(ProtocolConfig.MergeKey(cfg.MsgId, cfg.SocketId), ProtocolConfig.GetMsgId(type));
			Assert.True(keys.Add(ProtocolConfig.GetMsgId(type)), cfg.MsgName);
		}
		Assert.Equal(0, ProtocolConfig.GetSocketId(typeof(msg.LoginReq)));
		Assert.Equal(1, ProtocolConfig.GetSocketId(typeof(room.PlayerMoveReqs)));
		Assert.Equal(2, ProtocolConfig.GetSocketId(typeof(playroom.PlayerMoveReqs)));
		Assert.Equal(3, ProtocolConfig.GetSocketId(typeof(grouproom.PlayerMoveReqs)));
		Assert.Equal(-1, ProtocolConfig.GetMsgId(typeof(InfraTests)));
	}
}

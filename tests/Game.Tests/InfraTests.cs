/*
 * Exercises the shared infrastructure directly, inside the test process. Each test starts from a
 * reset engine and from an empty message-id dictionary, which is cleared through reflection
 * because the field is private. Timer tests advance the engine clock and then drain TimerHeap
 * through Run. Table tests read the shipped XML through GameResMgr and each config class's static
 * Parse. Event tests check when listeners that are removed or re-added during a dispatch take
 * effect, and the last test checks how UIGridItemList reuses and hides grid children.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using galrera.mvc;
using UnityEngine;
using Xunit;

// Rules of the shared classes: timers, tables and the message-id lists.
public class InfraTests
{
	public InfraTests()
	{
		Engine.Reset();
		// Without this, message ids parsed by an earlier test would still be visible to this one.
		typeof(ProtocolConfig).GetField("Dictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Reads the four message-id tables afresh, as ConfigManager does.</summary>
	internal static void ParseProtocolTables()
	{
		// Starts from an empty dictionary so the rows checked afterwards come only from this
		// parse.
		typeof(ProtocolConfig).GetField("Dictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// urlKey names the four tables separated by commas, and each table is parsed together with
		// its position in that list.
		string[] tables = ProtocolConfig.urlKey.Split(',');
		for (int i = 0; i < tables.Length; i++)
			ProtocolConfig.Parse(Singleton<GameResMgr>.Instance.GetXmlByName(tables[i]).SelectSingleNode("MsgListes"), i);
	}

	static void Run(float seconds)
	{
		// The clock moves first so that the timers updated next see the new time.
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
		// The four steps take the clock to 0.06, 0.12, 0.22 and 0.42 s, so the 100 ms timer is due
		// by the second step and the 300 ms one only by the last.
		Run(0.06f);
		Run(0.06f);
		Run(0.1f);
		Run(0.2f);
		Assert.Equal(new[] { "rep", "early", "rep", "rep", "late" }, fired);
		// Deleting the same id twice, and deleting 0, must not throw; once the repeating timer is
		// gone, nothing fires in the half second that follows.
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
		// The lambda reads second when it runs, after the next line has assigned it, so it deletes
		// the real timer.
		TimerHeap.AddTimer(10, 0, () => { fired.Add("first"); TimerHeap.DelTimer(second); });
		second = TimerHeap.AddTimer(20, 0, () => fired.Add("second"));
		Run(0.1f);
		Assert.Equal(new[] { "first" }, fired);
	}

	[Fact]
	public void LevelByStarUsesInclusiveRanges()
	{
		LevelConfig.Parse(Singleton<GameResMgr>.Instance.GetXmlByName(LevelConfig.urlKey).SelectSingleNode("Config"));
		// The star ranges include both ends: star 3 is still level 1 and star 4 is already level
		// 2, while -1 matches no row and gives null.
		Assert.Equal(1, LevelConfig.GetDataByStar(3).Id);
		Assert.Equal(2, LevelConfig.GetDataByStar(4).Id);
		Assert.Equal(12, LevelConfig.GetDataByStar(57).Id);
		Assert.Null(LevelConfig.GetDataByStar(-1));
	}

	[Fact]
	public void EveryMessageOfTheFourTablesIsAGameClassWithItsOwnKey()
	{
		ParseProtocolTables();
		var keys = new HashSet<int>();
		foreach (ProtocolConfig cfg in ProtocolConfig.Get().Values)
		{
			// Each MsgName must name a type in the same assembly as ProtocolConfig.
			Type type = typeof(ProtocolConfig).Assembly.GetType(cfg.MsgName);
			Assert.True(type != null, cfg.MsgName);
			// The key merges the message id with the socket id, so the same id on two sockets
			// stays distinct; the next line rejects duplicate keys.
			Assert.Equal(ProtocolConfig.MergeKey(cfg.MsgId, cfg.SocketId), ProtocolConfig.GetMsgId(type));
			Assert.True(keys.Add(ProtocolConfig.GetMsgId(type)), cfg.MsgName);
		}
		Assert.Equal(0, ProtocolConfig.GetSocketId(typeof(msg.LoginReq)));
		Assert.Equal(1, ProtocolConfig.GetSocketId(typeof(room.PlayerMoveReqs)));
		Assert.Equal(2, ProtocolConfig.GetSocketId(typeof(playroom.PlayerMoveReqs)));
		Assert.Equal(3, ProtocolConfig.GetSocketId(typeof(grouproom.PlayerMoveReqs)));
		// A type that is in no table gets -1.
		Assert.Equal(-1, ProtocolConfig.GetMsgId(typeof(InfraTests)));
	}
	[Fact]
	public void EveryShippedTableParsesToRows()
	{
		var errors = new List<string>();
		// Any error or exception logged while the tables are parsed fails the test.
		Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
		ConfigManager mgr = new ConfigManager();
		mgr.Parse();
		Assert.Empty(errors);
		// _cfgTypes holds every table type that the manager parsed; each one must have a static
		// collection field with at least one row.
		var types = (Dictionary<string, Type>)typeof(ConfigManager).GetField("_cfgTypes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mgr);
		foreach (Type type in types.Values)
		{
			bool rows = false;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				var table = f.GetValue(null) as System.Collections.ICollection;
				if (table != null && table.Count > 0)
					rows = true;
			}
			Assert.True(rows, type.Name + " has no rows");
		}
	}

	[Fact]
	public void ViewsAreFreshInstances()
	{
		GameObject a = Singleton<GameResMgr>.Instance.GetUIPrefabByName("ConfirmPanel");
		GameObject b = Singleton<GameResMgr>.Instance.GetUIPrefabByName("ConfirmPanel");
		Assert.NotNull(a);
		Assert.NotSame(a, b);
		Assert.Null(Singleton<GameResMgr>.Instance.GetXmlByName("NoSuchTable"));
	}

	[Fact]
	public void ListenerRemovedAndAddedBackDuringADispatchRunsOnceFromTheNext()
	{
		var dispatcher = new EventDispatcher();
		var calls = new List<string>();
		EventListener later = null;
		EventListener first = d => { calls.Add("first"); dispatcher.RemoveListener("e", later); dispatcher.AddListener("e", later); };
		later = d => calls.Add("later");
		// first (priority 2) runs before later (priority 1). Removing and re-adding later inside
		// first keeps later out of this dispatch, and the next dispatch runs it exactly once.
		dispatcher.AddListener("e", first, 2);
		dispatcher.AddListener("e", later, 1);
		dispatcher.DispatchType("e", null);
		Assert.Equal(new[] { "first" }, calls);
		calls.Clear();
		dispatcher.RemoveListener("e", first);
		dispatcher.DispatchType("e", null);
		Assert.Equal(new[] { "later" }, calls);
	}

	[Fact]
	public void EventHandlersRemovedAndAddedBackDuringAFireRunOnceAndLeaveEveryEventTheyLeft()
	{
		var events = new EventManager();
		int again = 0, fresh = 0, left = 0;
		EventHandler added = (s, a) => again++;
		EventHandler never = (s, a) => fresh++;
		EventHandler leaving = (s, a) => left++;
		EventHandler first = (s, a) =>
		{
			events.RemoveEventListener("e", added);
			events.AddEventListener("e", added);
			events.RemoveEventListener("e", never);
			events.AddEventListener("e", never);
			events.RemoveEventListener("x", leaving);
			events.RemoveEventListener("y", leaving);
		};
		events.AddEventListener("e", first);
		events.AddEventListener("e", added);
		events.AddEventListener("x", leaving);
		events.AddEventListener("y", leaving);
		events.FireEvent("e");
		events.RemoveEventListener("e", first);
		again = 0;
		events.FireEvent("e");
		events.FireEvent("x");
		events.FireEvent("y");
		// After first is gone, added runs once rather than twice. never, which first added
		// mid-fire, runs only in the second fire. leaving has left both x and y.
		Assert.Equal((1, 1, 0), (again, fresh, left));
	}

	[Fact]
	public void AHandlerRemovedRightAfterANestedFireIsTakenOffOnlyOnceTheOuterFireEnds()
	{
		var events = new EventManager();
		var calls = new List<string>();
		EventHandler last = (s, a) => calls.Add("last");
		// This handler removes last after its nested fire, but last still runs in this outer fire
		// and is gone only from the next one.
		events.AddEventListener("e", (s, a) => { events.FireEvent("inner"); events.RemoveEventListener("e", last); });
		events.AddEventListener("e", last);
		events.AddEventListener("inner", (s, a) => calls.Add("inner"));
		events.FireEvent("e");
		events.FireEvent("e");
		Assert.Equal(new[] { "inner", "last", "inner" }, calls);
	}

	// A machine whose decimal separator is a comma reads the tables' "0.5" as 0.5 too.
	[Fact]
	public void TableDecimalsReadTheSameUnderACommaCulture()
	{
		System.Globalization.CultureInfo old = System.Globalization.CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma; the finally block restores the culture so later
		// tests are unaffected.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			GameConfig.Parse(Singleton<GameResMgr>.Instance.GetXmlByName(GameConfig.urlKey).SelectSingleNode("Config"));
			Assert.Equal(0.5f, GameConfig.Get<float>("ShoeAddSpeed"));
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = old;
		}
	}

	/// <summary>
	/// Names each row after its data, so the test can see which child received which item.
	/// </summary>
	class Row : UIBaseItem
	{
		public override void SetData(object data)
		{
			base.SetData(data);
			gameObject.name = "row" + data;
		}
	}

	[Fact]
	public void GridRowsFollowTheGridChildren()
	{
		var grid = new GameObject("grid");
		grid.AddComponent<UIGrid>();
		// The grid starts with one child. Three items give three children named row0 to row2 in
		// order; a single item afterwards leaves the extra children in place but inactive.
		new GameObject("item").transform.SetParent(grid.transform, false);
		var list = new UIGridItemList<Row>(grid);
		list.SetDataList(new[] { 0, 1, 2 });
		for (int i = 0; i < 3; i++)
			Assert.Equal("row" + i, grid.transform.GetChild(i).name);
		list.SetDataList(new[] { 5 });
		Assert.True(grid.transform.GetChild(0).gameObject.activeSelf);
		Assert.False(grid.transform.GetChild(1).gameObject.activeSelf);
	}
}

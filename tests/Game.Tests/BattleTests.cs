using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The single-player battle from the lobby to the end screen, then its rules on the game's own map 1
// (15x11, walls round the edge and on every even (x,z), boxes between):
//    012345678901234
//  0 ###############
//  1 #S..b.b.b.b..S#
//  2 #.#b#b#b#b#b#.#
//  3 #.b.bbb.bbb.b.#
//  4 #b#b#b#b#b#b#b#
//  5 #.bbb.ggg.bbb.#
//  6 #b#b#b#b#b#b#b#
//  7 #.b.bbb.bbb.b.#
//  8 #.#b#b#b#b#b#.#
//  9 #S..b.b.b.b..S#
// 10 ###############
public class BattleTests
{
	[Fact]
	public void BattleFromTheLobbyToTheEndScreenAndBack()
	{
		using (var game = new GameSession())
		{
			// role 101's skill is Jump, which shows on the grid
			lock (game.Server.Gate) game.Server.State.Data.CombatBase.UserSkin = 101;
			game.EnterLobby();
			game.Do("click LoginPanel/landBtn");
			string screen = game.WaitFor("GuidePanel/CloseBtn");
			Assert.Equal(1, Regex.Matches(screen, "PlayerRoot/Hero cell").Count);
			Assert.True(Regex.Matches(screen, "PlayerRoot/Player cell").Count >= 3);
			game.Do("click GuidePanel/CloseBtn");

			// every spawn cell has two open cells towards the middle row
			int[] start = HeroCell(game.Show());
			string key = start[1] <= 3 ? "S" : "W";
			game.Do("key " + key + " 0.4");
			game.Wait(0.6f);
			int[] moved = HeroCell(game.Show());
			Assert.Equal(start[0], moved[0]);
			Assert.Equal(key == "S" ? 1 : -1, moved[1] - start[1]);
			game.Do("key J");
			game.Wait(0.8f);
			int[] jumped = HeroCell(game.Show());
			Assert.True(Math.Abs(jumped[1] - moved[1]) >= 1, "the jump went nowhere");

			// a bomb under the hero traps it; the needle frees it; the next one kills it
			game.Do("key Space");
			game.Wait(0.1f);
			Assert.Matches("OtherRoot/newBomb\\S* cell " + jumped[0] + "," + jumped[1], game.Show());
			game.WaitFor("BattlePanel/dying", 5);
			Assert.Contains("PropBtn/countbar/count \"1\"", game.Show());
			game.Do("click BattlePanel/ButtonsSubPanel/PropBtn");
			game.Wait(0.1f);
			screen = game.Show();
			Assert.DoesNotContain("BattlePanel/dying", screen);
			Assert.Contains("PropBtn/countbar/count \"0\"", screen);
			game.Do("key Space");
			game.WaitFor("DeadPanel/frame/continueBtn", 12);
			game.Do("click DeadPanel/frame/continueBtn");
			game.Wait(0.5f);
			screen = game.Show();
			Assert.DoesNotContain("DeadPanel", screen);
			Assert.Contains("PlayerRoot/Hero cell", screen);

			// the battle runs its configured time, then the report goes to the server
			// (each panel takes its clicks once it shows "点击继续")
			screen = game.WaitFor("Panel/ContinueLbl", 200f);
			for (int i = 0; i < 5 && screen.Contains("AchievementPanel"); i++)
			{
				game.Do("click AchievementPanel/BG");
				game.Wait(0.5f);
				screen = game.WaitFor("Panel/ContinueLbl");
			}
			Assert.Contains("single/single_combat251", game.Server.ReceivedNames("http"));
			Assert.Contains("LevelTipsPanel/levelTips \"青铜3段\"", screen);
			string rank = Regex.Match(screen, "LevelTipsPanel/rankLbl \"第(\\d)名\"").Groups[1].Value;
			game.Do("click LevelTipsPanel/Block");
			screen = game.WaitFor("EndPanel/backBtn");
			Assert.Contains("EndPanel/rankNum/killCount1_ sprite=f-" + rank, screen);
			Assert.True(Regex.Matches(screen, "EndPanel/randGrid/rankItem\\(Clone\\)/name").Count >= 4);
			game.Do("click EndPanel/backBtn");
			screen = game.WaitFor("LoginPanel/landBtn");
			Assert.DoesNotContain("PlayerRoot/", screen);
		}
	}

	static int[] HeroCell(string screen)
	{
		Match m = Regex.Match(screen, "PlayerRoot/Hero cell (\\d+),(\\d+)");
		Assert.True(m.Success, screen);
		return new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) };
	}

	// ---- rules, on the game's own classes in this context ----

	public class Rules : IDisposable
	{
		public Rules()
		{
			Engine.Reset();
			// the battle's tables, as ConfigManager.Parse reads them (without the message lists)
			Singleton<MapConfigMgr>.Instance.Init();
			foreach (Type t in new[] { typeof(GameConfig), typeof(RoleConfig), typeof(SkillConfig), typeof(PropConfig), typeof(BuffConfig),
				typeof(BombConfig), typeof(BombFxConfig), typeof(BoxItemConfig), typeof(RandomItemConfig), typeof(LevelConfig), typeof(KillTipsConfig), typeof(NameConfig), typeof(LanguageConfig) })
				t.GetMethod("Parse").Invoke(null, new object[] { Singleton<GameResMgr>.Instance.GetXmlByName((string)t.GetField("urlKey").GetValue(null)).SelectSingleNode("Config") });
			Singleton<SceneMgr>.Instance.InitScene(1);
			new GameObject("MainEntry").AddComponent<SoundManager>();
		}

		public void Dispose()
		{
			Singleton<SceneMgr>.Instance.Clear();
		}

		// Frames as the battle stage runs them: the engine's, then the scene's and the timers.
		static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += Engine.FixedStep)
			{
				Engine.Frame(Engine.FixedStep);
				Singleton<SceneMgr>.Instance.Update();
				TimerHeap.Update();
			}
		}

		static Bomb Place(int x, int z, int radius)
		{
			return Singleton<BombMgr>.Instance.CreateBomb(0, x, z, radius, false, BombConfig.Get(701), BombFxConfig.Get(101));
		}

		static bool BoxAlive(int x, int z)
		{
			FixedNpc npc;
			return Singleton<NpcMgr>.Instance.FixedNpcsDic.TryGetValue(GridPosVo.MergeGridId(x, z), out npc) && npc.m_blIsAlive
				&& npc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy;
		}

		static Player Ai(int x, int z)
		{
			return Singleton<PlayerMgr>.Instance.CreatePlayer(new PlayerDataModel(UnitType.Player, x, z, 101, 701, 101, 0));
		}

		static GridCell Cell(Vector3 position)
		{
			int x = 0, z = 0;
			Singleton<SceneInterface>.Instance.GetCell(position, ref x, ref z);
			return new GridCell((byte)x, (byte)z);
		}

		// Frames while the selector runs (at most 5 s); the player's cell follows its position as Player.Update keeps it.
		static void Walk(Player ai, BHTreeSelectorBase selector, Func<bool> going)
		{
			for (int i = 0; i < 100 && going(); i++)
			{
				Engine.Frame(0.05f);
				GridCell c = Cell(ai.position);
				ai.DataModel.CellX = c.X;
				ai.DataModel.CellZ = c.Z;
				selector.Update();
			}
		}

		static List<GridCell> Cross(int radius, int x, int z)
		{
			List<GridCell> range = null;
			Singleton<SceneInterface>.Instance.GetBombRange(radius, x, z, ref range);
			range.Add(new GridCell((byte)x, (byte)z));
			return range;
		}

		[Fact]
		public void BlastStopsAtWallsAndTheFirstBoxAndSetsOffBombsInReach()
		{
			// from (3,1) with power 3: left up to the wall, right and down not past the boxes
			Assert.Equal(new[] { new GridCell(3, 1), new GridCell(2, 1), new GridCell(1, 1) }, Cross(3, 3, 1).OrderByDescending(c => c.X));
			Place(3, 1, 3);
			Run(1.5f);
			Place(1, 1, 3);
			Run(1.7f);
			Assert.False(BoxAlive(4, 1));
			Assert.False(BoxAlive(3, 2));
			Assert.True(BoxAlive(6, 1));
			Assert.True(BoxAlive(3, 4));
			// the second bomb, 1.7 s into its 3 s fuse, went off with the first and broke (1,4)
			Assert.False(BoxAlive(1, 4));
			Assert.Empty(Singleton<BombMgr>.Instance.BombsDic);
		}

		[Fact]
		public void DestroyedBoxesDropBoxItemsOnTheirOwnCellsSomeOfTheTime()
		{
			UnityEngine.Random.InitState(1);
			foreach (int[] b in new[] { new[] { 5, 1 }, new[] { 9, 1 }, new[] { 5, 9 }, new[] { 9, 9 } })
				Place(b[0], b[1], 1);
			Run(3.3f);
			var boxes = new[] { "4,1", "6,1", "5,2", "8,1", "10,1", "9,2", "4,9", "6,9", "5,8", "8,9", "10,9", "9,8" };
			Assert.DoesNotContain(Singleton<NpcMgr>.Instance.CanDestroyFixedNpcs, b => b.m_blIsAlive && boxes.Contains(b.DataModel.CellX + "," + b.DataModel.CellZ));
			ICollection<Prop> drops = Singleton<SceneMgr>.Instance.PropDic.Values;
			foreach (Prop p in drops)
			{
				Assert.Contains(p.DataModel.CellX + "," + p.DataModel.CellZ, boxes);
				Assert.NotNull(BoxItemConfig.Get(p.DataModel.PropCfg.Id));
			}
			// DropProbability is 60 %: twelve boxes, neither none nor all
			Assert.InRange(drops.Count, 1, boxes.Length - 1);
		}

		[Fact]
		public void PickupsRaiseStatsUpToTheirCapsAndTrapsSpareTheirOwner()
		{
			Player ai = Ai(1, 9), other = Ai(1, 1);
			PlayerDataModel m = ai.DataModel;
			// a prop on the player's cell, picked up by its next update
			Func<Player, int, int, bool> pick = (p, id, owner) =>
			{
				Singleton<SceneMgr>.Instance.CreateProp(owner, p.DataModel.CellX, p.DataModel.CellZ, PropConfig.Get(id));
				p.Update();
				return !Singleton<SceneMgr>.Instance.PropDic.ContainsKey(GridPosVo.MergeGridId(p.DataModel.CellX, p.DataModel.CellZ));
			};
			for (int i = 0; i < 9; i++)
				Assert.True(pick(ai, 101, 0));
			Assert.Equal(8, m.TotalBallNum);
			Assert.True(pick(ai, 102, 0));
			Assert.Equal(2, m.TotalBallPower);
			Assert.True(pick(ai, 111, 0));
			Assert.Equal(3.5f, m.TotalSpeed);
			Assert.Equal(11, m.PickPropCount);
			Assert.InRange(m.BattlePoint, 11, 55);
			Assert.False(pick(ai, 1001, ai.ID));
			Assert.True(pick(other, 1001, ai.ID));
			Assert.Equal(1f, other.DataModel.TotalSpeed);
		}

		[Fact]
		public void BuffsLastTheirTimeAndANewOneEndsTheOld()
		{
			Player ai = Ai(1, 9);
			BuffMgr buffs = Singleton<BuffMgr>.Instance;
			buffs.AddBuff(ai.ID, 2005, 0, 0, 1 - ai.DataModel.Speed);
			Assert.Equal(1f, ai.DataModel.TotalSpeed);
			buffs.AddBuff(ai.ID, 2004, 0, 0, 0);
			Assert.Equal(3f, ai.DataModel.TotalSpeed);
			Assert.True(ai.DataModel.IsInvincible);
			// 5 s
			for (int i = 0; i < 52; i++)
			{
				Assert.True(ai.DataModel.IsInvincible || i > 48, "ended at " + i);
				Engine.Frame(0.1f);
				buffs.Update();
			}
			Assert.False(ai.DataModel.IsInvincible);
		}

		[Theory]
		[InlineData(2, 3, 0, 0, 3, 5)]   // bronze 3: the top three gain a star
		[InlineData(2, 4, 0, 0, 2, 4)]   // bronze never loses one
		[InlineData(13, 6, 0, 0, 12, 3)] // silver 3: sixth loses one
		[InlineData(13, 1, 9, 0, 17, 5)] // first (+1, MVP +1), killer (+1) with no death (+1)
		[InlineData(60, 1, 0, 2, 61, 5)] // master: first gains only the MVP star
		public void RankGivesStars(int oldStar, int rank, int kills, int deaths, int newStar, int beans)
		{
			var report = new BattleReport { OldStar = oldStar, Rank = rank, KillCount = kills, DeadCount = deaths };
			report.UpdateStar();
			Assert.Equal(newStar, report.NewStar);
			Assert.Equal(beans, report.GoldBean);
		}

		// ---- the AI's decisions ----

		[Fact]
		public void DodgeRunsOutOfTheBlastCross()
		{
			Player ai = Ai(1, 1);
			Place(2, 1, 1);
			List<GridCell> cross = Cross(1, 2, 1);
			BHTreeDodgeSeletor dodge = null;
			for (int i = 0; i < 10; i++)
			{
				dodge = new BHTreeDodgeSeletor(ai);
				Engine.Frame(0.5f);
				Assert.Same(dodge, dodge.DoCheck());
				dodge.OnBegin();
				Assert.True(ai.BHTreeData.IsNavigating);
				Assert.DoesNotContain(Cell(ai.BHTreeData.DestinationPos), cross);
			}
			Walk(ai, dodge, () => ai.BHTreeData.InDanger);
			Assert.DoesNotContain(Cell(ai.position), cross);
		}

		[Fact]
		public void AttackBombsOnlyWithASafeCellToRunTo()
		{
			// from (2,1) the only neighbour out of its own blast is (1,2), round the corner
			Player ai = Ai(2, 1);
			new BHTreeAttackSeletor(ai).OnBegin();
			Assert.Equal(ai.ID, Singleton<BombMgr>.Instance.BombsDic[GridPosVo.MergeGridId(2, 1)].DataModel.PlayerID);
			Assert.Equal(new GridCell(1, 2), Cell(ai.BHTreeData.DestinationPos));
			// from (1,3) every neighbour is a wall, a box or in the blast
			Player boxed = Ai(1, 3);
			boxed.BHTreeData.InAttack = true;
			new BHTreeAttackSeletor(boxed).OnBegin();
			Assert.False(boxed.BHTreeData.InAttack);
			Assert.Equal(0, Singleton<BombMgr>.Instance.GetPlayerBombCount(boxed.ID));
		}

		[Fact]
		public void DestroyBoxWalksToAReachableBoxAndBombsIt()
		{
			// from (1,8) only (1,7), (1,9), (2,9) and (3,9) are open; the first boxes in reach lie behind others
			Player ai = Ai(1, 8);
			var destroy = new BHTreeDestroyBoxSeletor(ai);
			Engine.Frame(3f);
			Assert.Same(destroy, destroy.DoCheck());
			destroy.OnBegin();
			Walk(ai, destroy, () => ai.BHTreeData.InDestroying);
			Bomb bomb = Singleton<BombMgr>.Instance.BombsDic.Values.Single();
			int x = bomb.DataModel.CellX, z = bomb.DataModel.CellZ;
			Assert.NotEqual(new GridCell(1, 8), new GridCell((byte)x, (byte)z));
			Assert.True(BoxAlive(x - 1, z) || BoxAlive(x + 1, z) || BoxAlive(x, z - 1) || BoxAlive(x, z + 1), "no box next to " + x + "," + z);
		}

		[Fact]
		public void PathSearchOnAnOpenMapGoesStraightToItsTarget()
		{
			FindGridPos.pool = null;
			var map = new MapCodeInfoX();
			map.SetSize(10, 10);
			map.AddKey((int)MapCode.Nothing);
			map.SetRect(0, 0, 10, 10, MapCode.Nothing);
			List<GridPosVo> path = map.AStarFind(map.GetFindKey((int)MapCode.Nothing), new GridPosVo(1, 1), new GridPosVo(5, 1), 0);
			Assert.Equal(new[] { "5,1", "4,1", "3,1", "2,1", "1,1" }, path.Select(p => p.GridX + "," + p.GridZ));
		}

		[Fact]
		public void PatrolEndsAtItsCellAndFindsNothingWhenWalledIn()
		{
			// (3,3) is closed in by four boxes
			var walledIn = new BHTreePatrolSeletor(Ai(3, 3));
			for (int i = 0; i < 3; i++)
			{
				Engine.Frame(0.5f);
				Assert.Null(walledIn.DoCheck());
			}
			Player ai = Ai(1, 9);
			var patrol = new BHTreePatrolSeletor(ai);
			Engine.Frame(0.5f);
			Assert.Same(patrol, patrol.DoCheck());
			patrol.OnBegin();
			GridCell target = Cell(ai.BHTreeData.DestinationPos);
			Assert.NotEqual(new GridCell(1, 9), target);
			Walk(ai, patrol, () => patrol.DoCheck() != null);
			Assert.Null(patrol.DoCheck());
			Assert.Equal(target, Cell(ai.position));
		}
	}
}

extern alias server;
using System;
using System.Linq;
using server::GameServer;
using Xunit;

// Quick match from the lobby's online button to EndPanelOL and back, against the stand-in server.
public class QuickMatchTests
{
	[Fact]
	public void QuickMatchFromTheLobbyToTheResultsAndBack()
	{
		using (var game = new GameSession())
		{
			lock (game.Server.Gate)
				game.Server.State.Data.QuickMatch.Seconds = 25;
			game.EnterLobby();
			game.WaitFor("SignPanel/closeBtn");
			game.Do("click SignPanel/closeBtn");
			game.Do("click LoginPanel/onlineBtn");
			game.WaitFor("OnlineStartPanel/frame/startBtn");
			game.Do("click OnlineStartPanel/frame/startBtn");
			Assert.Contains("已有1/6个玩家准备就绪", game.WaitFor("OnlineGamePanel/PlayerListBox/statusLb"));
			WaitInStep(game, "PlayerRoot/Hero cell");
			// The hero stays on its own bomb: the burst traps it, it dies and comes back.
			game.Do("key Space");
			WaitInStep(game, "OtherRoot/newBomb");
			WaitInStep(game, "DeadPanel/frame/title");
			WaitInStep(game, "AchievementPanel/BG");
			game.Wait(3f);
			game.Do("click AchievementPanel/BG");
			game.WaitFor("LevelTipsPanel/Block");
			game.Wait(3f);
			game.Do("click LevelTipsPanel/Block");
			string end = game.WaitFor("EndPanelOL/backBtn");
			Assert.Contains("randGrid/item (1)/deadLb \"1\"", end);
			game.Do("click EndPanelOL/backBtn");
			game.WaitFor("LoginPanel/landBtn");
			Assert.DoesNotContain("EndPanelOL", game.Show());
			var room = game.Server.ReceivedNames("room");
			Assert.Contains("room.PlayerBombBurstReq", room);
			Assert.Contains("room.PlayerReviveReq", room);
			lock (game.Server.Gate)
			{
				var user = game.Server.State.Users.Values.Single(u => u.Imei.Length > 0);
				var record = user.Games.Single();
				Assert.Equal((3, 1, 1, true), (record.Type, record.Rank, record.DieNum, record.IsMvp));
				Assert.Equal(record.NewStar, user.Star);
			}
		}
	}

	/// <summary>WaitFor with the game's clock held to the real one, which the server's battle clock, fuses and dying times follow.</summary>
	static string WaitInStep(GameSession game, string text)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (int step = 1; step <= 600; step++)
		{
			string screen = game.Show();
			if (screen.Contains(text))
				return screen;
			game.Wait(0.1f);
			System.Threading.Thread.Sleep((int)Math.Max(0, step * 100 - clock.ElapsedMilliseconds));
		}
		return game.WaitFor(text, 0f);
	}
}

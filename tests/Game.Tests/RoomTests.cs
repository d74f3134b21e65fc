using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Custom rooms from the lobby's room button, two players against one stand-in server.
public class RoomTests
{
	[Fact]
	public void CreateJoinByNumberAndPlayARoundToItsResult()
	{
		using var a = new GameSession();
		lock (a.Server.Gate)
			a.Server.State.Data.PlayRoom.RoundSeconds = new List<int> { 15, 30 };
		Lobby(a);
		a.Do("click LoginPanel/RoomMode");
		a.WaitFor("RoomModePanel/okBtn");
		a.Do("click RoomModePanel/okBtn");
		a.WaitFor("RoomCreatePanel/enterScore \"6000\"");
		a.Do("click RoomCreatePanel/roundSlider/icon1");
		a.Do("click RoomCreatePanel/Start");
		int number = int.Parse(Regex.Match(a.WaitFor("RoomReadyPanel/leftbord/roomNo"), "roomNo \"(\\d{6})\"").Groups[1].Value);

		// A game reads its device folder when it starts, so the second one starts after the first.
		using var b = new GameSession(a.Server);
		Lobby(b);
		b.Do("click LoginPanel/RoomMode");
		b.WaitFor("RoomModePanel/okBtn");
		b.Do("click RoomModePanel/enterGame");
		b.Do("click RoomModePanel/okBtn");
		b.WaitFor("RoomNumInputPanel/Start");
		Type(b, (number - 100000 + 1) % 900000 + 100000);
		b.WaitFor("PopPanel/BG/Content \"房间不存在!\"");
		b.Do("click RoomNumInputPanel/GridInput/clear");
		Type(b, number);
		WaitFor(b, a, "RoomReadyPanel/wait/Label");
		WaitFor(a, b, "RoomReadyPanel/roomtitle/playerNum \"2\"");
		a.Do("click RoomReadyPanel/Begin");
		WaitFor(b, a, "PlayerRoot/Hero cell");
		WaitFor(a, b, "PlayerRoot/Hero cell");
		// The owner stays on its own bomb: its death costs half of the points it holds (2000 brought in, and what the
		// burst's boxes gave).
		a.Do("key Space");
		string end = WaitFor(a, b, "EndPanelOLRoom/tip \"点击屏幕返回\"", 300);
		// Saving the record between rounds leaves the way out hidden until the final settlement.
		a.Do("click EndPanelOLRoom/saveBtn");
		a.Wait(0.5f);
		Assert.DoesNotContain("EndPanelOLRoom/backBtn", a.Show());
		a.Do("click EndPanelOLRoom/tap2");
		a.WaitFor("EndPanelOLRoom/title \"最终结算\"");

		lock (a.Server.Gate)
		{
			var players = a.Server.State.Users.Values.Where(u => u.Imei.Length > 0).OrderBy(u => u.Uid).ToList();
			Assert.Equal(new[] { (2, 2, 1), (2, 1, 0) }, players.Select(u => u.Games.Single()).Select(g => (g.Type, g.Rank, g.DieNum)));
			int points = players[0].Games.Single().Score;
			Assert.InRange(points, 1000, 1010);
			Assert.Contains("EndPanelOLRoom/title \"第1/1局\"", end);
			Assert.Contains($"randGrid/item (2)/beanLb \"[439B9E]{points}[-][EF5378]({points - 2000})[-]\"", end);
			Assert.Equal(new[] { points, 2000 }, players[0].Social.RoomGames.Single().Players.OrderBy(p => p.Uid).Select(p => p.Score));
			// The householder's 2 room sweets; a single 5-minute round gives none by rounds.
			Assert.Equal(new[] { 2, 0 }, players.Select(u => u.Sweet));
		}
	}

	static void Lobby(GameSession game)
	{
		game.EnterLobby();
		game.WaitFor("SignPanel/closeBtn");
		game.Do("click SignPanel/closeBtn");
	}

	static void Type(GameSession game, int number)
	{
		foreach (char digit in number.ToString())
			game.Do("click RoomNumInputPanel/GridInput/" + digit);
		game.Do("click RoomNumInputPanel/Start");
	}

	/// <summary>Runs both games in turn until the first one shows the text.</summary>
	static string WaitFor(GameSession game, GameSession other, string text, float maxSeconds = 60f)
	{
		for (float t = 0; t < maxSeconds; t += 0.5f)
		{
			other.Wait(0.25f);
			if (game.Show().Contains(text))
				break;
			game.Wait(0.25f);
		}
		return game.WaitFor(text, 0);
	}
}

/*
 * Two GameSessions share one server: the first session's player leads the team and the second's is
 * the invited friend. Lobby brings both games to the lobby, makes each player follow the other on
 * the server and runs frames for the main socket's login. WaitBoth then polls one screen while
 * running frames on both games, because a game moves only while its own frames run. Join uses it
 * for the invite, and Results uses it to click through the screens after the battle.
 */
using System;
using System.Linq;
using Xunit;

// Team mode – two friends make a team, match against robot teams, play and see the team results.
public class TeamTests
{
	[Fact]
	public void FriendsTeamUpMatchWithRobotsAndSeeTheTeamResults()
	{
		using (var a = new GameSession())
		using (var b = new GameSession(a.Server))
		{
			var server = a.Server;
			long ua, ub;
			Lobby(a, b, out ua, out ub);
			lock (server.Gate)
				server.State.Data.TeamMatch.Seconds = 15;

			a.Do("click LoginPanel/TeamMode");
			WaitBoth(a, b, "TeamRoomModePanel/enterGame");
			a.Do("click TeamRoomModePanel/enterGame");
			WaitBoth(a, b, "myFriendItem(Clone)/inviteBtn");
			a.Do("click TeamInvitePanel/Right/Scroll View/Grid/myFriendItem(Clone)/inviteBtn");
			WaitBoth(b, a, "TeamInviteAcceptPanel/root/yes");
			b.Do("click TeamInviteAcceptPanel/root/yes");
			// At 2/3 the friend sees that it waits for the leader, while the leader gets the begin
			// button.
			Assert.Contains("waitLeaderStart", WaitBoth(b, a, "(2/3)"));
			Assert.Contains("TeamInvitePanel/beginBtn", WaitBoth(a, b, "(2/3)"));

			a.Do("click TeamInvitePanel/beginBtn");
			string matching = WaitBoth(b, a, "TeamMatchPanel/countDownBox/Label");
			Assert.Contains("我的队伍(3/3)人", matching);
			// Seven robot names plus the two players make the nine point lines counted on the
			// results screen.
			Assert.Equal(7, matching.Split('\n').Count(l => l.Contains("nameLb \"机器人")));

			WaitBoth(a, b, "BattlePanel/timeBG");
			string end = Results(a, b);
			Assert.Equal(9, end.Split('\n').Count(l => l.Contains("/info/point \"")));
			Assert.Contains("heroBG", end);
			Results(b, a);
			// Robots were picked and moved through requests on the grouproom socket.
			Assert.Contains("grouproom.SelectRobotReq", server.ReceivedNames("grouproom"));
			Assert.Contains("grouproom.RobotMoveReqs", server.ReceivedNames("grouproom"));
			lock (server.Gate)
			{
				// Each player has exactly one team game record, type 5; both are on one team, so
				// the ranks match.
				var ga = server.State.Get(ua).Games.Single(g => g.Type == 5);
				var gb = server.State.Get(ub).Games.Single(g => g.Type == 5);
				Assert.Equal(ga.Rank, gb.Rank);
			}
			a.Do("click TeamEndPanel/backBtn");
			a.WaitFor("LoginPanel/TeamMode");
		}
	}

	[Fact]
	public void KickedMemberAndDismissedTeamGoBackToTheLobby()
	{
		using (var a = new GameSession())
		using (var b = new GameSession(a.Server))
		{
			long ua, ub;
			Lobby(a, b, out ua, out ub);
			a.Do("click LoginPanel/TeamMode");
			WaitBoth(a, b, "TeamRoomModePanel/enterGame");
			a.Do("click TeamRoomModePanel/enterGame");
			Join(a, b);
			WaitBoth(a, b, "teamItem1/root/kickOut");
			a.Do("click TeamInvitePanel/left/teamGrid/teamItem1/root/kickOut");
			// The kicked friend is sent back to the lobby, with the team panel gone.
			Assert.DoesNotContain("TeamInvitePanel", WaitBoth(b, a, "LoginPanel/TeamMode"));
			// The leader's first slot is waiting again and the team is back to 1/3.
			Assert.Contains("teamItem1/wait", WaitBoth(a, b, "(1/3)"));

			a.Wait(10f); // the friend list's next check shows the kicked friend as online again
			Join(a, b);
			a.Do("click TeamInvitePanel/closeBtn");
			// Closing the panel asks to dismiss, and this button confirms it.
			a.Do("click TeamInvitePanel/dismissPanel/bg/Button");
			// The friend sees the no-team message and no team panel.
			Assert.DoesNotContain("TeamInvitePanel", WaitBoth(b, a, "沒有团队"));
			Assert.DoesNotContain("TeamInvitePanel", a.WaitFor("LoginPanel/TeamMode"));
		}
	}

	/// <summary>Both players in the lobby, logged in on the main socket and following each other.</summary>
	static void Lobby(GameSession a, GameSession b, out long ua, out long ub)
	{
		foreach (var g in new[] { a, b })
		{
			g.EnterLobby();
			g.WaitFor("SignPanel/closeBtn");
			g.Do("click SignPanel/closeBtn");
		}
		var server = a.Server;
		lock (server.Gate)
		{
			// Ordered by uid, not by session; ua and ub are only used where their order makes no
			// difference.
			var users = server.State.Users.Values.Where(u => u.Imei.Length > 0).OrderBy(u => u.Uid).ToList();
			ua = users[0].Uid;
			ub = users[1].Uid;
			// Each player follows the other, so each appears in the other's friend list for the
			// invite.
			users[0].Follows[ub] = DateTime.Now;
			users[1].Follows[ua] = DateTime.Now;
		}
		// Eight rounds give each game 2 s of frames for its login on the main socket.
		for (int i = 0; i < 8; i++) // the main socket's login
		{
			a.Wait(0.25f);
			b.Wait(0.25f);
		}
	}

	/// <summary>The leader invites the friend, who accepts.</summary>
	static void Join(GameSession leader, GameSession friend)
	{
		WaitBoth(leader, friend, "myFriendItem(Clone)/inviteBtn");
		leader.Do("click TeamInvitePanel/Right/Scroll View/Grid/myFriendItem(Clone)/inviteBtn");
		WaitBoth(friend, leader, "TeamInviteAcceptPanel/root/yes");
		friend.Do("click TeamInviteAcceptPanel/root/yes");
		WaitBoth(leader, friend, "(2/3)");
	}

	/// <summary>Clicks through the achievement and level screens until the team results show.</summary>
	static string Results(GameSession g, GameSession other)
	{
		while (true)
		{
			// Stops at either the team results or a continue label, giving each stage up to 90 s.
			string screen = WaitBoth(g, other, 90, "TeamEndPanel/backBtn", "ContinueLbl \"点击继续\"");
			if (screen.Contains("TeamEndPanel/backBtn"))
				return screen;
			// The achievement screen is closed by its background, and any other continue screen by
			// the level tips block.
			g.Do(screen.Contains("AchievementPanel/ContinueLbl") ? "click AchievementPanel/BG" : "click LevelTipsPanel/Block");
		}
	}

	/// <summary>
	/// Default limit of 60, the same as GameSession.WaitFor.
	/// </summary>
	static string WaitBoth(GameSession first, GameSession other, string text) => WaitBoth(first, other, 60, text);

	/// <summary>Runs both games until the first one's screen shows one of the texts.</summary>
	static string WaitBoth(GameSession first, GameSession other, float maxSeconds, params string[] texts)
	{
		// t grows by 0.5 per pass while each game runs 0.25 s, so 60 means 121 passes and about 30
		// s of game time for each.
		for (float t = 0; t <= maxSeconds; t += 0.5f)
		{
			string screen = first.Show();
			if (texts.Any(screen.Contains))
				return screen;
			first.Wait(0.25f);
			other.Wait(0.25f);
		}
		// On timeout, a last WaitFor with no time shows the screen once more and throws with it
		// unless the first text has appeared.
		return first.WaitFor(texts[0], 0);
	}
}

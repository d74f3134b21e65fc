/*
 * Each test starts one GameSession, enters the lobby and opens the friend, rank or mail screens,
 * which list the players seeded in the server's data. Where a test needs its own player, it takes
 * the account name from the lobby screen with a regex and finds that user by Username. It then
 * changes or reads the user under Server.Gate before opening the screen that shows the value, and
 * the screen shows the new value.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Friends, rank and mail, against the seeded players of the stand-in server's data.json.
public class SocialTests
{
	[Fact]
	public void FollowFoundByNameShowsInTheFollowList()
	{
		using (var game = new GameSession())
		{
			game.EnterLobby();
			game.Do("click LoginPanel/friendBtn");
			game.WaitFor("findFriendPage/searchBtn");
			game.Do("type FindFriendPopPanel/frame/findFriendPage/inputBox 阿呆");
			game.Do("click FindFriendPopPanel/frame/findFriendPage/searchBtn");
			game.WaitFor("resultBox/userInfoBox/nameLb \"阿呆\"");
			game.Do("click FindFriendPopPanel/frame/findFriendPage/resultBox/followBtn");
			game.WaitFor("resultBox/followBtn/Label \"已关注\"");
			game.Do("click FindFriendPopPanel/frame/closeBtn");
			game.Do("click LoginPanel/Friend");
			// The doubled backslash matches the label as printed, with its line break written as
			// backslash and n between the title and the count 1.
			game.WaitFor("RelationPanel/followBtn/Label \"关注\\n1\"");
			string screen = game.WaitFor("followPage/itemList/item (1)/nameLb \"阿呆\"");
			// No second row, so the list holds only the player just followed.
			Assert.DoesNotContain("followPage/itemList/item (2)", screen);
		}
	}

	// A page's new total reaches its tab's label.
	[Fact]
	public void UnblockingAPlayerCountsTheBlackListTabDown()
	{
		using (var game = new GameSession())
		{
			// The greedy group cannot pass the line end, so the name runs to the last quote on the
			// account line.
			string me = Regex.Match(game.EnterLobby(), "UserInfo/account \"(.*)\"").Groups[1].Value;
			lock (game.Server.Gate)
				game.Server.State.Users.Values.Single(u => u.Username == me).Social.Black[10003] = 0;
			game.Do("click LoginPanel/Friend");
			game.WaitFor("RelationPanel/blackBtn/Label \"黑名单\\n1\"");
			game.Do("click RelationPanel/blackBtn");
			game.WaitFor("blackPage/itemList/item (1)/nameLb \"阿呆\"");
			game.Do("click RelationPanel/frame/blackPage/itemList/item (1)/followBtn");
			// The count falls from 1 to 0 once the row's button unblocks the player.
			game.WaitFor("RelationPanel/blackBtn/Label \"黑名单\\n0\"");
		}
	}

	[Fact]
	public void LevelRankListsThePlayersByStars()
	{
		using (var game = new GameSession())
		{
			string me = Regex.Match(game.EnterLobby(), "UserInfo/account \"(.*)\"").Groups[1].Value;
			lock (game.Server.Gate)
				game.Server.State.Users.Values.Single(u => u.Username == me).Star = 25;
			game.Do("click LoginPanel/Rank");
			// Waiting for row 5 makes sure at least five rows are printed before names are read.
			string screen = game.WaitFor("levelPage/Scroll View/itemList/item (5)/nameLb");
			// Matches come in screen order, so the sequence is the rank from the top down.
			var names = Regex.Matches(screen, "levelPage/Scroll View/itemList/item \\(\\d+\\)/nameLb \"(.*)\"").Select(m => m.Groups[1].Value);
			Assert.Equal(new[] { "泡泡大师", "小炸弹", me, "测试玩家", "阿呆" }, names);
		}
	}

	[Fact]
	public void ClaimingAMailAddsItsAwardOnceToTheMoneyShown()
	{
		using (var game = new GameSession())
		{
			string me = Regex.Match(game.EnterLobby(), "UserInfo/account \"(.*)\"").Groups[1].Value;
			int before;
			lock (game.Server.Gate)
				before = game.Server.State.Users.Values.Single(u => u.Username == me).Bean;
			game.Do("click LoginPanel/mailBtn");
			// Captures the clicked row's full path, whatever index the list gives that mail.
			string row = Regex.Match(game.WaitFor("nameLb \"活动奖励\""), "(MailPanel\\S*/item \\(\\d+\\))/nameLb \"活动奖励\"").Groups[1].Value;
			game.Do("click " + row);
			game.WaitFor("MailPopPanel/frame/getReward/Label \"领取\"");
			// A second tap before the reply: the server refuses the second claim.
			game.Do("click MailPopPanel/frame/getReward");
			game.Do("click MailPopPanel/frame/getReward");
			game.WaitFor("奖励已经领取过了");
			game.WaitFor("SignGotAwardPopPanel/frame/rewardBox/textBg/Label \"金豆x200\"");
			game.Do("click MailPanel/frame/closeBtn");
			game.Do("click LoginPanel/MagicHouseBtn");
			// The money shown is before plus 200, so the double tap paid the award once.
			game.WaitFor("MagicRoomPanel/beanBox/Label \"" + (before + 200) + "\"");
		}
	}
}

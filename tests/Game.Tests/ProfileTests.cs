extern alias server;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The profile (PersonalCenterPanel) of another player and its message board.
public class ProfileTests
{
	const string Rank = "RankPanel/frame/levelPage/Scroll View/itemList/item ";
	const string Tab = "PersonalCenterPanel/frame/tabGrid/button ";
	const string Home = "PersonalCenterPanel/frame/homePage/";
	const string Board = "PersonalCenterPanel/frame/messagePage/";

	/// <summary>The lobby, with the sign-in panel a new player gets closed; the player's name.</summary>
	static string Lobby(GameSession game)
	{
		string lobby = game.EnterLobby();
		game.WaitFor("SignPanel/closeBtn");
		game.Do("click SignPanel/closeBtn");
		return Regex.Match(lobby, "LoginPanel/UserInfo/account \"(.*?)\"").Groups[1].Value;
	}

	/// <summary>From the lobby's rank, the home page of the player of that name.</summary>
	static void OpenFromRank(GameSession game, string name)
	{
		game.Do("click LoginPanel/Rank");
		string rank = game.WaitFor("/nameLb \"" + name + "\"");
		game.Do("click " + Regex.Match(rank, Regex.Escape(Rank) + @"\(\d+\)(?=/nameLb """ + Regex.Escape(name) + "\")").Value);
		game.WaitFor(Home + "userInfoBox/nameLb \"" + name + "\"");
	}

	[Fact]
	public void FollowingAPlayerOpenedFromTheRankCountsANewFan()
	{
		using (var game = new GameSession())
		{
			Lobby(game);
			// 小炸弹 already follows this player, who does not follow back: the button still follows.
			lock (game.Server.Gate)
				game.Server.State.Users[10002].Follows[Me(game).Uid] = System.DateTime.Now;
			OpenFromRank(game, "小炸弹");
			game.WaitFor(Home + "fansList/button (2)/valueLb \"1\"");
			game.Do("click " + Home + "btnList/button (1)");
			string screen = game.WaitFor(Home + "fansList/button (2)/valueLb \"2\"");
			Assert.Contains(Home + "btnList/button (1) sprite=g-yiguanzhu", screen);
		}
	}

	[Fact]
	public void APassedPhotoOnAnotherPlayersWallShowsItsBadge()
	{
		using (var game = new GameSession())
		{
			Lobby(game);
			lock (game.Server.Gate)
				game.Server.State.Users[10002].Social.Pictures.Add(new server::GameServer.Http.Picture { Id = 1, Index = 1, Url = "p", Status = 1 });
			OpenFromRank(game, "小炸弹");
			game.Do("click " + Tab + "(3)");
			string screen = game.WaitFor("imageList/item (1)/pictureBox/passed");
			Assert.DoesNotContain("imageList/item (1)/pictureBox/auditing", screen);
		}
	}

	[Fact]
	public void AReplyToMyPostIsInMyReplyList()
	{
		// A game reads its device folder when it starts, so the second session is made after the first has started.
		using (var a = new GameSession())
		{
			string nameA = Lobby(a);
			a.Do("click LoginPanel/UserInfo");
			a.WaitFor(Home + "userInfoBox/nameLb");
			a.Do("click " + Tab + "(2)");
			a.WaitFor(Board + "inputBox");
			a.Do("type " + Board + "inputBox 大家好");
			a.WaitFor(Board + "Scroll View/itemList/item (1)/messageBox/messageLb \"大家好\"");

			using var b = new GameSession(a.Server);
			Lobby(b);
			OpenFromRank(b, nameA);
			b.Do("click " + Tab + "(2)");
			b.WaitFor(Board + "Scroll View/itemList/item (1)/messageBox/messageLb \"大家好\"");
			b.Do("click " + Board + "Scroll View/itemList/item (1)");
			b.Do("type " + Board + "inputBox 欢迎");
			b.WaitFor(Board + "Scroll View/itemList/item (1)/replyBox/replyLb \"大家好\"");

			a.Do("click " + Board + "tabBtnList/button (2)");
			string replies = a.WaitFor(Board + "replyView/Scroll View/itemList/item (1)/replyBox/replyLb \"欢迎\"");
			Assert.Contains(Board + "replyView/Scroll View/itemList/item (1)/replyBox/messageLb \"大家好\"", replies);
		}
	}

	// The free like of the day is spent first; the next one asks before it costs a gold bean.
	[Fact]
	public void ALikeBeyondTheFreeOnesAsksAndCostsABean()
	{
		using (var game = new GameSession())
		{
			Lobby(game);
			OpenFromRank(game, "小炸弹");
			game.WaitFor(Home + "likeBox/countLb \"1\"");
			game.Do("click " + Home + "likeBox/likeBtn");
			game.WaitFor(Home + "likeBox/countLb \"2\"");
			int bean = Me(game).Bean;
			game.Do("click " + Home + "likeBox/likeBtn");
			game.WaitFor("LikeCheckPopPanel/frame/yesBtn");
			Assert.Single(game.Server.ReceivedNames("http"), "social/like_add");
			Assert.Equal(bean, Me(game).Bean);
			game.Do("click LikeCheckPopPanel/frame/yesBtn");
			game.WaitFor(Home + "likeBox/countLb \"3\"");
			Assert.Equal(bean - 1, Me(game).Bean);
		}
	}

	// The subscribe state is asked for on each show, so one made in an earlier game reads 取消订阅.
	[Fact]
	public void AnEarlierSubscriptionReadsUnsubscribeAndOneClickEndsIt()
	{
		using (var game = new GameSession())
		{
			Lobby(game);
			lock (game.Server.Gate)
				Me(game).Social.Subscribes.Add(10002);
			OpenFromRank(game, "小炸弹");
			game.Do("click " + Home + "btnList/button (5)");
			game.WaitFor(Home + "menuListBox/Grid/button (1)/Label \"取消订阅\"");
			game.Do("click " + Home + "menuListBox/Grid/button (1)");
			for (int i = 0; i < 20 && !game.Server.ReceivedNames("http").Contains("social/del_subscribe"); i++) game.Wait(0.25f);
			Assert.DoesNotContain("social/add_subscribe", game.Server.ReceivedNames("http"));
			lock (game.Server.Gate)
				Assert.Empty(Me(game).Social.Subscribes);
		}
	}

	/// <summary>The session's player on the server (the only device user there).</summary>
	static server::GameServer.User Me(GameSession game)
	{
		lock (game.Server.Gate)
			return game.Server.State.Users.Values.Single(u => u.Imei != "");
	}
}

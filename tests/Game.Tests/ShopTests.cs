/*
 * Each test drives one GameSession through daily sign-in, the shop or the share panel's gift code.
 * It checks both what the screen prints and what the server holds. Me finds the session's player
 * on the server, and Requests counts how many HTTP requests of one name reached the server. That
 * count shows whether a refused action was ever sent to the server.
 */
extern alias server;
using System.Linq;
using Xunit;

// Daily sign-in, the shop, and the share panel's gift code.
public class ShopTests
{
	/// <summary>
	/// Prefix of a shop row's path; callers append "(n)" for the nth row.
	/// </summary>
	const string Item = "MagicRoomPanel/Scroll View/itemList/item ";
	const string Gift = "PaoPaoTangPanel/frame/frame/giftPage/";

	/// <summary>The one player of the session's own server (it logged in from a device).</summary>
	static server::GameServer.User Me(GameSession game)
	{
		// Single throws unless exactly one user has a non-empty Imei, so this only fits a server
		// that no second session shares; callers take Server.Gate.
		return game.Server.State.Users.Values.Single(u => u.Imei != "");
	}

	/// <summary>
	/// Counts every received HTTP request with exactly this name, in any order.
	/// </summary>
	static int Requests(GameSession game, string name)
	{
		return game.Server.ReceivedNames("http").Count(n => n == name);
	}

	[Fact]
	public void TodayIsSignedOnceAndASecondSignIsRefused()
	{
		using (var game = new GameSession())
		{
			game.EnterLobby();
			game.WaitFor("SignPanel/signBtn/Label \"签到\"");
			game.Do("click SignPanel/signBtn");
			game.WaitFor("SignGotAwardPopPanel/frame/awardBtn");
			game.Do("click SignGotAwardPopPanel/frame/awardBtn");
			game.Do("click SignPanel/closeBtn");
			game.Do("click LoginPanel/SignBtn");
			game.WaitFor("SignPanel/signBtn/Label \"已签\"");
			game.Do("click SignPanel/signBtn");
			game.WaitFor("PopPanel/BG/Content \"奖励已领取\"");
			// Only one sign request arrived, so the second click was refused without a second
			// request.
			Assert.Equal(1, Requests(game, "social/sign_for_month"));
		}
	}

	[Fact]
	public void ABoughtGoodsIsInUseAndOneDearerThanTheMoneyIsRefused()
	{
		using (var game = new GameSession())
		{
			game.EnterLobby();
			// Setting 500 before the shop opens makes its money box start there; the first goods
			// takes it to 200 (a price of 300), and the third costs more than those 200.
			lock (game.Server.Gate)
				Me(game).Bean = 500;
			game.Do("click LoginPanel/MagicHouseBtn");
			game.WaitFor("MagicRoomPanel/beanBox/Label \"500\"");
			game.Do("click MagicRoomPanel/titleBar/Grid/button (2)");
			game.Do("click " + Item + "(1)");
			game.WaitFor("MagicRoomGoodsPopPanel/frame/nameLb \"西瓜炸弹\"");
			game.Do("click MagicRoomGoodsPopPanel/frame/buyBtn");
			game.WaitFor(Item + "(1)/stateLb \"使用中\"");
			game.WaitFor("MagicRoomPanel/beanBox/Label \"200\"");
			lock (game.Server.Gate)
				Assert.Equal(102, Me(game).GoodsInUse[2]);

			game.Do("click " + Item + "(3)");
			game.WaitFor("MagicRoomGoodsPopPanel/frame/nameLb \"钢铁球\"");
			game.Do("click MagicRoomGoodsPopPanel/frame/buyBtn");
			game.WaitFor("您的金豆不足500!");
			// The count stays at one, so the dearer goods was refused without a buy request.
			Assert.Equal(1, Requests(game, "social/buy_goods"));
		}
	}

	[Fact]
	public void AGiftCodeGivesItsSweetsOnceAndIsRefusedTheSecondTime()
	{
		using (var game = new GameSession())
		{
			game.EnterLobby();
			game.Do("click LoginPanel/ShareBtn");
			game.WaitFor("PaoPaoTangPanel/frame/tabBtnBox/button (3)");
			game.Do("click PaoPaoTangPanel/frame/tabBtnBox/button (3)");
			game.Do("type " + Gift + "inputText PAOPAO2017");
			game.Do("click " + Gift + "saveBtn");
			game.WaitFor("SignGotAwardPopPanel/frame/rewardBox/textBg/Label \"泡泡糖x50\"");
			game.Do("click SignGotAwardPopPanel/frame/awardBtn");
			game.Do("click " + Gift + "saveBtn");
			// A second claim of the same code is refused.
			game.WaitFor("WarningPopPanel/BG/Content \"奖励已经被领取过了\"");
			lock (game.Server.Gate)
				Assert.Equal(50, Me(game).Sweet);
		}
	}
}

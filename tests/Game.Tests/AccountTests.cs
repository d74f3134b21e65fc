/*
 * These tests run the lobby's account screens against a real game server. Play starts the server
 * on free ports and records its trace, opens a GameSession on it and enters the lobby. It then
 * runs the test body, disposes the session and stops the server even when the body throws. Code
 * polls that trace for the auth code the server logs instead of sending it. The tests cover
 * registering and logging back in by phone, being told of a second login, and refused changes of
 * name.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The account screens behind the lobby's SetBtn (UserPanel). The server sends no SMS: its auth codes are
// read from its trace ("auth code <kind> <phone>: <code>").
public class AccountTests
{
	/// <summary>
	/// Both the trace callback and Code read or write this list only under a lock on it.
	/// </summary>
	readonly List<string> trace = new List<string>();

	void Play(Action<GameSession> test)
	{
		var options = server::GameServer.ServerOptions.FreePorts();
		options.Trace = line => { lock (trace) trace.Add(line); };
		var srv = new server::GameServer.Server(options);
		srv.Start();
		try
		{
			using (var game = new GameSession(srv))
			{
				game.EnterLobby();
				test(game);
			}
		}
		finally
		{
			srv.Stop();
		}
	}

	/// <summary>
	/// Makes up to 80 checks of the trace, each followed by a 0.25 s game wait, so it fails after
	/// about 20 s. If a code for this kind and phone was logged twice, the first line found wins.
	/// </summary>
	string Code(GameSession game, string kind, string phone)
	{
		string prefix = "auth code " + kind + " " + phone + ": ";
		for (int i = 0; i < 80; i++, game.Wait(0.25f))
			lock (trace)
				foreach (string line in trace)
					if (line.StartsWith(prefix)) return line.Substring(prefix.Length);
		throw new Xunit.Sdk.XunitException("no " + kind + " code was sent to " + phone);
	}

	/// <summary>
	/// Opens the user-name drop-down, picks its switch-user entry and logs in on NewLoginPanel with
	/// the given account and password.
	/// </summary>
	static void SwitchUser(GameSession game, string account, string password)
	{
		game.Do("click UserPanel/UserSetting/UserNamePopup");
		game.Do("click UserPanel/UserSetting/UserNamePopup/Drop-down List/切换用户");
		game.Do("type NewLoginPanel/frame/accountIpt " + account);
		game.Do("type NewLoginPanel/frame/passwordIpt " + password);
		game.Do("click NewLoginPanel/frame/loginBtn");
	}

	[Fact]
	public void RegisterThenLogOutAndLogInAsThatUser()
	{
		Play(game =>
		{
			// The guest account's whole screen line before registering. It is checked to vanish
			// after logout and to come back after logging in by phone.
			string me = game.Show().Split('\n').First(l => l.StartsWith("LoginPanel/UserInfo/account "));
			game.Do("click LoginPanel/SetBtn");
			game.Do("click UserPanel/UserSetting/UnRegister/agreementBtn");
			game.Do("click UserPanel/UserSetting/UnRegister/RegisterBtn");
			game.Do("type RegisterPanel/phoneNumIpt 13912345678");
			game.Do("click RegisterPanel/getCodeBtn");
			game.Do("click DialogPanel/yesBtn");
			game.Do("type RegisterPanel/codeIpt " + Code(game, "reg", "13912345678"));
			game.Do("type RegisterPanel/passwordIpt secret123");
			game.Do("click RegisterPanel/CommitBtn");
			game.WaitFor("SignGotAwardPopPanel/frame/titleLb \"注册成功");
			game.Do("click SignGotAwardPopPanel/frame/awardBtn");

			game.Do("click UserPanel/UserSetting/Register/UnregisterBtn");
			game.Do("click MiniDialogPopPanel/frame/yesBtn");
			// Polls for up to 40 × 0.25 s = 10 s for the account line to disappear before
			// asserting it has.
			for (int i = 0; i < 40 && game.Show().Contains(me); i++) game.Wait(0.25f);
			Assert.DoesNotContain(me, game.Show());
			game.Do("click UserPanel/CloseBtn");
			game.Do("click LoginPanel/ShareBtn");
			game.WaitFor("awardPage/myurlBox/valueLb \"http");
			game.Do("click PaoPaoTangPanel/frame/closeBtn");
			game.Do("click LoginPanel/SetBtn");

			SwitchUser(game, "13912345678", "secret123");
			game.WaitFor(me);
			Assert.Contains("login/phone", game.Server.ReceivedNames("http"));
		});
	}

	[Fact]
	public void ALoginElsewhereIsToldOnTheFirstDevice()
	{
		Play(a =>
		{
			a.Do("click LoginPanel/SetBtn");
			SwitchUser(a, "测试玩家", "12345678");
			a.WaitFor("LoginPanel/UserInfo/account \"测试玩家\"");
			// A second device on the same server. Logging it into the same account must raise the
			// notice on the first session, a.
			using (var b = new GameSession(a.Server))
			{
				b.EnterLobby();
				b.Do("click LoginPanel/SetBtn");
				SwitchUser(b, "测试玩家", "12345678");
				b.WaitFor("LoginPanel/UserInfo/account \"测试玩家\"");
				a.WaitFor("MiniDialogPopPanel/frame/textLb \"你的帐号在别处登陆！\"");
			}
		});
	}

	// The code's requests take no refused reply (HttpClient.New(…, false)): neither a wrong code nor a refused
	// name reaches the callbacks that store the new name.
	[Fact]
	public void ARefusedCodeOrNameLeavesTheLocalNameUnchanged()
	{
		Play(game =>
		{
			game.Do("click LoginPanel/SetBtn");
			SwitchUser(game, "测试玩家", "12345678");
			game.WaitFor("LoginPanel/UserInfo/account \"测试玩家\"");
			game.Do("click LoginPanel/SetBtn");
			game.Do("click UserPanel/UserSetting/Register/ChangeNameBtn");
			game.Do("type GetCodePanel1/phoneNumIpt 13800000000");
			game.Do("click GetCodePanel1/NextBtn");
			string code = Code(game, "modify", "13800000000");
			// The typed code always differs from the real one: 000000 becomes 111111, and any
			// other code becomes 000000.
			game.Do("type GetCodePanel2/codeIpt " + (code == "000000" ? "111111" : "000000"));
			game.Do("click GetCodePanel2/NextBtn");
			// WaitFor returns the screen that showed the error, which must not contain the
			// change-name panel.
			Assert.DoesNotContain("ChangeNamePanel", game.WaitFor("验证码错误"));

			game.Do("type GetCodePanel2/codeIpt " + code);
			game.Do("click GetCodePanel2/NextBtn");
			game.WaitFor("ChangeNamePanel/OKBtn");
			game.Do("type ChangeNamePanel/NewNameIpt 小炸弹");
			game.Do("click ChangeNamePanel/OKBtn");
			// Both the user panel and the lobby must still show the old name once the server
			// refuses the new one.
			string screen = game.WaitFor("昵称已被使用");
			Assert.Contains("UserPanel/UserSetting/Register/userNamelbl \"测试玩家\"", screen);
			Assert.Contains("LoginPanel/UserInfo/account \"测试玩家\"", screen);
		});
	}
}

using Xunit;

// From the start scene to the lobby, logged in on the main socket.
public class StartTests
{
	[Fact]
	public void StartReachesTheLobbyAndLogsInOnTheMainSocket()
	{
		using (var game = new GameSession())
		{
			string lobby = game.EnterLobby();
			Assert.Contains("LoginPanel/UserInfo/account \"游客", lobby);
			Assert.Contains("LoginPanel/UserInfo/duanwei/levelLbl \"青铜3段\"", lobby);
			game.WaitUntil(() => System.Linq.Enumerable.Contains(game.Server.ReceivedNames("msg"), "msg.LoginReq"));
		}
	}
}

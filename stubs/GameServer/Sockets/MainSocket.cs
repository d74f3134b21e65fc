// Stand-in for the game's main ("msg") server: the socket login with the HTTP session, the server's
// heartbeat, ping echo and nickname changes. Matching, rooms and teams add
// their own handlers to this socket.
using msg;

namespace GameServer.Sockets;

public sealed class MainSocket
{
	readonly Server server;

	public MainSocket(Server server)
	{
		this.server = server;
		var s = server.Main;
		s.On<LoginReq>(Login);
		s.On(LoggedIn<HeartbeatReqs>((c, m) => { })); // the client's answer to ours; the record keeps it
		s.On(LoggedIn<PingReqs>((c, m) => c.Send(new PingReqs())));
		s.On(LoggedIn<ChangeNicknameReq>(ChangeNickname));
		server.Every(TimeSpan.FromSeconds(Math.Max(1, server.State.Data.HeartbeatSeconds)), Heartbeat);
	}

	/// <summary>Before a successful LoginReq the connection's other messages are ignored.</summary>
	public static Action<Connection, T> LoggedIn<T>(Action<Connection, T> handler)
	{
		return (c, m) => { if (c.PlayerId != 0) handler(c, m); };
	}

	/// <summary>The player must exist and bring its current HTTP session; a second login of the same player ends the first connection.</summary>
	void Login(Connection c, LoginReq m)
	{
		var user = server.State.Get(m.PlayerId);
		Code code = user == null ? Code.NOT_EXIST
			: string.IsNullOrEmpty(m.Token) || m.Token != user.Session ? Code.AUTHENTICATION_FAILED
			: Code.SUCCESSED;
		if (code == Code.SUCCESSED)
		{
			var old = server.Main.Find(user.Uid);
			if (old != null && old != c)
			{
				old.Send(new ErrorRes { Err = Error.REPETITION_LOGGING });
				old.Close();
			}
			c.PlayerId = user.Uid;
			if (!string.IsNullOrEmpty(m.Name)) user.Nickname = m.Name;
		}
		c.Send(new LoginRes { Code = code });
		if (code == Code.SUCCESSED) server.OnMainLogin(c);
	}

	void ChangeNickname(Connection c, ChangeNicknameReq m)
	{
		var user = server.State.Get(c.PlayerId);
		if (user != null && !string.IsNullOrEmpty(m.Name)) user.Nickname = m.Name;
	}

	/// <summary>The server's clock as DateTime ticks to every logged-in client (it answers with an empty HeartbeatReqs).</summary>
	void Heartbeat()
	{
		foreach (var c in server.Main.Connections)
			if (c.PlayerId != 0)
				c.Send(new HeartbeatReqs { Time = DateTime.Now.Ticks });
	}
}

// Stand-in for the game's quick-match queue on the main ("msg") server:
// GoMatchingReqs queues the player (echo, the seat list to it, the new list to the others),
// ExitMatchingReqs or a closed socket leaves the queue. When the queue is full, or a short wait after
// its first player, the players in it get a battle on the quick-match socket: GoRoomInfoRes with this
// server's address, the room port, the battle's room id and a token of their own.
using msg;

namespace GameServer.Sockets;

/// <summary>Quick-match settings of the stand-in server (data.json "quick_match").</summary>
public sealed class QuickMatchSettings
{
	/// <summary>Seconds the queue waits after its first player before it starts with whoever is in it.</summary>
	public int WaitSeconds { get; set; } = 3;
	/// <summary>Players per battle (the queue screen shows 6 seats).</summary>
	public int MaxPlayers { get; set; } = 6;
	/// <summary>Length of a battle in seconds.</summary>
	public int Seconds { get; set; } = 180;
	/// <summary>Map ids to draw from; empty = every map of online_config/OnlineMapConfig.</summary>
	public List<int> Maps { get; set; } = new List<int>();
}

public sealed class QuickMatch
{
	readonly Server server;
	readonly RoomSocket rooms;
	readonly List<Connection> queue = new List<Connection>();
	DateTime firstJoin;

	public QuickMatch(Server server)
	{
		this.server = server;
		rooms = new RoomSocket(server);
		var s = server.Main;
		s.On(MainSocket.LoggedIn<GoMatchingReqs>(Join));
		s.On(MainSocket.LoggedIn<ExitMatchingReqs>(Leave));
		s.OnClose(c =>
		{
			if (queue.Remove(c)) SendList(null);
		});
		server.Every(TimeSpan.FromMilliseconds(200), Tick);
	}

	QuickMatchSettings Settings => server.State.Data.QuickMatch;

	void Join(Connection c, GoMatchingReqs m)
	{
		c.Send(new GoMatchingReqs());
		if (!queue.Contains(c))
		{
			if (queue.Count == 0) firstJoin = DateTime.UtcNow;
			queue.Add(c);
		}
		SendList(c);
		if (queue.Count >= Settings.MaxPlayers) Start();
	}

	void Leave(Connection c, ExitMatchingReqs m)
	{
		c.Send(new ExitMatchingReqs());
		if (queue.Remove(c)) SendList(null);
	}

	/// <summary>The seat list: InitTeamInfoRes to the player who just joined, ChangeTeamInfoRes to the others.</summary>
	void SendList(Connection joined)
	{
		var list = queue.Select(q => new PlayerInfo { PlayerId = q.PlayerId, Name = NameOf(q.PlayerId) }).ToList();
		foreach (var q in queue)
		{
			if (q == joined)
			{
				var init = new InitTeamInfoRes();
				init.Player.AddRange(list);
				q.Send(init);
			}
			else
			{
				var change = new ChangeTeamInfoRes();
				change.Player.AddRange(list);
				q.Send(change);
			}
		}
	}

	string NameOf(long uid)
	{
		var u = server.State.Get(uid);
		return u == null ? uid.ToString() : u.Nickname.Length > 0 ? u.Nickname : u.Username;
	}

	/// <summary>The player with the looks it has in use, as single/get_single_combat_base gives them (the seed's default for a type with none).</summary>
	GamePlayer Seat(long uid)
	{
		var u = server.State.Get(uid);
		return new GamePlayer(uid, NameOf(uid)) { Role = server.InUse(u, 1), BombSkin = server.InUse(u, 2), Effect = server.InUse(u, 3), BombEffect = server.InUse(u, 4) };
	}

	void Tick()
	{
		try
		{
			if (queue.Count > 0 && DateTime.UtcNow - firstJoin >= TimeSpan.FromSeconds(Settings.WaitSeconds)) Start();
		}
		catch (Exception e)
		{
			server.Trace("quick match failed: " + e);
		}
	}

	/// <summary>The first players of the queue (up to a battle's worth) get a battle; the rest wait on from now.</summary>
	void Start()
	{
		firstJoin = DateTime.UtcNow;
		var group = queue.Take(Settings.MaxPlayers).ToList();
		var game = rooms.Create(group.Select(c => Seat(c.PlayerId)));
		if (game == null) return;
		queue.RemoveRange(0, group.Count);
		foreach (var c in group)
			c.Send(new GoRoomInfoRes
			{
				Server = rooms.Address(game, game.Player(c.PlayerId)),
			});
		if (queue.Count > 0) SendList(null);
	}
}

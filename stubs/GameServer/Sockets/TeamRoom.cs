// Stand-in for the game's team battle server (socket 3, namespace `grouproom`): the login with the token the team
// queue gave out, the heartbeat echo, the player list of the matching screen (GetRoomPlayerInfoRes: nine players
// with their team), the battle entry (GoGameRoomReqs → map, clock and team-name set, then map, players and bombs
// left) and the in-game requests, which the shared Game simulation answers. The robots that fill the teams are
// driven by the players' clients: each client is offered the robots nobody drives (VoteRobotRes), asks for some
// (SelectRobotReq → SelectRobotRes) and then sends their moves and actions (RobotMoveReqs, Robot*Req), which the
// server treats as that robot's own; a client gives robots back (FreeRobotReq → LiberateRobotRes) or loses them
// when its socket drops; robots nobody drives are offered again every few seconds, and one nobody takes for a
// while leaves the battle (RemoveRobotRes). A robot's messages go through its driver's connection. A kill puts the
// killer on the victim's rivals list. The match ends on time with GameEndRes; each player's game is recorded
// (type 5) with the stars and beans of its team's rank.
using GameServer.Http;
using grouproom;

namespace GameServer.Sockets;

public sealed class TeamRoom
{
	/// <summary>Robots nobody drives are offered to the players again this often.</summary>
	static readonly TimeSpan RevoteEvery = TimeSpan.FromSeconds(5);
	/// <summary>A battle nobody entered this long after the match was made is dropped.</summary>
	static readonly TimeSpan NeverStarted = TimeSpan.FromSeconds(60);
	/// <summary>Robot player ids: the client takes ids from 900000000 to 910000000 for robots (PlayerDataModelOL.IsRobot, which walk in motion mode).</summary>
	const long RobotIdBase = 900000000;
	/// <summary>GameRecord.Type of a team game (the profile's team games).</summary>
	const int TeamGame = 5;

	readonly Server server;
	readonly GameRules rules;
	readonly TeamStarRule starRule;
	readonly ProtoSet proto = new ProtoSet("grouproom");
	readonly Dictionary<int, Battle> battles = new Dictionary<int, Battle>();
	readonly Dictionary<int, GameMap> maps = new Dictionary<int, GameMap>();
	readonly List<int> teamMaps, nameSets;
	readonly Random rng = new Random();
	int nextRoomId = 1;

	sealed class Battle
	{
		public Game Game;
		/// <summary>TeamNameConfig id: the set of team names the clients show.</summary>
		public int NameSet;
		/// <summary>The robots still in the battle; since when each has had no driver.</summary>
		public readonly Dictionary<GamePlayer, DateTime> Robots = new Dictionary<GamePlayer, DateTime>();
		public DateTime LastVote;
	}

	public TeamRoom(Server server)
	{
		this.server = server;
		rules = GameRules.Load(server.ResourcesDir);
		starRule = new TeamStarRule(server);
		teamMaps = Tables.Rows(server, "team_config/RoomMapConfig").Select(r => r.Int("mapid")).ToList();
		nameSets = Tables.Rows(server, "TeamNameConfig").Select(r => r.Int("Id")).DefaultIfEmpty(1).ToList();
		var s = server.GroupRoom;
		s.On<RoomLoginReq>(Login);
		s.On(InGame<RoomHeartbeatReqs>((b, p, c, m) => c.Send(new RoomHeartbeatReqs { Time = m.Time })));
		s.On(InGame<GetRoomPlayerInfoReq>(PlayerList));
		s.On(InGame<GoGameRoomReqs>(Enter));
		s.On(InGame<GetUpdatePlayerScoreReq>((b, p, c, m) => c.Send(b.Game.Scores())));
		s.On(InGame<UpdateTimerReqs>((b, p, c, m) => c.Send(new UpdateTimerReqs { Timer = b.Game.SecondsLeft })));
		s.On(InGame<PlayerMoveReqs>((b, p, c, m) => b.Game.Move(p, m, m.GridId)));
		s.On(InGame<PlayerPlaceBombReq>((b, p, c, m) => b.Game.PlaceBomb(p)));
		s.On(InGame<PlayerBombBurstReq>((b, p, c, m) => b.Game.Burst(m.GridId)));
		s.On(InGame<PlayerDelReq>((b, p, c, m) => b.Game.Del(m.PlayerId)));
		s.On(InGame<PlayerReviveReq>((b, p, c, m) => b.Game.Revive(p)));
		s.On(InGame<PlayerUseNeedleReq>((b, p, c, m) => b.Game.UseNeedle(p)));
		s.On(InGame<PlayerPlaceShieldReq>((b, p, c, m) => b.Game.UseShield(p)));
		s.On(InGame<PlayerPlaceViolentReq>((b, p, c, m) => b.Game.UseViolent(p)));
		s.On(InGame<ChatLockReqs>((b, p, c, m) => b.Game.All(m)));
		s.On(InGame<ChatInfoReqs>((b, p, c, m) => b.Game.All(m)));
		s.On(InGame<SelectRobotReq>(Select));
		s.On(InGame<FreeRobotReq>((b, p, c, m) =>
		{
			foreach (long id in m.PlayerIds)
				if (Driven(b, c, id) is GamePlayer robot)
				{
					Release(b, robot);
					c.Send(new LiberateRobotRes { PlayerId = id });
				}
			Vote(b, Humans(b).Where(q => q != c));
		}));
		s.On(InGame<RobotMoveReqs>(RobotMove));
		s.On(Robot<RobotPlaceBombReq>((g, r, m) => g.PlaceBomb(r), m => m.PlayerId));
		s.On(Robot<RobotUseNeedleReq>((g, r, m) => g.UseNeedle(r), m => m.PlayerId));
		s.On(Robot<RobotPlaceShieldReq>((g, r, m) => g.UseShield(r), m => m.PlayerId));
		s.On(Robot<RobotPlaceViolentReq>((g, r, m) => g.UseViolent(r), m => m.PlayerId));
		s.On(Robot<RobotReviveReq>((g, r, m) => g.Revive(r), m => m.PlayerId));
		s.OnClose(Closed);
		server.Every(TimeSpan.FromMilliseconds(100), Tick);
	}

	TeamMatchSettings Settings => server.State.Data.TeamMatch;

	/// <summary>
	/// A new battle of the teams (in team order, each with its players), each filled to `size` with robots, on a
	/// map drawn from the team maps (data.json team_match.maps, else team_config/RoomMapConfig) whose file exists;
	/// null if none does.
	/// </summary>
	public Game Create(List<List<GamePlayer>> teams, int size)
	{
		var ids = Settings.Maps.Count > 0 ? Settings.Maps : teamMaps;
		var usable = ids.Select(MapOf).Where(m => m != null).ToList();
		if (usable.Count == 0)
		{
			server.Trace("grouproom: no team map file found (" + string.Join(",", ids) + ")");
			return null;
		}
		var b = new Battle { NameSet = nameSets[rng.Next(nameSets.Count)] };
		var seats = new List<GamePlayer>();
		int robots = 0;
		for (int t = 0; t < teams.Count; t++)
		{
			foreach (var p in teams[t]) p.Group = t;
			seats.AddRange(teams[t]);
			for (int i = teams[t].Count; i < size; i++)
			{
				var robot = Robot(++robots);
				robot.Group = t;
				b.Robots[robot] = DateTime.UtcNow;
				seats.Add(robot);
			}
		}
		b.Game = new Game(proto, rules, server.State.Data.OnlineBattle, usable[rng.Next(usable.Count)], nextRoomId++, seats, Settings.Seconds, End);
		b.Game.Killed = (victim, killer) => server.State.Get(victim.Id)?.Social.KilledBy(killer.Id);
		battles[b.Game.RoomId] = b;
		return b.Game;
	}

	/// <summary>
	/// The i'th robot (from 1) of a battle, playing as an account of its own (made on first use, named from
	/// team_match.robot_names), so its home page, head and follow button work as a player's do.
	/// </summary>
	GamePlayer Robot(int i)
	{
		long uid = RobotIdBase + i;
		var u = server.State.Get(uid);
		if (u == null)
		{
			var names = Settings.RobotNames;
			u = new User { Uid = uid, Username = i <= names.Count ? names[i - 1] : "机器人" + i, Sex = i % 2, Head = 1 + i % 6, Star = server.State.Data.NewUser.Star };
			server.State.Users[uid] = u;
		}
		return new GamePlayer(uid, u.Username);
	}

	/// <summary>Where the player logs in to the battle: this server's team socket, the battle and the player's token.</summary>
	public msg.ServerInfo Address(Game g, GamePlayer p) =>
		new msg.ServerInfo { Ip = "127.0.0.1", Porp = server.GroupRoom.Port, Token = p.Token, RoomId = g.RoomId };

	/// <summary>The address of the running battle the player is in while its socket is away; null if none.</summary>
	public msg.ServerInfo Resume(long uid)
	{
		foreach (var b in battles.Values)
			if (b.Game.Started && !b.Game.Over && b.Game.Player(uid) is GamePlayer p && !b.Robots.ContainsKey(p) && (p.Conn == null || !p.Conn.IsOpen))
				return Address(b.Game, p);
		return null;
	}

	GameMap MapOf(int id)
	{
		if (!maps.TryGetValue(id, out var map))
			maps[id] = map = GameMap.Load(server.ResourcesDir, id);
		return map;
	}

	/// <summary>Handles the message only from a connection logged in to a battle that has the player.</summary>
	static Action<Connection, T> InGame<T>(Action<Battle, GamePlayer, Connection, T> handler)
	{
		return (c, m) =>
		{
			if (c.Tag is Battle b && b.Game.Player(c.PlayerId) is GamePlayer p && !b.Robots.ContainsKey(p)) handler(b, p, c, m);
		};
	}

	/// <summary>The robot named, if this connection drives it.</summary>
	static GamePlayer Driven(Battle b, Connection c, long robotId) =>
		b.Game.Player(robotId) is GamePlayer r && b.Robots.ContainsKey(r) && r.Conn == c ? r : null;

	/// <summary>A robot's action, from the client that drives it.</summary>
	static Action<Connection, T> Robot<T>(Action<Game, GamePlayer, T> handler, Func<T, long> robotId)
	{
		return InGame<T>((b, p, c, m) =>
		{
			if (Driven(b, c, robotId(m)) is GamePlayer r) handler(b.Game, r, m);
		});
	}

	/// <summary>The battle must be running and have the player with that token; a second login of the player ends its first connection.</summary>
	void Login(Connection c, RoomLoginReq m)
	{
		Code code;
		if (!battles.TryGetValue(m.RoomId, out var b) || b.Game.Over) code = Code.NO;
		else if (b.Game.Player(m.PlayerId) is not GamePlayer p || b.Robots.ContainsKey(p)) code = Code.NOT_EXIST;
		else if (p.Token != m.Token) code = Code.TOKEN_UNUSUAL;
		else
		{
			var old = p.Conn;
			if (old != null && old != c)
			{
				old.Tag = null;
				old.Close();
				foreach (var r in b.Robots.Keys.Where(r => r.Conn == old)) r.Conn = c;
			}
			c.PlayerId = p.Id;
			c.Tag = b;
			p.Conn = c;
			code = Code.YES;
		}
		c.Send(new RoomLoginRes { code = code });
	}

	/// <summary>Every player of the battle with its team, for the matching screen.</summary>
	void PlayerList(Battle b, GamePlayer p, Connection c, GetRoomPlayerInfoReq m)
	{
		var res = new GetRoomPlayerInfoRes();
		res.Player.AddRange(b.Game.Players.Select(q => new PlayerSmallInfo { PlayerId = q.Id, PlayerName = q.Name, GroupId = q.Group }));
		c.Send(res);
	}

	/// <summary>
	/// The battle entry (first time and after a reconnect): the clock starts with the first player in; then the
	/// map, clock and team-name set, every box, item and bomb, every player, the player's bombs left, and the
	/// robots nobody drives.
	/// </summary>
	void Enter(Battle b, GamePlayer p, Connection c, GoGameRoomReqs m)
	{
		var g = b.Game;
		if (g.Over) return;
		if (!g.Started)
		{
			g.Start();
			foreach (var r in b.Robots.Keys.ToList()) b.Robots[r] = DateTime.UtcNow;
		}
		c.Send(new GoGameRoomReqs { MapId = g.Map.Id, Timer = g.SecondsLeft, GroupNameId = b.NameSet });
		c.Send(g.P.New("GameMapInfoRes", ("Place", g.MapPlaces())));
		c.Send(g.P.New("GamePlayerInfoRes", ("Player", g.PlayerInfos())));
		g.SendBombsLeft(p);
		Vote(b, new[] { c });
	}

	static bool Free(GamePlayer robot) => robot.Conn == null || !robot.Conn.IsOpen;

	/// <summary>The open connections of the battle's players.</summary>
	static IEnumerable<Connection> Humans(Battle b) =>
		b.Game.Players.Where(q => !b.Robots.ContainsKey(q) && q.Conn != null && q.Conn.IsOpen).Select(q => q.Conn).ToList();

	/// <summary>VoteRobotRes to the connections: how many robots the battle has and which of them nobody drives.</summary>
	void Vote(Battle b, IEnumerable<Connection> to)
	{
		b.LastVote = DateTime.UtcNow;
		var vote = new VoteRobotRes { Num = b.Robots.Count };
		vote.PlayerId.AddRange(b.Robots.Keys.Where(Free).Select(r => r.Id));
		foreach (var c in to) c.Send(vote);
	}

	/// <summary>The client drives those of the robots asked for that nobody drives; it gets their numbers and bombs left.</summary>
	void Select(Battle b, GamePlayer p, Connection c, SelectRobotReq m)
	{
		var res = new SelectRobotRes();
		var taken = new List<GamePlayer>();
		foreach (long id in m.PlayerId.Distinct())
			if (b.Game.Player(id) is GamePlayer r && b.Robots.ContainsKey(r) && Free(r))
			{
				r.Conn = c;
				taken.Add(r);
				res.Player.Add((PlayerBaseInfo)b.Game.PlayerBase(r));
			}
		c.Send(res);
		foreach (var r in taken) b.Game.SendBombsLeft(r);
	}

	void Release(Battle b, GamePlayer robot)
	{
		robot.Conn = null;
		b.Robots[robot] = DateTime.UtcNow;
	}

	/// <summary>
	/// A robot's move from its driver: onto a wall, water or a standing box it is refused (Lawful false, back to
	/// the robot's cell); else it counts as the robot's own and goes to every client, the driver included (its
	/// robot starts walking when the move comes back).
	/// </summary>
	void RobotMove(Battle b, GamePlayer p, Connection c, RobotMoveReqs m)
	{
		if (Driven(b, c, m.PlayerId) is not GamePlayer r) return;
		if (b.Game.Blocked(m.GridId))
		{
			c.Send(new RobotMoveReqs { PlayerId = r.Id, Point = m.Point, Vector = m.Vector, GridId = r.Cell, Lawful = false, Frame = m.Frame });
			return;
		}
		b.Game.Move(r, m, m.GridId, echo: true);
	}

	/// <summary>At time-out: the results to all, and each player's game recorded with its team's rank.</summary>
	void End(Game g)
	{
		g.All(g.P.New("GameEndRes", ("Player", g.Accounts())));
		if (!battles.TryGetValue(g.RoomId, out var b)) return;
		var totals = g.Players.GroupBy(q => q.Group).ToDictionary(t => t.Key, t => t.Sum(q => q.Score));
		foreach (var q in g.Players.Where(q => !b.Robots.ContainsKey(q)))
		{
			var user = server.State.Get(q.Id);
			if (user == null) continue;
			int rank = 1 + totals.Values.Count(s => s > totals[q.Group]);
			g.Record(user, q, TeamGame, rank, starRule.Apply);
		}
	}

	/// <summary>A player's socket dropped: it stays in the battle (it may log in again); the robots it drove are offered to the others.</summary>
	void Closed(Connection c)
	{
		if (c.Tag is not Battle b) return;
		if (b.Game.Player(c.PlayerId) is GamePlayer p && p.Conn == c)
			p.Conn = null;
		var dropped = b.Robots.Keys.Where(r => r.Conn == c).ToList();
		foreach (var r in dropped) Release(b, r);
		if (dropped.Count > 0) Vote(b, Humans(b));
	}

	void Tick()
	{
		var now = DateTime.UtcNow;
		foreach (var b in battles.Values.ToList())
		{
			var g = b.Game;
			try
			{
				g.Tick();
				var humans = Humans(b);
				if (g.Started && !g.Over && !humans.Any())
				{
					foreach (var r in b.Robots.Keys.Where(Free).ToList())
						b.Robots[r] = now; // nobody is there to take them: their idle time starts when someone is
				}
				else if (g.Started && !g.Over)
				{
					foreach (var r in b.Robots.Where(kv => Free(kv.Key) && now - kv.Value > TimeSpan.FromSeconds(Settings.RobotIdleSeconds)).Select(kv => kv.Key).ToList())
					{
						b.Robots.Remove(r);
						g.Remove(r);
						g.All(new RemoveRobotRes { PlayerId = r.Id });
					}
					if (b.Robots.Keys.Any(Free) && now - b.LastVote > RevoteEvery)
						Vote(b, humans);
				}
			}
			catch (Exception e)
			{
				server.Trace("grouproom " + g.RoomId + " tick failed: " + e);
			}
			if (g.Over || (!g.Started && now - g.Created > NeverStarted))
				battles.Remove(g.RoomId);
		}
	}
}

/// <summary>
/// The star and bean rule of a team game, as the client's TeamBattleReport.UpdateStar and TeamEndRankItem show it:
/// TeamLevelConfig (by the old star count) gives winStar to the first team and takes lostStar from the third; MVP
/// (first team), super god (GameClientConfig Legendary kills, no death, first team), combo killer and killer add
/// GameConfig's MVPStar, GodStar, ComboKillStar and KillStar. A player who broke no box, picked up no item or scored
/// under 20 ("without control") gets none of the added stars (the lost star still counts) and no beans; else beans
/// are 5, 4, 3 for team rank 1, 2, 3.
/// </summary>
public sealed class TeamStarRule
{
	sealed record Level(int MinStar, int MaxStar, int WinStar, int LostStar);

	readonly List<Level> levels;
	readonly Dictionary<string, string> config, clientConfig;
	readonly Data data;

	public TeamStarRule(Server server)
	{
		data = server.State.Data;
		levels = Tables.Rows(server, "TeamLevelConfig")
			.Select(r => new Level(r.Int("minStar"), r.Int("maxStar"), r.Int("winStar"), r.Int("lostStar"))).ToList();
		config = Tables.Rows(server, "GameConfig").ToDictionary(r => r["Key"], r => r["Value"]);
		clientConfig = Tables.Rows(server, "online_config/GameClientConfig").ToDictionary(r => r["Key"], r => r["Value"]);
	}

	static int Int(Dictionary<string, string> table, string key) => int.TryParse(table.GetValueOrDefault(key), out int v) ? v : 0;

	/// <summary>Fills the game's NewStar, Bean, IsWin, IsMvp and IsSuperGod from its Rank (the team's), numbers and OldStar.</summary>
	public void Apply(GameRecord g)
	{
		var level = levels.FirstOrDefault(l => g.OldStar >= l.MinStar && g.OldStar <= l.MaxStar);
		bool withoutControl = g.BoxNum == 0 || g.PropNum == 0 || g.Score < 20;
		int Add(int stars) => withoutControl ? 0 : stars;
		g.IsWin = g.Rank == 1;
		g.IsMvp = g.Rank == 1;
		g.IsSuperGod = g.KillNum >= Int(clientConfig, "Legendary") && g.DieNum <= 0 && g.Rank == 1;
		int bonus = level == null ? 0 : g.Rank == 1 ? Add(level.WinStar) : g.Rank == 3 ? -level.LostStar : 0;
		if (g.IsMvp) bonus += Add(Int(config, "MVPStar"));
		if (g.IsSuperGod) bonus += Add(Int(config, "GodStar"));
		if (g.MultiKillMax >= data.ComboKills) bonus += Add(Int(config, "ComboKillStar"));
		if (g.KillNum >= data.KillerKills) bonus += Add(Int(config, "KillStar"));
		g.NewStar = g.OldStar + bonus;
		g.Bean = withoutControl || g.Rank > 3 ? 0 : 6 - g.Rank;
	}
}

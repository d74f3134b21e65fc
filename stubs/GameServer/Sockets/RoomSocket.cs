// Stand-in for the game's quick-match battle server (socket 1, namespace `room`): the login with the
// token the matcher gave out, the heartbeat echo, the battle entry (GoGameRoomReqs → map, players,
// bombs left), and the in-game requests, which the shared Game simulation answers. The match ends on
// time with GameEndRes, and each player's game is kept for the profile and rank pages (stars and beans
// by the single-player rule the client's BattleReport also applies); a kill puts the killer on the
// victim's rivals list. A player whose socket drops stays in the battle and may log in again; the
// client then asks for the entry once more and gets the battle as it stands.
using GameServer.Http;
using room;

namespace GameServer.Sockets;

public sealed class RoomSocket
{
	/// <summary>A battle nobody entered this long after the match was made is dropped.</summary>
	static readonly TimeSpan NeverStarted = TimeSpan.FromSeconds(60);
	/// <summary>GameRecord.Type of a quick match (the profile's "advanced" games).</summary>
	public const int MeleeGame = 3;

	readonly Server server;
	readonly GameRules rules;
	readonly StarRule starRule;
	readonly ProtoSet proto = new ProtoSet("room");
	readonly Dictionary<int, Game> games = new Dictionary<int, Game>();
	readonly Dictionary<int, GameMap> maps = new Dictionary<int, GameMap>();
	readonly Random rng = new Random();
	int nextRoomId = 1;

	public RoomSocket(Server server)
	{
		this.server = server;
		rules = GameRules.Load(server.ResourcesDir);
		starRule = new StarRule(server);
		var s = server.Room;
		s.On<RoomLoginReq>(Login);
		s.On(InGame<RoomHeartbeatReqs>((g, p, c, m) => c.Send(new RoomHeartbeatReqs { Time = m.Time })));
		s.On(InGame<GoGameRoomReqs>(Enter));
		s.On(InGame<GetUpdatePlayerScoreReq>((g, p, c, m) => c.Send(g.Scores())));
		s.On(InGame<UpdateTimerReqs>((g, p, c, m) => c.Send(new UpdateTimerReqs { Timer = g.SecondsLeft })));
		s.On(InGame<PlayerMoveReqs>((g, p, c, m) => g.Move(p, m, m.GridId)));
		s.On(InGame<PlayerPlaceBombReq>((g, p, c, m) => g.PlaceBomb(p)));
		s.On(InGame<PlayerBombBurstReq>((g, p, c, m) => g.Burst(m.GridId)));
		s.On(InGame<PlayerDelReq>((g, p, c, m) => g.Del(m.PlayerId)));
		s.On(InGame<PlayerReviveReq>((g, p, c, m) => g.Revive(p)));
		s.On(InGame<PlayerUseNeedleReq>((g, p, c, m) => g.UseNeedle(p)));
		s.On(InGame<PlayerPlaceShieldReq>((g, p, c, m) => g.UseShield(p)));
		s.On(InGame<PlayerPlaceViolentReq>((g, p, c, m) => g.UseViolent(p)));
		// Voice chat in battle: to everyone, the sender included (it starts recording on the echo).
		s.On(InGame<ChatLockReqs>((g, p, c, m) => g.All(m)));
		s.On(InGame<ChatInfoReqs>((g, p, c, m) => g.All(m)));
		s.OnClose(Closed);
		server.Every(TimeSpan.FromMilliseconds(100), Tick);
		server.MainLogin += Resume;
	}

	/// <summary>
	/// A new battle for the matched players on a map drawn from the quick-match maps (data.json
	/// quick_match.maps, else online_config/OnlineMapConfig) whose file exists; null if none does.
	/// </summary>
	public Game Create(IEnumerable<GamePlayer> players)
	{
		var settings = server.State.Data.QuickMatch;
		var ids = settings.Maps.Count > 0 ? settings.Maps : rules.OnlineMaps;
		var usable = ids.Select(MapOf).Where(m => m != null).ToList();
		if (usable.Count == 0)
		{
			server.Trace("room: no quick-match map file found (" + string.Join(",", ids) + ")");
			return null;
		}
		var game = new Game(proto, rules, server.State.Data.OnlineBattle, usable[rng.Next(usable.Count)], nextRoomId++, players, settings.Seconds, End);
		game.Killed = (victim, killer) => server.State.Get(victim.Id)?.Social.KilledBy(killer.Id);
		games[game.RoomId] = game;
		return game;
	}

	GameMap MapOf(int id)
	{
		if (!maps.TryGetValue(id, out var map))
			maps[id] = map = GameMap.Load(server.ResourcesDir, id);
		return map;
	}

	/// <summary>Handles the message only from a connection logged in to a battle that has the player.</summary>
	static Action<Connection, T> InGame<T>(Action<Game, GamePlayer, Connection, T> handler)
	{
		return (c, m) =>
		{
			if (c.Tag is Game g && g.Player(c.PlayerId) is GamePlayer p) handler(g, p, c, m);
		};
	}

	/// <summary>The room must be running and have the player with that token; a second login of the player ends its first connection.</summary>
	void Login(Connection c, RoomLoginReq m)
	{
		Code code;
		if (!games.TryGetValue(m.RoomId, out var g) || g.Over) code = Code.NO;
		else if (g.Player(m.PlayerId) is not GamePlayer p) code = Code.NOT_EXIST;
		else if (p.Token != m.Token) code = Code.TOKEN_UNUSUAL;
		else
		{
			var old = p.Conn;
			if (old != null && old != c)
			{
				old.Tag = null;
				old.Close();
			}
			c.PlayerId = p.Id;
			c.Tag = g;
			p.Conn = c;
			code = Code.YES;
		}
		c.Send(new RoomLoginRes { code = code });
	}

	/// <summary>
	/// The battle entry (first time and after a reconnect): the clock starts with the first player in;
	/// then the map and clock, every box, item and bomb, every player, and the player's bombs left.
	/// </summary>
	void Enter(Game g, GamePlayer p, Connection c, GoGameRoomReqs m)
	{
		if (g.Over) return;
		g.Start();
		c.Send(new GoGameRoomReqs { MapId = g.Map.Id, Timer = g.SecondsLeft });
		c.Send(g.P.New("GameMapInfoRes", ("Place", g.MapPlaces())));
		c.Send(g.P.New("GamePlayerInfoRes", ("Player", g.PlayerInfos())));
		g.SendBombsLeft(p);
	}

	/// <summary>
	/// At time-out: the results to all, and each player's game recorded with its rank as the client
	/// gives it (by score; equal scores keep the seat order, as the client's sort of so short a list does).
	/// </summary>
	void End(Game g)
	{
		g.All(g.P.New("GameEndRes", ("Player", g.Accounts())));
		int rank = 0;
		foreach (var q in g.Players.OrderByDescending(q => q.Score).ToList())
		{
			rank++;
			var user = server.State.Get(q.Id);
			if (user == null) continue;
			g.Record(user, q, MeleeGame, rank, starRule.Apply);
		}
	}

	/// <summary>Where the player logs in to the battle: this socket, the battle's room id and the player's token.</summary>
	public msg.ServerInfo Address(Game g, GamePlayer p) =>
		new msg.ServerInfo { Ip = "127.0.0.1", Porp = server.Room.Port, Token = p.Token, RoomId = g.RoomId };

	/// <summary>A player who logs in while his quick match runs without him is offered to resume it.</summary>
	void Resume(Connection c)
	{
		foreach (var g in games.Values)
			if (g.Started && !g.Over && g.Player(c.PlayerId) is GamePlayer p && (p.Conn == null || !p.Conn.IsOpen))
			{
				c.Send(new msg.AgainGameRes { Room = msg.RoomType.CHAOS, Server = Address(g, p) });
				return;
			}
	}

	void Closed(Connection c)
	{
		if (c.Tag is Game g && g.Player(c.PlayerId) is GamePlayer p && p.Conn == c)
			p.Conn = null;
	}

	void Tick()
	{
		var now = DateTime.UtcNow;
		foreach (var g in games.Values.ToList())
		{
			try
			{
				g.Tick();
			}
			catch (Exception e)
			{
				server.Trace("room " + g.RoomId + " tick failed: " + e);
			}
			if (g.Over || (!g.Started && now - g.Created > NeverStarted))
				games.Remove(g.RoomId);
		}
	}
}

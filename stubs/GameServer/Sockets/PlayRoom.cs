// Stand-in for the game's custom-room service.
// On the main ("msg") socket a player creates a room (CreationPlayRoomReq: a six-digit number, the
// creator is its householder) or finds one by its number (FindPlayRoomReq), and gets the custom-room
// socket's address with a token of its own (GoRoomInfoRes). On the custom-room socket (`playroom`) the
// players wait in the room (up to 10 seats, the householder first; kick, voice and face chat), the
// householder begins, and the rounds are played with the shared Game simulation. The stakes: each
// round brings its points in (2000 for 5 minutes, 4000 for 10) on top of what a player holds, a death
// costs half of the player's points to its killer, a re-buy (PlayerAnewReqs) brings the round's points
// in once more. Each round ends on time with PlayRoomRoundEndRes (GAME_CLEARING_PHASE), a break, the
// next round; after the last the totals (END_PHASE), the profile's room log (RoomGame, opened by
// single/game_room_create), a GameRecord per player and the room sweets. A player who logs in to the main
// socket while a match of his runs without him is offered to resume it (AgainGameRes). HTTP: the log
// entry, the hang-up marks, the day's room sweets, the invite links.
using System.Text.Json.Nodes;
using GameServer.Http;
using msg;
using PR = playroom;

namespace GameServer.Sockets;

/// <summary>Custom-room settings of the stand-in server (data.json "play_room").</summary>
public sealed class PlayRoomSettings
{
	/// <summary>Length of a round in seconds for TimeId 1 and 2 (the client offers 5 and 10 minutes).</summary>
	public List<int> RoundSeconds { get; set; } = new List<int> { 300, 600 };
	/// <summary>The break between two rounds (the round's result panel counts 10 seconds).</summary>
	public int BreakSeconds { get; set; } = 10;
	/// <summary>A waiting or finished room nobody is connected to is dropped after this long.</summary>
	public int EmptySeconds { get; set; } = 60;
}

public sealed class PlayRooms
{
	/// <summary>Seats of a room (RoomReadyPanel's grid of 10, RoomModePanel's "n/10").</summary>
	const int MaxSeats = 10;
	/// <summary>GameRecord.Type of a custom-room game (LocalRoomType.PLAYROOM; the game log shows it as 普通).</summary>
	const int RecordType = 2;
	/// <summary>Room sweets a day (RoomModeData.MaxSweet, MaxMasterSweet): by rounds played, and as householder.</summary>
	const int MaxTimeSweet = 10, MaxOwnerSweet = 6;

	readonly Server server;
	readonly GameRules rules;
	readonly ProtoSet proto = new ProtoSet("playroom");
	readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
	readonly Dictionary<int, GameMap> maps = new Dictionary<int, GameMap>();
	/// <summary>room_config/RoomMapConfig: the maps a room may be played on.</summary>
	readonly List<int> roomMaps = new List<int>();
	/// <summary>Players marked as hung up (挂机) in a room: they get no room sweets.</summary>
	readonly HashSet<(long Uid, int Room)> hangUps = new HashSet<(long, int)>();
	readonly Dictionary<long, Sweets> sweets = new Dictionary<long, Sweets>();
	readonly Random rng = new Random();

	sealed class Seat
	{
		public long Uid;
		public string Name;
		public int Role, BombSkin, Effect, BombEffect;
		public Connection Conn;
		/// <summary>Points held (after the last round), points brought in this round and in the match, totals of the rounds played.</summary>
		public int Points, RoundAnew, AllAnew, Kill, Del, BestStreak;
	}

	sealed class Room
	{
		public int Number, MapId, TimeId, RoundId;
		public long Owner;
		public PR.PlayRoomPhase Phase = PR.PlayRoomPhase.PREPARE_PHASE;
		/// <summary>The round being played, or the last one played.</summary>
		public int Round;
		/// <summary>In join order; while waiting only the connected players, during the match every player of it.</summary>
		public readonly List<Seat> Seats = new List<Seat>();
		/// <summary>The socket token given to each player who created or found the room.</summary>
		public readonly Dictionary<long, string> Tokens = new Dictionary<long, string>();
		public Game Game;
		public DateTime Created = DateTime.Now, Started, BreakEnd, LastSeen = DateTime.UtcNow;
		/// <summary>The room log entry single/game_room_create opened; filled and kept when the match ends.</summary>
		public RoomGame Log;

		public int Rounds => RoundId == 1 ? 1 : RoundId == 2 ? 3 : 5;
		/// <summary>Points a round brings in (RoomCreatePanel / BattleRoomMsgCtrl.InitRoom: 2000, 4000 for TimeId 2).</summary>
		public int Enter => TimeId == 2 ? 4000 : 2000;
		public bool Waiting => Phase == PR.PlayRoomPhase.PREPARE_PHASE || Phase == PR.PlayRoomPhase.END_PHASE;
		public Seat Seat(long uid) => Seats.FirstOrDefault(s => s.Uid == uid);

		public void All(object message)
		{
			foreach (var s in Seats)
				if (s.Conn != null && s.Conn.IsOpen) s.Conn.Send(message);
		}
	}

	/// <summary>A user's room sweets: today's (by rounds, as householder) and all time.</summary>
	sealed class Sweets
	{
		public DateTime Day;
		public int Time, Owner, Sum;
	}

	public PlayRooms(Server server)
	{
		this.server = server;
		rules = GameRules.Load(server.ResourcesDir);
		roomMaps.AddRange(Tables.Rows(server, "room_config/RoomMapConfig").Select(r => r.Int("mapid")));

		var m = server.Main;
		m.On(MainSocket.LoggedIn<CreationPlayRoomReq>(Create));
		m.On(MainSocket.LoggedIn<FindPlayRoomReq>(Find));
		server.MainLogin += Resume;

		var s = server.PlayRoom;
		s.On<PR.PlayRoomLoginReq>(Login);
		s.On(InRoom<PR.PlayRoomHeartbeatReqs>((r, seat, c, q) => c.Send(new PR.PlayRoomHeartbeatReqs { Time = q.Time })));
		s.On(InRoom<PR.EnterPlayRoomReq>(Enter));
		s.On(InRoom<PR.KickPlayerReqs>(Kick));
		s.On(InRoom<PR.BeginPlayRoomReq>(Begin));
		// Voice and faces, in the room and in battle: to everyone, the sender included (it records on the echo).
		s.On(InRoom<PR.ChatLockReqs>((r, seat, c, q) => r.All(q)));
		s.On(InRoom<PR.ChatInfoReqs>((r, seat, c, q) => r.All(q)));
		s.On(InRound<PR.GetUpdatePlayerScoreReq>((r, g, p, c, q) => c.Send(g.Scores())));
		s.On(InRound<PR.UpdateTimerReqs>((r, g, p, c, q) => c.Send(new PR.UpdateTimerReqs { Timer = g.SecondsLeft })));
		s.On(InRound<PR.PlayerMoveReqs>((r, g, p, c, q) => g.Move(p, q, q.GridId)));
		s.On(InRound<PR.PlayerPlaceBombReq>((r, g, p, c, q) => g.PlaceBomb(p)));
		s.On(InRound<PR.PlayerBombBurstReq>((r, g, p, c, q) => g.Burst(q.GridId)));
		s.On(InRound<PR.PlayerDelReq>((r, g, p, c, q) => g.Del(q.PlayerId)));
		// Without points a dead player only watches (HeroOL.ShowDeadPanel) until it buys in again.
		s.On(InRound<PR.PlayerReviveReq>((r, g, p, c, q) => { if (p.Score > 0) g.Revive(p); }));
		s.On(InRound<PR.PlayerUseNeedleReq>((r, g, p, c, q) => g.UseNeedle(p)));
		s.On(InRound<PR.PlayerPlaceShieldReq>((r, g, p, c, q) => g.UseShield(p)));
		s.On(InRound<PR.PlayerPlaceViolentReq>((r, g, p, c, q) => g.UseViolent(p)));
		s.On(InRound<PR.PlayerAnewReqs>(Anew));
		s.OnClose(Closed);
		server.Every(TimeSpan.FromMilliseconds(100), Tick);

		var h = server.Http;
		h.On("single/game_room_create", OpenLog);
		h.On("social/get_hang_up_status_for_room", GetHangUp);
		h.On("social/update_hang_up_status_for_room", SetHangUp);
		h.On("social/game_award_for_room", Award);
		h.On("single/game_room_link_invite", req => req.User == null ? ApiRequest.Error(Result.BadSession)
			: rooms.Values.Any(r => r.Seat(req.User.Uid)?.Conn != null) ? ApiRequest.Ok() : ApiRequest.Error(Result.BadRequest));
		h.On("single/game_room_link_join", req => req.User == null ? ApiRequest.Error(Result.BadSession) : ApiRequest.Ok());
	}

	PlayRoomSettings Settings => server.State.Data.PlayRoom;

	// ---- main socket

	/// <summary>A new room with a free six-digit number: the chosen map if rooms are played on it (else one drawn), TimeId 1..2, RoundId 1..3.</summary>
	void Create(Connection c, CreationPlayRoomReq m)
	{
		var usable = roomMaps.Where(id => MapOf(id) != null).ToList();
		int map = usable.Contains(m.MapId) ? m.MapId : usable.Count > 0 ? usable[rng.Next(usable.Count)] : 0;
		if (map == 0)
		{
			server.Trace("playroom: no room map file found (" + string.Join(",", roomMaps) + ")");
			c.Send(new ErrorRes { Err = Error.SERVER_INTERNAL });
			return;
		}
		int number;
		do number = rng.Next(100000, 1000000); while (rooms.ContainsKey(number));
		var r = new Room { Number = number, Owner = c.PlayerId, MapId = map, TimeId = Math.Clamp(m.TimeId, 1, 2), RoundId = Math.Clamp(m.RoundId, 1, 3) };
		rooms[number] = r;
		GoRoom(c, r);
	}

	/// <summary>The room's player count and phase (a number that is no room: NO_ENTRANCE), then its address for the player.</summary>
	void Find(Connection c, FindPlayRoomReq m)
	{
		if (!rooms.TryGetValue(m.PlayRoomId, out var r))
		{
			c.Send(new FindPlayRoomRes { Code = GoPlayRoomCode.NO_ENTRANCE });
			return;
		}
		c.Send(new FindPlayRoomRes { Code = GoPlayRoomCode.YES_ENTRANCE, Num = r.Seats.Count, Phase = (int)r.Phase });
		GoRoom(c, r);
	}

	void GoRoom(Connection c, Room r)
	{
		c.Send(new GoRoomInfoRes { Server = Address(r, c.PlayerId) });
	}

	/// <summary>This server's custom-room socket, the room and the player's token (a new one if it has none).</summary>
	ServerInfo Address(Room r, long uid)
	{
		if (!r.Tokens.TryGetValue(uid, out var token))
			r.Tokens[uid] = token = Guid.NewGuid().ToString("N");
		return new ServerInfo { Ip = "127.0.0.1", Porp = server.PlayRoom.Port, Token = token, RoomId = r.Number };
	}

	/// <summary>A player who logs in while a match of his runs without him is offered to resume it.</summary>
	void Resume(Connection c)
	{
		var r = rooms.Values.FirstOrDefault(x => !x.Waiting && x.Seat(c.PlayerId) is Seat s && s.Conn == null);
		if (r != null) c.Send(new AgainGameRes { Room = RoomType.PLAYROOM, Server = Address(r, c.PlayerId) });
	}

	// ---- custom-room socket

	/// <summary>Handles the message only from a connection logged in to a room that seats the player.</summary>
	static Action<Connection, T> InRoom<T>(Action<Room, Seat, Connection, T> handler)
	{
		return (c, m) =>
		{
			if (c.Tag is Room r && r.Seat(c.PlayerId) is Seat s && s.Conn == c) handler(r, s, c, m);
		};
	}

	/// <summary>Handles the message only from a player of the room's current (or last) round.</summary>
	static Action<Connection, T> InRound<T>(Action<Room, Game, GamePlayer, Connection, T> handler)
	{
		return InRoom<T>((r, s, c, m) =>
		{
			if (r.Game?.Player(s.Uid) is GamePlayer p) handler(r, r.Game, p, c, m);
		});
	}

	/// <summary>
	/// The room must exist and the token be the one the player was given. A waiting room seats up to 10;
	/// a match in play takes back only its own players. A second login of a player ends its first connection.
	/// </summary>
	void Login(Connection c, PR.PlayRoomLoginReq m)
	{
		var code = PR.Code.SUCCEED;
		if (!rooms.TryGetValue(m.RoomId, out var r)) code = PR.Code.FAILURE;
		else if (!r.Tokens.TryGetValue(m.PlayerId, out var token) || token != m.Token) code = PR.Code.TOKEN_UNUSUAL;
		else
		{
			var seat = r.Seat(m.PlayerId);
			if (seat == null && !r.Waiting) code = PR.Code.FAILURE;
			else if (seat == null && r.Seats.Count >= MaxSeats) code = PR.Code.FULL;
			else
			{
				if (seat == null) r.Seats.Add(seat = NewSeat(m.PlayerId));
				var old = seat.Conn;
				if (old != null && old != c)
				{
					old.Tag = null;
					old.Close();
				}
				c.PlayerId = seat.Uid;
				c.Tag = r;
				seat.Conn = c;
				if (r.Game?.Player(seat.Uid) is GamePlayer p) p.Conn = c;
			}
		}
		c.Send(new PR.PlayRoomLoginRes { Code = code });
	}

	/// <summary>The room as it stands: waiting (and the seat list to all), a round in play (map and players), or the break after a round.</summary>
	void Enter(Room r, Seat s, Connection c, PR.EnterPlayRoomReq m)
	{
		if (r.Phase == PR.PlayRoomPhase.GAME_PHASE)
		{
			c.Send(Info(r, r.Game.SecondsLeft));
			SendBattle(r.Game, s);
		}
		else if (r.Phase == PR.PlayRoomPhase.GAME_CLEARING_PHASE)
		{
			c.Send(Info(r, Math.Max(0, (int)Math.Ceiling((r.BreakEnd - DateTime.UtcNow).TotalSeconds))));
		}
		else
		{
			c.Send(Info(r, 0));
			SendList(r);
		}
	}

	/// <summary>The householder sends a waiting player away (the player is told, the others get the new list).</summary>
	void Kick(Room r, Seat s, Connection c, PR.KickPlayerReqs m)
	{
		var target = r.Seat(m.PlayerId);
		if (s.Uid != r.Owner || !r.Waiting || target == null || target == s) return;
		if (target.Conn != null)
		{
			target.Conn.Send(new PR.KickPlayerReqs { PlayerId = target.Uid });
			target.Conn.Tag = null;
		}
		Leave(r, target);
	}

	/// <summary>The householder starts the match of a waiting room with at least two players.</summary>
	void Begin(Room r, Seat s, Connection c, PR.BeginPlayRoomReq m)
	{
		if (s.Uid != r.Owner || r.Phase != PR.PlayRoomPhase.PREPARE_PHASE || r.Seats.Count < 2) return;
		r.Started = DateTime.Now;
		StartRound(r);
	}

	/// <summary>A re-buy: the round's points once more (echoed; the client then asks to come back).</summary>
	void Anew(Room r, Game g, GamePlayer p, Connection c, PR.PlayerAnewReqs m)
	{
		if (r.Phase != PR.PlayRoomPhase.GAME_PHASE) return;
		var s = r.Seat(p.Id);
		p.Score += r.Enter;
		s.RoundAnew += r.Enter;
		s.AllAnew += r.Enter;
		c.Send(m);
		g.All(g.Scores());
	}

	/// <summary>A waiting player who leaves gives up the seat; a player of a match keeps it and may come back.</summary>
	void Closed(Connection c)
	{
		if (c.Tag is not Room r || r.Seat(c.PlayerId) is not Seat s || s.Conn != c) return;
		s.Conn = null;
		if (r.Game?.Player(s.Uid) is GamePlayer p && p.Conn == c) p.Conn = null;
		if (r.Waiting) Leave(r, s);
	}

	/// <summary>The seat and token go; the first player left becomes householder if it was the householder's.</summary>
	void Leave(Room r, Seat s)
	{
		r.Seats.Remove(s);
		r.Tokens.Remove(s.Uid);
		if (s.Uid == r.Owner && r.Seats.Count > 0) r.Owner = r.Seats[0].Uid;
		SendList(r);
	}

	void SendList(Room r)
	{
		var list = new PR.UpdatePreparePlayerListRes();
		list.PlayerInfo.AddRange(r.Seats.Select(s => new PR.BPlayerInfo { PlayerId = s.Uid, PlayerName = s.Name, IsHouseholder = s.Uid == r.Owner }));
		r.All(list);
	}

	PR.PlayRoomInfoRes Info(Room r, int timer) => new PR.PlayRoomInfoRes
	{
		MapId = r.MapId, TimeId = r.TimeId, RoundId = r.RoundId, PlayRoomId = r.Number, Phase = r.Phase, RoundNum = r.Round, Timer = timer,
	};

	void SendBattle(Game g, Seat s)
	{
		s.Conn.Send(g.P.New("PlayRoomGameMapInfoRes", ("Place", g.MapPlaces())));
		s.Conn.Send(g.P.New("PlayRoomGamePlayerInfoRes", ("Player", g.PlayerInfos())));
		g.SendBombsLeft(g.Player(s.Uid));
	}

	// ---- rounds

	/// <summary>The next round on the room's map: every player brings the round's points in; the clock starts now.</summary>
	void StartRound(Room r)
	{
		r.Round++;
		r.Phase = PR.PlayRoomPhase.GAME_PHASE;
		var players = r.Seats.Select(s => new GamePlayer(s.Uid, s.Name) { Role = s.Role, BombSkin = s.BombSkin, Effect = s.Effect, BombEffect = s.BombEffect });
		int seconds = Settings.RoundSeconds[Math.Min(r.TimeId, Settings.RoundSeconds.Count) - 1];
		var g = new Game(proto, rules, server.State.Data.OnlineBattle, MapOf(r.MapId), r.Number, players, seconds, game => RoundEnd(r, game))
		{
			ExtraFields = q => Fields(r, q),
			DeathCost = q => (q.Score + 1) / 2,
		};
		foreach (var s in r.Seats)
		{
			s.Points += r.Enter;
			s.RoundAnew = r.Enter;
			s.AllAnew += r.Enter;
			var p = g.Player(s.Uid);
			p.Score = s.Points;
			p.Conn = s.Conn;
		}
		r.Game = g;
		g.Start();
		foreach (var s in r.Seats.Where(s => s.Conn != null))
		{
			s.Conn.Send(Info(r, g.SecondsLeft));
			SendBattle(g, s);
		}
	}

	/// <summary>The room's numbers of a player in PlayerInfo (points, this round's and the match's kills, deaths and points brought in) and PlayerScoreInfo.</summary>
	static (string, object)[] Fields(Room r, GamePlayer q)
	{
		var s = r.Seat(q.Id);
		return new (string, object)[]
		{
			("Integral", q.Score), ("Kill", q.Kill), ("Del", q.Del), ("AllKill", s.Kill + q.Kill), ("AllDel", s.Del + q.Del),
			("Anew", s.RoundAnew), ("AllAnew", s.AllAnew),
		};
	}

	/// <summary>The round's result to all (ranked by points won so far); then the break, or after the last round the end of the match.</summary>
	void RoundEnd(Room r, Game g)
	{
		foreach (var s in r.Seats)
		{
			var p = g.Player(s.Uid);
			s.Points = p.Score;
			s.Kill += p.Kill;
			s.Del += p.Del;
			s.BestStreak = Math.Max(s.BestStreak, p.BestStreak);
		}
		var ranked = r.Seats.OrderByDescending(s => s.Points - s.AllAnew).ThenByDescending(s => s.Uid).ToList();
		r.All(RoundResult(PR.PlayRoomPhase.GAME_CLEARING_PHASE, ranked.Select(s => (s, g.Player(s.Uid).Kill, g.Player(s.Uid).Del))));
		if (r.Round < r.Rounds)
		{
			r.Phase = PR.PlayRoomPhase.GAME_CLEARING_PHASE;
			r.BreakEnd = DateTime.UtcNow.AddSeconds(Settings.BreakSeconds);
			return;
		}
		r.Phase = PR.PlayRoomPhase.END_PHASE;
		r.All(RoundResult(PR.PlayRoomPhase.END_PHASE, ranked.Select(s => (s, s.Kill, s.Del))));
		Record(r, ranked);
	}

	static PR.PlayRoomRoundEndRes RoundResult(PR.PlayRoomPhase phase, IEnumerable<(Seat S, int Kill, int Del)> lines)
	{
		var res = new PR.PlayRoomRoundEndRes { Phase = phase };
		res.Player.AddRange(lines.Select(l => new PR.AccountsInfo { PlayerId = l.S.Uid, Kill = l.Kill, Del = l.Del, Anew = l.S.AllAnew, Score = l.S.Points }));
		return res;
	}

	/// <summary>The finished match: a GameRecord and the room sweets for each player, and the room log entry if one was opened.</summary>
	void Record(Room r, List<Seat> ranked)
	{
		var now = DateTime.Now;
		for (int i = 0; i < ranked.Count; i++)
		{
			var s = ranked[i];
			var u = server.State.Get(s.Uid);
			if (u == null) continue;
			u.Games.Add(new GameRecord
			{
				Type = RecordType, Time = now, StartTime = Tables.Unix(r.Started), Nickname = Uri.EscapeDataString(s.Name),
				Rank = i + 1, Score = s.Points, KillNum = s.Kill, DieNum = s.Del, MultiKillMax = s.BestStreak,
			});
			GiveSweets(r, s, u);
		}
		if (r.Log == null) return;
		r.Log.Time = now;
		r.Log.TimeLen = (int)(now - r.Started).TotalSeconds;
		r.Log.Players = ranked.Select((s, i) => new RoomPlayer
		{
			Uid = s.Uid, Nickname = Uri.EscapeDataString(s.Name), Rank = i + 1, Score = s.Points, RoundAddScoreSum = s.AllAnew, KillNum = s.Kill, DieNum = s.Del,
		}).ToList();
		r.Log.Add(server.State);
		r.Log = null;
	}

	/// <summary>
	/// The rule EndRankRoomListItem shows the player: unless marked hung up, the householder gets 2 (up to 6 a
	/// day), and the match by rounds × 5 minutes or × 10 gives 10→2, 15→4, 25→6, 30→8, 50→10 (up to 10 a day).
	/// </summary>
	void GiveSweets(Room r, Seat s, User u)
	{
		if (hangUps.Contains((s.Uid, r.Number))) return;
		var w = SweetsOf(s.Uid);
		int owner = s.Uid == r.Owner ? Math.Max(0, Math.Min(2, MaxOwnerSweet - w.Owner)) : 0;
		int byRounds = (r.Rounds * (r.TimeId == 2 ? 10 : 5)) switch { 10 => 2, 15 => 4, 25 => 6, 30 => 8, 50 => 10, _ => 0 };
		int time = Math.Max(0, Math.Min(byRounds, MaxTimeSweet - w.Time));
		w.Owner += owner;
		w.Time += time;
		w.Sum += owner + time;
		u.Sweet += owner + time;
	}

	Sweets SweetsOf(long uid)
	{
		if (!sweets.TryGetValue(uid, out var w)) sweets[uid] = w = new Sweets();
		if (w.Day != DateTime.Today)
		{
			w.Day = DateTime.Today;
			w.Time = w.Owner = 0;
		}
		return w;
	}

	/// <summary>Ends rounds on time, starts the next round after the break, drops waiting or finished rooms left empty.</summary>
	void Tick()
	{
		var now = DateTime.UtcNow;
		foreach (var r in rooms.Values.ToList())
		{
			try
			{
				r.Game?.Tick();
				if (r.Phase == PR.PlayRoomPhase.GAME_CLEARING_PHASE && now >= r.BreakEnd) StartRound(r);
			}
			catch (Exception e)
			{
				server.Trace("playroom " + r.Number + " tick failed: " + e);
			}
			if (r.Seats.Any(s => s.Conn != null)) r.LastSeen = now;
			else if (r.Waiting && now - r.LastSeen > TimeSpan.FromSeconds(Settings.EmptySeconds)) rooms.Remove(r.Number);
		}
	}

	Seat NewSeat(long uid)
	{
		var u = server.State.Get(uid);
		return new Seat
		{
			Uid = uid, Name = u == null ? uid.ToString() : u.Nickname.Length > 0 ? u.Nickname : u.Username,
			Role = server.InUse(u, 1), BombSkin = server.InUse(u, 2), Effect = server.InUse(u, 3), BombEffect = server.InUse(u, 4),
		};
	}

	GameMap MapOf(int id)
	{
		if (!maps.TryGetValue(id, out var map))
			maps[id] = map = GameMap.Load(server.ResourcesDir, id);
		return map;
	}

	// ---- HTTP

	/// <summary>
	/// The householder opens the room log entry of the room it just created (its latest unfinished one without an
	/// entry: the request may come after the match began); the rounds and the points a round brings in must be the room's.
	/// </summary>
	JsonObject OpenLog(ApiRequest req)
	{
		var u = req.User;
		if (u == null)
			return ApiRequest.Error(Result.BadSession);
		var r = rooms.Values.Where(x => x.Owner == u.Uid && x.Phase != PR.PlayRoomPhase.END_PHASE && x.Log == null).OrderByDescending(x => x.Created).FirstOrDefault();
		if (r == null || !req.TryInt("round_sum", out int rounds) || rounds != r.Rounds || !req.TryInt("round_add_score", out int add) || add != r.Enter)
			return ApiRequest.Error(Result.BadRequest);
		r.Log = new RoomGame { GameKey = r.Number + "-" + ApiRequest.Now, SceneId = r.MapId, RoundSum = r.Rounds };
		return ApiRequest.Ok();
	}

	JsonObject GetHangUp(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("room_id", out int room))
			return ApiRequest.Error(Result.BadRequest);
		return ApiRequest.Ok(new JsonObject { ["status"] = hangUps.Contains((req.User.Uid, room)) ? 1 : 0 });
	}

	JsonObject SetHangUp(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("room_id", out int room) || !req.TryInt("status", out int status) || status is not (0 or 1))
			return ApiRequest.Error(Result.BadRequest);
		if (status == 1) hangUps.Add((req.User.Uid, room));
		else hangUps.Remove((req.User.Uid, room));
		return ApiRequest.Ok();
	}

	/// <summary>Today's room sweets by rounds and as householder, all room sweets, and the room beans (no room rule gives beans).</summary>
	JsonObject Award(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		var w = SweetsOf(req.User.Uid);
		return ApiRequest.Ok(new JsonObject { ["time_sweet_num"] = w.Time, ["homeowner_sweet_num"] = w.Owner, ["sweet_sum"] = w.Sum, ["bean"] = 0 });
	}
}

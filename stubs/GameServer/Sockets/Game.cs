// Stand-in for the game server's battle: one match on one map, shared by the three battle sockets
// (quick match `room`, custom room `playroom`, team `grouproom`). It keeps the plain rules the client
// expects from a server: boxes and hidden items from the map file,
// bomb placement, the burst along the grid (walls stop it, a box is broken and stops it, bombs in reach
// chain, items on the floor are destroyed, players in reach are trapped), pick-ups from the moves,
// death, drops, kills and streaks, needle, shield, violent, revive, scores and the clock. Every client
// reports the same burst and death: the first report acts, the rest find nothing left to do.
// The socket areas turn their messages into calls here; the replies are built through a ProtoSet, so
// one simulation speaks the three protocol namespaces.
using System.Collections;
using System.Xml;
using GridGood = room.GridGood;

namespace GameServer.Sockets;

/// <summary>
/// Builds the protocol objects of one namespace by class and property name. The three battle
/// namespaces are parallel copies, so a property the namespace's class does not have is skipped
/// (playroom's PlaceInfo has no Score, room's UpdatePlayerRemainderBombNumRes no PlayerId), an enum
/// value is matched by its name, and a list property is filled from any sequence.
/// </summary>
public sealed class ProtoSet
{
	public readonly string Namespace;

	public ProtoSet(string ns)
	{
		Namespace = ns;
	}

	public object New(string type, params (string Name, object Value)[] fields)
	{
		var t = typeof(ProtoSet).Assembly.GetType(Namespace + "." + type)
			?? throw new InvalidOperationException(Namespace + "." + type + " is not compiled in");
		object o = Activator.CreateInstance(t);
		foreach (var (name, value) in fields)
		{
			var p = t.GetProperty(name);
			if (p == null || value == null) continue;
			if (value is IEnumerable items && value is not string)
			{
				var list = (IList)p.GetValue(o);
				var itemType = p.PropertyType.GetGenericArguments()[0];
				foreach (var item in items) list.Add(Convert(item, itemType));
			}
			else
			{
				p.SetValue(o, Convert(value, p.PropertyType));
			}
		}
		return o;
	}

	static object Convert(object v, Type to)
	{
		if (to.IsInstanceOfType(v)) return v;
		if (to.IsEnum) return v is Enum ? Enum.Parse(to, v.ToString()) : Enum.ToObject(to, v);
		return System.Convert.ChangeType(v, to);
	}
}

/// <summary>Battle settings of the stand-in server itself (data.json "online_battle").</summary>
public sealed class BattleSettings
{
	/// <summary>A bomb's fuse in ms (PlaceInfo.Timer; every client counts it down and reports the burst).</summary>
	public int BombFuseMs { get; set; } = 3000;
	/// <summary>Needles a player starts with.</summary>
	public int StartNeedle { get; set; } = 1;
	/// <summary>A bomb or a dying player that no client reports this long after its time is settled by the server.</summary>
	public int GraceMs { get; set; } = 1500;
}

/// <summary>
/// The rule numbers the client shares with the server, read from the game's own tables in
/// src/Resources/config: GameConfig (scores, dying and revive times, caps, drops), online_config/
/// GameClientConfig (shoe cap), RoleConfig, BoxItemConfig, BuffConfig, online_config/OnlineKillTipsConfig
/// and online_config/OnlineMapConfig. A missing table or key keeps the value written here.
/// </summary>
public sealed class GameRules
{
	public int DyingMs = 5000, RelifeMs = 3000;
	public int BoxPointMin = 1, BoxPointMax = 5, PropPointMin = 1, PropPointMax = 5;
	public int KillPoint = 10, FirstBloodPoint = 20, ShutDownPoint = 20;
	public int DropPercent = 60, DeadDropRange = 2, KillDropRange = 2;
	public int TopBombs = 8, TopPower = 8, TopShoes = 6;
	public float TopSpeed = 6, ShoeSpeed = 0.5f;
	public int[] Roles = { 101 };
	public readonly Dictionary<int, RoleRule> RoleById = new Dictionary<int, RoleRule>();
	/// <summary>BoxItemConfig: what a broken box holds, by weight.</summary>
	public readonly List<(GridGood Good, int Rate)> BoxItems = new List<(GridGood, int)>();
	public readonly Dictionary<int, int> BuffMs = new Dictionary<int, int>();
	/// <summary>OnlineKillTipsConfig: streak length → extra points.</summary>
	public readonly SortedDictionary<int, int> StreakPoints = new SortedDictionary<int, int>();
	/// <summary>online_config/OnlineMapConfig: the quick-match maps.</summary>
	public readonly List<int> OnlineMaps = new List<int>();

	public sealed record RoleRule(int MaxBombs, int MaxPower, int Bombs, int Power, float Speed);

	/// <summary>PropConfig id → the cell good that shows it (SceneMgrOL.OnBombBursPlaceInfo, read backwards).</summary>
	static readonly Dictionary<int, GridGood> PropGood = new Dictionary<int, GridGood>
	{
		[101] = GridGood.GRID_PROP_BOMB_NUM, [102] = GridGood.GRID_PROP_BOMB_RANGE, [111] = GridGood.GRID_PROP_SHOES,
		[107] = GridGood.GRID_PROP_BLUE_DIAMOND, [108] = GridGood.GRID_PROP_RED_DIAMOND, [109] = GridGood.GRID_PROP_PURPLE_DIAMOND,
		[103] = GridGood.GRID_PROP_SHIELD, [1001] = GridGood.GRID_PROP_SECCOTINE, [105] = GridGood.GRID_PROP_VIOLENT,
		[1002] = GridGood.GRID_PROP_REVERSE, [110] = GridGood.GRID_PROP_QUESTION, [112] = GridGood.GRID_PROP_NEEDLE,
		[106] = GridGood.GRID_PROP_REVERSE_M, [104] = GridGood.GRID_PROP_SECCOTINE_M,
	};

	public RoleRule Role(int id) => RoleById.GetValueOrDefault(id) ?? new RoleRule(TopBombs, TopPower, 1, 1, 3);

	public static GameRules Load(string resourcesDir)
	{
		var r = new GameRules();
		if (resourcesDir == null) return r;
		string config = Path.Combine(resourcesDir, "config");
		var g = Rows(Path.Combine(config, "GameConfig.xml")).ToDictionary(e => e.GetAttribute("Key"), e => e.GetAttribute("Value"));
		int I(string key, int v) => g.TryGetValue(key, out var s) && int.TryParse(s, out int n) ? n : v;
		float F(string key, float v) => g.TryGetValue(key, out var s) && float.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, out float n) ? n : v;
		r.DyingMs = I("DyingTime", r.DyingMs);
		r.RelifeMs = I("RelifeTime", r.RelifeMs);
		r.BoxPointMin = I("DestroyBoxPointMin", r.BoxPointMin);
		r.BoxPointMax = I("DestroyBoxPointMax", r.BoxPointMax);
		r.PropPointMin = I("GetPropPointMin", r.PropPointMin);
		r.PropPointMax = I("GetPropPointMax", r.PropPointMax);
		r.KillPoint = I("KillPlayerMinPoint", r.KillPoint);
		r.FirstBloodPoint = I("FirstBloodPoint", r.FirstBloodPoint);
		r.ShutDownPoint = I("StopContinusKillPoint", r.ShutDownPoint);
		r.DropPercent = I("DropProbability", r.DropPercent);
		r.DeadDropRange = I("DeadDropPropRange", r.DeadDropRange);
		r.KillDropRange = I("KillDropPropRange", r.KillDropRange);
		r.TopBombs = I("PlayerTopBallNum", r.TopBombs);
		r.TopPower = I("PlayerTopBallPower", r.TopPower);
		r.TopSpeed = F("PlayerTopSpeed", r.TopSpeed);
		r.ShoeSpeed = F("ShoeAddSpeed", r.ShoeSpeed);
		if (g.TryGetValue("roleIDs", out var roles))
			r.Roles = roles.Split(',').Select(s => int.TryParse(s, out int n) ? n : 0).Where(n => n > 0).DefaultIfEmpty(101).ToArray();
		foreach (var e in Rows(Path.Combine(config, "online_config", "GameClientConfig.xml")))
			if (e.GetAttribute("Key") == "PlayerTopShoes" && int.TryParse(e.GetAttribute("Value"), out int shoes))
				r.TopShoes = shoes;
		foreach (var e in Rows(Path.Combine(config, "RoleConfig.xml")))
			r.RoleById[int.Parse(e.GetAttribute("Id"))] = new RoleRule(int.Parse(e.GetAttribute("MaxBombNum")), int.Parse(e.GetAttribute("MaxBombRange")),
				int.Parse(e.GetAttribute("DefaultBombNum")), int.Parse(e.GetAttribute("DefaultBombRange")),
				float.Parse(e.GetAttribute("DefaultMoveSpeed"), System.Globalization.CultureInfo.InvariantCulture));
		foreach (var e in Rows(Path.Combine(config, "BoxItemConfig.xml")))
			if (PropGood.TryGetValue(int.Parse(e.GetAttribute("ID")), out var good))
				r.BoxItems.Add((good, int.Parse(e.GetAttribute("rate"))));
		foreach (var e in Rows(Path.Combine(config, "BuffConfig.xml")))
			r.BuffMs[int.Parse(e.GetAttribute("Id"))] = int.Parse(e.GetAttribute("BuffTime"));
		foreach (var e in Rows(Path.Combine(config, "online_config", "OnlineKillTipsConfig.xml")))
			r.StreakPoints[int.Parse(e.GetAttribute("StartCount"))] = int.Parse(e.GetAttribute("Point"));
		foreach (var e in Rows(Path.Combine(config, "online_config", "OnlineMapConfig.xml")))
			r.OnlineMaps.Add(int.Parse(e.GetAttribute("mapid")));
		return r;
	}

	/// <summary>The element rows under the root of a table (comments skipped); none if the file is missing.</summary>
	static IEnumerable<XmlElement> Rows(string file)
	{
		if (!File.Exists(file)) return Array.Empty<XmlElement>();
		var doc = new XmlDocument();
		doc.Load(file);
		return doc.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
	}

	/// <summary>Points of a streak as KillTipsConfigOL.Get finds its row: the exact length, or the top row above it.</summary>
	public int StreakPoint(int streak)
	{
		if (StreakPoints.TryGetValue(streak, out int p)) return p;
		return StreakPoints.Count > 0 && streak > StreakPoints.Keys.Max() ? StreakPoints[StreakPoints.Keys.Max()] : 0;
	}
}

/// <summary>
/// A battle map as the client reads it (MapGridData: config/map/&lt;id&gt;.xml, &lt;terrain cols rows&gt;
/// with &lt;c x z celltype born/&gt;; an unlisted cell is empty). Cell types: 0 none, 1 box, 2 wall,
/// 3 grass, 4 building, 5 water. Grid ids are (x &lt;&lt; 16) + z as GridPosVo.MergeGridId.
/// </summary>
public sealed class GameMap
{
	public readonly int Id, Cols, Rows;
	readonly Dictionary<int, int> type = new Dictionary<int, int>();
	/// <summary>Spawn cells (born="1") and box cells (celltype 1), in file order.</summary>
	public readonly List<int> Born = new List<int>(), Boxes = new List<int>();

	GameMap(int id, int cols, int rows)
	{
		Id = id;
		Cols = cols;
		Rows = rows;
	}

	/// <summary>null if the map file is missing.</summary>
	public static GameMap Load(string resourcesDir, int id)
	{
		string file = resourcesDir == null ? "" : Path.Combine(resourcesDir, "config", "map", id + ".xml");
		if (!File.Exists(file)) return null;
		var doc = new XmlDocument();
		doc.Load(file);
		var root = doc.DocumentElement;
		var map = new GameMap(id, int.Parse(root.GetAttribute("cols")), int.Parse(root.GetAttribute("rows")));
		foreach (var c in root.ChildNodes.OfType<XmlElement>())
		{
			int grid = Grid(int.Parse(c.GetAttribute("x")), int.Parse(c.GetAttribute("z")));
			int t = int.Parse(c.GetAttribute("celltype"));
			map.type[grid] = t;
			if (c.GetAttribute("born") == "1") map.Born.Add(grid);
			if (t == 1) map.Boxes.Add(grid);
		}
		return map;
	}

	public static int Grid(int x, int z) => (x << 16) + (z & 0xffff);
	public static int X(int grid) => grid >> 16;
	public static int Z(int grid) => grid & 0xffff;

	public bool Inside(int x, int z) => x >= 0 && z >= 0 && x < Cols && z < Rows;
	public bool Inside(int grid) => Inside(X(grid), Z(grid));

	/// <summary>A wall or building: the blast stops before it (BombOL.CheckExplodeRange); water and grass let it through.</summary>
	public bool StopsBlast(int grid) => type.GetValueOrDefault(grid) is 2 or 4;

	/// <summary>Ground a player can stand on and an item can lie on (boxes aside, which the game tracks).</summary>
	public bool Floor(int grid) => Inside(grid) && type.GetValueOrDefault(grid) is 0 or 1 or 3;
}

public enum Life { Alive, Dying, Dead }

/// <summary>One player of a battle.</summary>
public sealed class GamePlayer
{
	public readonly long Id;
	public readonly string Name;
	/// <summary>The look the player has in use: RoleConfig id (PlayerInfo.Image; 0 = one of GameConfig roleIDs by seat), BombConfig id, RoleFxConfig id, BombFxConfig id (0 = default).</summary>
	public int Role, BombSkin, Effect, BombEffect;
	/// <summary>What the player's battle-socket login must bring (given by the Game).</summary>
	public string Token;
	/// <summary>The battle-socket connection, null while away.</summary>
	public Connection Conn;
	/// <summary>The cell the client last reported (PlayerMoveReqs.GridId) or the spawn cell.</summary>
	public int Cell;
	public Life Life;
	public DateTime DyingAt;
	public long KillerId;
	public int Bombs, Power, Shoes, Needle, Shield, Violent;
	/// <summary>Bombs of this player still on the map.</summary>
	public int Out;
	/// <summary>Blasts do not trap the player before this (shield 2004, revive 2013); violent (2006) lasts until ViolentUntil.</summary>
	public DateTime SafeUntil, ViolentUntil;
	public bool ViolentOn;
	public int Score, Kill, Del, Streak, BestStreak;
	/// <summary>Team battles: the player's team (PlayerInfo/AccountsInfo.GroupId; -1 none), boxes broken, items picked up, teammates freed.</summary>
	public int Group = -1;
	public int Boxes, Props, Rescues;

	public GamePlayer(long id, string name)
	{
		Id = id;
		Name = name;
	}
}

/// <summary>
/// One battle. Not thread-safe: every call runs under Server.Gate. Until Start the clock does not run;
/// after the end every request is ignored.
/// </summary>
public sealed class Game
{
	/// <summary>What a question-mark item turns into (SceneMgrOL.OnUpdateUnknown shows these).</summary>
	static readonly GridGood[] QuestionOutcomes =
	{
		GridGood.GRID_PROP_BOMB_NUM, GridGood.GRID_PROP_BOMB_RANGE, GridGood.GRID_PROP_SHOES, GridGood.GRID_PROP_NEEDLE,
		GridGood.GRID_PROP_SHIELD_BUFF, GridGood.GRID_PROP_VIOLENT_BUFF, GridGood.GRID_PROP_REVERSE, GridGood.GRID_PROP_SECCOTINE,
	};
	static readonly (int X, int Z)[] Arms = { (-1, 0), (1, 0), (0, 1), (0, -1) };
	const int ShieldBuff = 2004, SlowBuff = 2005, ViolentBuff = 2006, ReverseBuff = 2011, ReviveBuff = 2013;

	public readonly ProtoSet P;
	public readonly GameRules Rules;
	public readonly BattleSettings Settings;
	public readonly GameMap Map;
	public readonly int RoomId;
	public readonly int Seconds;
	public readonly DateTime Created = DateTime.UtcNow;
	readonly Action<Game> ended;
	readonly Random rng = new Random();
	readonly List<GamePlayer> players = new List<GamePlayer>();
	/// <summary>Boxes and items on the map, by cell; what each box holds; each item's points.</summary>
	readonly Dictionary<int, GridGood> goods = new Dictionary<int, GridGood>();
	readonly Dictionary<int, GridGood> hidden = new Dictionary<int, GridGood>();
	readonly Dictionary<int, int> itemPoints = new Dictionary<int, int>();
	readonly Dictionary<int, Bomb> bombs = new Dictionary<int, Bomb>();
	DateTime endAt;
	bool firstBlood;
	/// <summary>A socket area's own fields for each player's PlayerInfo and PlayerScoreInfo (the custom room's points); null = none.</summary>
	public Func<GamePlayer, (string Name, object Value)[]> ExtraFields;
	/// <summary>Points a player loses when it dies, which go to its killer (the custom room's stakes); null = none.</summary>
	public Func<GamePlayer, int> DeathCost;
	/// <summary>Called with the victim and its killer on every kill by another player (the rivals list); null = none.</summary>
	public Action<GamePlayer, GamePlayer> Killed;

	sealed class Bomb
	{
		public int Grid, Power;
		public GamePlayer Owner;
		public DateTime BurstAt;
	}

	/// <param name="players">In seat order, with their looks; each gets a token, its role's numbers and a spawn cell.</param>
	/// <param name="ended">Called once when the clock runs out; the socket area sends its end message.</param>
	public Game(ProtoSet p, GameRules rules, BattleSettings settings, GameMap map, int roomId, IEnumerable<GamePlayer> players, int seconds, Action<Game> ended)
	{
		P = p;
		Rules = rules;
		Settings = settings;
		Map = map;
		RoomId = roomId;
		Seconds = seconds;
		this.ended = ended;
		foreach (int box in map.Boxes)
		{
			goods[box] = GridGood.GRID_GOOD_BOX;
			if (rules.BoxItems.Count > 0 && rng.Next(1, 101) <= rules.DropPercent)
				hidden[box] = BoxItem();
		}
		var born = map.Born.OrderBy(_ => rng.Next()).ToList();
		foreach (var gp in players)
		{
			if (gp.Role == 0) gp.Role = rules.Roles[this.players.Count % rules.Roles.Length];
			gp.Token = Guid.NewGuid().ToString("N");
			ResetStats(gp);
			gp.Needle = settings.StartNeedle;
			gp.Life = Life.Alive;
			gp.Cell = born.Count > 0 ? born[this.players.Count % born.Count] : GameMap.Grid(1, 1);
			this.players.Add(gp);
		}
	}

	public IReadOnlyList<GamePlayer> Players => players;
	public GamePlayer Player(long id) => players.FirstOrDefault(q => q.Id == id);
	public bool Started => endAt != default;
	public bool Over { get; private set; }
	bool Running => Started && !Over;

	/// <summary>
	/// q's game kept as its user's record (the profile's records and the rank boards), with the stars and beans the
	/// mode's rule gives, which go to the user.
	/// </summary>
	public void Record(User user, GamePlayer q, int type, int rank, Action<GameRecord> starRule)
	{
		var record = new GameRecord
		{
			Type = type,
			Time = DateTime.Now,
			StartTime = GameServer.Http.ApiRequest.Now - Seconds,
			Nickname = Uri.EscapeDataString(q.Name),
			Rank = rank,
			Score = q.Score,
			BoxNum = q.Boxes,
			PropNum = q.Props,
			KillNum = q.Kill,
			MultiKillMax = q.BestStreak,
			DieNum = q.Del,
			HelpNum = q.Rescues,
			OldStar = user.Star,
		};
		starRule(record);
		user.Games.Add(record);
		user.Star = record.NewStar;
		user.Bean += record.Bean;
	}

	/// <summary>Seconds left on the clock (the whole length before Start).</summary>
	public int SecondsLeft => !Started ? Seconds : Math.Max(0, (int)Math.Ceiling((endAt - DateTime.UtcNow).TotalSeconds));

	/// <summary>Takes a player out of the battle (a team battle's robot nobody drives); its bombs still burst.</summary>
	public void Remove(GamePlayer p) => players.Remove(p);

	/// <summary>Starts the clock (the first player in the battle does); later calls do nothing.</summary>
	public void Start()
	{
		if (!Started) endAt = DateTime.UtcNow.AddSeconds(Seconds);
	}

	// ---- what a joining client is sent (the socket area wraps these in its own message names)

	/// <summary>Every box, item and live bomb (with its fuse left) for the map-info message.</summary>
	public List<object> MapPlaces()
	{
		var list = new List<object>();
		foreach (var kv in goods)
			list.Add(Place(kv.Key, kv.Value, 0, itemPoints.GetValueOrDefault(kv.Key)));
		var now = DateTime.UtcNow;
		foreach (var b in bombs.Values)
			list.Add(Place(b.Grid, GridGood.GRID_GOOD_BOMB, b.Owner.Id, 0, Math.Max(1, (int)(b.BurstAt - now).TotalMilliseconds), b.Power));
		return list;
	}

	/// <summary>Every player for the player-info message.</summary>
	public List<object> PlayerInfos() => players.Select(PlayerInfo).ToList();

	/// <summary>
	/// A living player's DelTimer is -1 (0 would kill it on arrival, PlayerOL.SetDelTime); a trapped one
	/// gets the ms it has left; a dead one stands off the map (X = -1), which makes its own client ask
	/// for a revive. SkillProp is always present (LocalMsg.PropInfo.Change dereferences it).
	/// </summary>
	public object PlayerInfo(GamePlayer q)
	{
		int delTimer = q.Life == Life.Dying ? Math.Max(1, Rules.DyingMs - (int)(DateTime.UtcNow - q.DyingAt).TotalMilliseconds) : -1;
		return P.New("PlayerInfo", With(q, ("PlayerId", q.Id), ("PlayerName", q.Name), ("Image", q.Role),
			("GridId", q.Life == Life.Dead ? GameMap.Grid(-1, 0) : q.Cell),
			("BombNum", q.Bombs), ("Power", q.Power), ("Shoes", q.Shoes), ("Speed", Speed(q)),
			("BombSkin", q.BombSkin), ("PlayerEffect", q.Effect), ("BombEffect", q.BombEffect),
			("Needle", q.Needle), ("Violent", q.Violent), ("Shield", q.Shield),
			("SkillProp", P.New("PropInfo", ("PropId", 0), ("PropNum", 0))), ("DelTimer", delTimer), ("GroupId", q.Group)));
	}

	(string, object)[] With(GamePlayer q, params (string, object)[] fields) => ExtraFields == null ? fields : fields.Concat(ExtraFields(q)).ToArray();

	public object Scores() => P.New("UpdatePlayerScoreRes",
		("PlayerScore", players.Select(q => P.New("PlayerScoreInfo", With(q, ("PlayerId", q.Id), ("Score", q.Score))))));

	/// <summary>End-of-match lines: ContinuousKill is the player's longest streak; the client ranks by Score.</summary>
	public List<object> Accounts() => players.Select(q => P.New("AccountsInfo", ("PlayerId", q.Id), ("Score", q.Score),
		("Kill", q.Kill), ("ContinuousKill", q.BestStreak), ("Del", q.Del), ("Stars", 0),
		("GroupId", q.Group), ("BoxNum", q.Boxes), ("PropNum", q.Props), ("Rescue", q.Rescues))).ToList();

	public void SendBombsLeft(GamePlayer q)
	{
		q.Conn?.Send(P.New("UpdatePlayerRemainderBombNumRes", ("PlayerId", q.Id), ("BombNum", Math.Max(0, BombCap(q) - q.Out))));
	}

	/// <summary>To every open connection of the battle, once (a team battle's robot has its driving client's connection).</summary>
	public void All(object message)
	{
		foreach (var c in players.Select(q => q.Conn).Distinct())
			if (c != null && c.IsOpen) c.Send(message);
	}

	/// <summary>Players of one team (Group 0 or more) are allies: they free each other instead of popping.</summary>
	public static bool Allies(GamePlayer a, GamePlayer b) => a.Group >= 0 && a.Group == b.Group;

	/// <summary>A wall, water, building or standing box: a robot's move there is refused.</summary>
	public bool Blocked(int grid) => !Map.Floor(grid) || goods.GetValueOrDefault(grid) == GridGood.GRID_GOOD_BOX;

	// ---- requests

	/// <summary>
	/// A move report: relayed as it came to the other connections (with echo, to the mover's own too: a team
	/// robot's driving client moves it when its move comes back); a living player then picks up what lies on the
	/// cell, pops trapped enemies there and frees trapped allies.
	/// </summary>
	public void Move(GamePlayer p, object move, int grid, bool echo = false)
	{
		if (!Running) return;
		foreach (var c in players.Select(q => q.Conn).Distinct())
			if (c != null && c.IsOpen && (echo || c != p.Conn)) c.Send(move);
		if (p.Life != Life.Alive || !Map.Inside(grid)) return;
		p.Cell = grid;
		PickUp(p, grid);
		foreach (var q in players.Where(q => q != p && q.Life == Life.Dying && q.Cell == grid).ToList())
		{
			if (Allies(p, q))
			{
				q.Life = Life.Alive;
				p.Rescues++;
				All(P.New("RemovePlayerHelpRes", ("PlayerId", q.Id)));
			}
			else
			{
				Die(q, p);
			}
		}
	}

	/// <summary>A bomb on the player's cell if it is alive, the cell is free and it has a bomb left (its count, or the cap while violent).</summary>
	public void PlaceBomb(GamePlayer p)
	{
		if (!Running) return;
		int cell = p.Cell;
		if (p.Life != Life.Alive || !Map.Inside(cell) || bombs.ContainsKey(cell) || goods.GetValueOrDefault(cell) == GridGood.GRID_GOOD_BOX || p.Out >= BombCap(p))
		{
			p.Conn?.Send(P.New("GameErrorRes", ("Err", room.GameError.NO_ADD_BOMB)));
			SendBombsLeft(p);
			return;
		}
		var b = new Bomb { Grid = cell, Owner = p, Power = PowerCap(p), BurstAt = DateTime.UtcNow.AddMilliseconds(Settings.BombFuseMs) };
		bombs[cell] = b;
		p.Out++;
		All(P.New("UpDatePlaceInfoRes", ("PlayerId", p.Id), ("Score", 0),
			("Place", new[] { Place(cell, GridGood.GRID_GOOD_BOMB, p.Id, 0, Settings.BombFuseMs, b.Power) })));
		SendBombsLeft(p);
	}

	/// <summary>A burst report (every client sends one per bomb, plus its own chain reports): only cells that still hold a bomb act.</summary>
	public void Burst(IEnumerable<int> grids)
	{
		if (!Running) return;
		Resolve(grids.Where(bombs.ContainsKey).Distinct().ToList());
	}

	/// <summary>A death report (every client sends one when its dying countdown for that player ends): only a player still trapped dies, and not before its dying time has nearly run.</summary>
	public void Del(long playerId)
	{
		if (!Running) return;
		var q = Player(playerId);
		if (q == null || q.Life != Life.Dying || (DateTime.UtcNow - q.DyingAt).TotalMilliseconds < Rules.DyingMs - Settings.GraceMs) return;
		Die(q, Player(q.KillerId) ?? q);
	}

	/// <summary>A dead player comes back on a free spawn cell with its base numbers, safe for a moment (buff 2013).</summary>
	public void Revive(GamePlayer p)
	{
		if (!Running || p.Life != Life.Dead) return;
		p.Cell = SpawnCell();
		p.Life = Life.Alive;
		p.SafeUntil = DateTime.UtcNow.AddMilliseconds(Rules.BuffMs.GetValueOrDefault(ReviveBuff));
		All(P.New("AddGamePlayerInfoRes", ("Player", PlayerInfo(p))));
		All(P.New("PlayerAddBuffRes", ("PlayerId", p.Id), ("BuffId", ReviveBuff)));
		SendBombsLeft(p);
	}

	/// <summary>A trapped player with a needle frees itself.</summary>
	public void UseNeedle(GamePlayer p)
	{
		if (!Running || p.Life != Life.Dying || p.Needle <= 0) return;
		p.Needle--;
		p.Life = Life.Alive;
		All(P.New("RemovePlayerHelpRes", ("PlayerId", p.Id)));
		All(BaseInfo(p));
	}

	/// <summary>Shield: blasts do not trap the player for the buff's time.</summary>
	public void UseShield(GamePlayer p)
	{
		if (!Running || p.Life != Life.Alive || p.Shield <= 0) return;
		p.Shield--;
		var until = DateTime.UtcNow.AddMilliseconds(Rules.BuffMs.GetValueOrDefault(ShieldBuff));
		if (until > p.SafeUntil) p.SafeUntil = until;
		All(P.New("PlayerAddBuffRes", ("PlayerId", p.Id), ("BuffId", ShieldBuff)));
		All(BaseInfo(p));
	}

	/// <summary>Violent: bombs and power at the caps for the buff's time.</summary>
	public void UseViolent(GamePlayer p)
	{
		if (!Running || p.Life != Life.Alive || p.Violent <= 0) return;
		p.Violent--;
		p.ViolentUntil = DateTime.UtcNow.AddMilliseconds(Rules.BuffMs.GetValueOrDefault(ViolentBuff));
		p.ViolentOn = true;
		All(P.New("PlayerAddBuffRes", ("PlayerId", p.Id), ("BuffId", ViolentBuff)));
		All(BaseInfo(p));
		SendBombsLeft(p);
	}

	/// <summary>
	/// Runs about ten times a second: the end on time, then what no client reported in time (a bomb past
	/// its fuse, a trapped player past its dying time), then the end of violent.
	/// </summary>
	public void Tick()
	{
		if (!Running) return;
		var now = DateTime.UtcNow;
		if (now >= endAt)
		{
			Over = true;
			ended(this);
			return;
		}
		var late = bombs.Values.Where(b => (now - b.BurstAt).TotalMilliseconds > Settings.GraceMs).Select(b => b.Grid).ToList();
		if (late.Count > 0) Resolve(late);
		foreach (var q in players.Where(q => q.Life == Life.Dying && (now - q.DyingAt).TotalMilliseconds > Rules.DyingMs + Settings.GraceMs).ToList())
			Die(q, Player(q.KillerId) ?? q);
		foreach (var q in players.Where(q => q.ViolentOn && now >= q.ViolentUntil))
		{
			q.ViolentOn = false;
			SendBombsLeft(q);
		}
	}

	// ---- rules

	GridGood BoxItem()
	{
		int roll = rng.Next(Rules.BoxItems.Sum(i => i.Rate));
		foreach (var (good, rate) in Rules.BoxItems)
		{
			if (roll < rate) return good;
			roll -= rate;
		}
		return Rules.BoxItems[0].Good;
	}

	int MaxBombs(GamePlayer q) => Math.Min(Rules.Role(q.Role).MaxBombs, Rules.TopBombs);
	int MaxPower(GamePlayer q) => Math.Min(Rules.Role(q.Role).MaxPower, Rules.TopPower);
	int BombCap(GamePlayer q) => q.ViolentOn ? MaxBombs(q) : q.Bombs;
	int PowerCap(GamePlayer q) => q.ViolentOn ? MaxPower(q) : q.Power;

	/// <summary>Speed × 100: the role's speed plus each shoe's step, capped.</summary>
	int Speed(GamePlayer q) => (int)Math.Round(Math.Min(Rules.TopSpeed, Rules.Role(q.Role).Speed + q.Shoes * Rules.ShoeSpeed) * 100);

	void ResetStats(GamePlayer q)
	{
		var role = Rules.Role(q.Role);
		q.Bombs = role.Bombs;
		q.Power = role.Power;
		q.Shoes = 0;
	}

	object Place(int grid, GridGood good, long playerId = 0, int score = 0, int timer = 0, int power = 0) =>
		P.New("PlaceInfo", ("GridId", grid), ("Good", good), ("Score", score), ("PlayerId", playerId), ("Timer", timer), ("Power", power));

	object BaseInfo(GamePlayer q) => P.New("UpDatePlayerBaseInfoRes", ("Player", PlayerBase(q)));

	/// <summary>The player's numbers (PlayerBaseInfo, Speed × 100).</summary>
	public object PlayerBase(GamePlayer q) => P.New("PlayerBaseInfo", ("PlayerId", q.Id),
		("BombNum", q.Bombs), ("Power", q.Power), ("Shoes", q.Shoes), ("Speed", Speed(q)), ("Needle", q.Needle), ("Violent", q.Violent), ("Shield", q.Shield));

	int ItemPoints() => rng.Next(Rules.PropPointMin, Rules.PropPointMax + 1);

	bool IsItem(int grid) => goods.TryGetValue(grid, out var g) && g != GridGood.GRID_GOOD_BOX;

	/// <summary>The item on the cell goes to the player: the cell empties for all, the player's numbers change for all.</summary>
	void PickUp(GamePlayer p, int grid)
	{
		if (!IsItem(grid)) return;
		var good = goods[grid];
		goods.Remove(grid);
		itemPoints.Remove(grid, out int points);
		p.Score += points;
		p.Props++;
		var outcome = good == GridGood.GRID_PROP_QUESTION ? QuestionOutcomes[rng.Next(QuestionOutcomes.Length)] : good;
		Apply(p, outcome);
		// The client's pickup tip shows the hero's numbers when the cell empties or the question mark opens: they come first.
		All(BaseInfo(p));
		if (outcome != good) p.Conn?.Send(P.New("UpdateUnknownRes", ("PlayerId", p.Id), ("Good", outcome)));
		All(P.New("UpDatePlaceInfoRes", ("PlayerId", p.Id), ("Score", points), ("Place", new[] { Place(grid, GridGood.GRID_NONE, p.Id) })));
		SendBombsLeft(p);
	}

	void Apply(GamePlayer p, GridGood good)
	{
		switch (good)
		{
			case GridGood.GRID_PROP_BOMB_NUM: p.Bombs = Math.Min(p.Bombs + 1, MaxBombs(p)); break;
			case GridGood.GRID_PROP_BOMB_RANGE: p.Power = Math.Min(p.Power + 1, MaxPower(p)); break;
			case GridGood.GRID_PROP_SHOES: p.Shoes = Math.Min(p.Shoes + 1, Rules.TopShoes); break;
			case GridGood.GRID_PROP_NEEDLE: p.Needle++; break;
			case GridGood.GRID_PROP_SHIELD:
			case GridGood.GRID_PROP_SHIELD_BUFF: p.Shield++; break;
			case GridGood.GRID_PROP_VIOLENT:
			case GridGood.GRID_PROP_VIOLENT_BUFF: p.Violent++; break;
			case GridGood.GRID_PROP_SECCOTINE: All(P.New("PlayerAddBuffRes", ("PlayerId", p.Id), ("BuffId", SlowBuff))); break;
			case GridGood.GRID_PROP_REVERSE: All(P.New("PlayerAddBuffRes", ("PlayerId", p.Id), ("BuffId", ReverseBuff))); break;
		}
	}

	/// <summary>
	/// The cells a bomb reaches (BombOL.GetExplodeRange): its own, then each arm cell by cell up to its
	/// power; an arm ends before the map edge, a wall or a building, and ends on a box (one that still
	/// stands or one broken earlier in this burst).
	/// </summary>
	List<int> Reach(Bomb b, HashSet<int> broken)
	{
		var cells = new List<int> { b.Grid };
		int x = GameMap.X(b.Grid), z = GameMap.Z(b.Grid);
		foreach (var (dx, dz) in Arms)
			for (int i = 1; i <= b.Power; i++)
			{
				int grid = GameMap.Grid(x + dx * i, z + dz * i);
				if (!Map.Inside(x + dx * i, z + dz * i) || Map.StopsBlast(grid)) break;
				cells.Add(grid);
				if (goods.GetValueOrDefault(grid) == GridGood.GRID_GOOD_BOX || broken.Contains(grid)) break;
			}
		return cells;
	}

	/// <summary>
	/// Bursts the bombs and every bomb their blasts reach, in one BombBursRes (one BombInfo per bomb, in
	/// burst order): boxes break (points to the bomb's owner, the hidden item shows), items on the floor
	/// are destroyed, living players in reach that are not safe are trapped (killer = the bomb's owner).
	/// </summary>
	void Resolve(List<int> start)
	{
		if (start.Count == 0) return;
		var now = DateTime.UtcNow;
		var queue = new List<int>(start);
		var broken = new HashSet<int>();
		var cleared = new HashSet<int>();
		var owners = new List<GamePlayer>();
		var infos = new List<object>();
		for (int i = 0; i < queue.Count; i++)
		{
			var b = bombs[queue[i]];
			bombs.Remove(b.Grid);
			b.Owner.Out--;
			if (!owners.Contains(b.Owner)) owners.Add(b.Owner);
			var places = new List<object>();
			var hits = new List<object>();
			int score = 0;
			foreach (int cell in Reach(b, broken))
			{
				if (bombs.ContainsKey(cell) && !queue.Contains(cell)) queue.Add(cell);
				if (cleared.Add(cell) && goods.TryGetValue(cell, out var good))
				{
					goods.Remove(cell);
					itemPoints.Remove(cell);
					if (good == GridGood.GRID_GOOD_BOX)
					{
						broken.Add(cell);
						b.Owner.Boxes++;
						score += rng.Next(Rules.BoxPointMin, Rules.BoxPointMax + 1);
						if (hidden.Remove(cell, out var item))
						{
							goods[cell] = item;
							itemPoints[cell] = ItemPoints();
							places.Add(Place(cell, item, b.Owner.Id, itemPoints[cell]));
							continue;
						}
					}
					places.Add(Place(cell, GridGood.GRID_NONE));
				}
				foreach (var q in players)
					if (q.Life == Life.Alive && q.Cell == cell && now >= q.SafeUntil)
					{
						q.Life = Life.Dying;
						q.DyingAt = now;
						q.KillerId = b.Owner.Id;
						hits.Add(P.New("PlayerItem", ("PlayerId", q.Id), ("GridId", cell)));
					}
			}
			b.Owner.Score += score;
			infos.Add(P.New("BombInfo", ("GridId", b.Grid), ("PlayerId", b.Owner.Id), ("Score", score), ("Place", places), ("Player", hits)));
		}
		All(P.New("BombBursRes", ("Bomb", infos)));
		foreach (var o in owners) SendBombsLeft(o);
	}

	/// <summary>
	/// A trapped player dies. The killer (not the player itself) scores the kill, first blood, its
	/// streak (OnlineKillTipsConfig) and ending the victim's streak of 3 or more; the victim's picked-up
	/// bombs, power and shoes fall onto free cells around it and its numbers go back to the role's.
	/// </summary>
	void Die(GamePlayer q, GamePlayer killer)
	{
		if (Allies(killer, q)) killer = q; // a teammate's bomb scores nothing
		q.Life = Life.Dead;
		q.Del++;
		int victimStreak = q.Streak;
		q.Streak = 0;
		var drops = Drops(q, killer == q ? Rules.DeadDropRange : Rules.KillDropRange);
		ResetStats(q);
		int lost = Math.Min(q.Score, DeathCost?.Invoke(q) ?? 0);
		q.Score -= lost;
		int points = 0;
		var notices = new List<object>();
		if (killer != q)
		{
			killer.Kill++;
			killer.Streak++;
			killer.BestStreak = Math.Max(killer.BestStreak, killer.Streak);
			points = Rules.KillPoint + lost;
			var kill = P.New("KillInfo", ("PlayerId", killer.Id), ("KillPlayerId", q.Id));
			if (!firstBlood)
			{
				firstBlood = true;
				points += Rules.FirstBloodPoint;
				notices.Add(P.New("FirstKillRes", ("Players", kill)));
			}
			if (killer.Streak >= 2)
			{
				points += Rules.StreakPoint(killer.Streak);
				notices.Add(P.New("ContinuousKillRes", ("Players", kill), ("Num", killer.Streak)));
			}
			if (victimStreak >= 3)
			{
				points += Rules.ShutDownPoint;
				notices.Add(P.New("FinalityRes", ("Players", kill), ("Num", victimStreak)));
			}
			killer.Score += points;
			Killed?.Invoke(q, killer);
		}
		All(P.New("PlayerDelRes", ("PlayerId", q.Id), ("Timer", Rules.RelifeMs), ("Place", drops), ("SPlayerId", killer.Id), ("Score", points)));
		foreach (var n in notices) All(n);
		All(Scores());
	}

	List<object> Drops(GamePlayer q, int range)
	{
		var role = Rules.Role(q.Role);
		var items = Enumerable.Repeat(GridGood.GRID_PROP_BOMB_NUM, Math.Max(0, q.Bombs - role.Bombs))
			.Concat(Enumerable.Repeat(GridGood.GRID_PROP_BOMB_RANGE, Math.Max(0, q.Power - role.Power)))
			.Concat(Enumerable.Repeat(GridGood.GRID_PROP_SHOES, q.Shoes));
		int x = GameMap.X(q.Cell), z = GameMap.Z(q.Cell);
		var free = new List<int>();
		for (int dx = -range; dx <= range; dx++)
			for (int dz = -range; dz <= range; dz++)
			{
				int grid = GameMap.Grid(x + dx, z + dz);
				if (Map.Inside(x + dx, z + dz) && Map.Floor(grid) && !goods.ContainsKey(grid) && !bombs.ContainsKey(grid)) free.Add(grid);
			}
		var list = new List<object>();
		foreach (var (item, cell) in items.Zip(free.OrderBy(_ => rng.Next())))
		{
			goods[cell] = item;
			itemPoints[cell] = ItemPoints();
			list.Add(Place(cell, item, 0, itemPoints[cell]));
		}
		return list;
	}

	/// <summary>A spawn cell with no box, bomb, blast reach or living player; failing that one out of reach; failing that any.</summary>
	int SpawnCell()
	{
		var danger = new HashSet<int>(bombs.Values.SelectMany(b => Reach(b, new HashSet<int>())));
		var born = Map.Born.OrderBy(_ => rng.Next()).ToList();
		return born.Where(c => !goods.ContainsKey(c) && !danger.Contains(c) && !players.Any(q => q.Life != Life.Dead && q.Cell == c))
			.Concat(born.Where(c => !danger.Contains(c))).Concat(born).DefaultIfEmpty(GameMap.Grid(1, 1)).First();
	}
}

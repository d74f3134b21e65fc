// Stand-in for the game's servers as one object: the HTTP API + CDN and the four TCP sockets on
// 127.0.0.1, sharing one in-memory state. The console program and the tests start it the same way:
//   var server = new Server(ServerOptions.FreePorts());   // or new ServerOptions { Http = 18080, ... }
//   server.Start(); ... server.Ports, server.UrlMap, server.Received ...; server.Stop();
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using GameServer.Http;
using GameServer.Sockets;

namespace GameServer;

public sealed class ServerOptions
{
	public int Http { get; set; } = 18080;
	public int Main { get; set; } = 18090;
	public int Room { get; set; } = 18091;
	public int PlayRoom { get; set; } = 18092;
	public int GroupRoom { get; set; } = 18093;
	/// <summary>The game's src/Resources (CDN files and id tables); null = found from the program's folder upwards.</summary>
	public string ResourcesDir { get; set; }
	/// <summary>The seed; null = data.json beside the program.</summary>
	public string DataFile { get; set; }
	/// <summary>Every port 0: each listener takes a free port (read them from Server.Ports after Start).</summary>
	public static ServerOptions FreePorts() => new ServerOptions { Http = 0, Main = 0, Room = 0, PlayRoom = 0, GroupRoom = 0 };

	/// <summary>Called with one line per request, message and event (the console prints them); null = silent.</summary>
	public Action<string> Trace { get; set; }
}

public sealed record ServerPorts(int Http, int Main, int Room, int PlayRoom, int GroupRoom);

public sealed class Server
{
	readonly ServerOptions options;
	readonly ReceivedLog log = new ReceivedLog();

	/// <summary>Every handler, socket close and timer runs under this lock, so state needs no other locking.</summary>
	public readonly object Gate = new object();
	public readonly State State;
	public readonly string ResourcesDir;
	public readonly HttpServer Http;
	public readonly Cdn Cdn;
	public readonly SocketServer Main, Room, PlayRoom, GroupRoom;
	readonly List<(TimeSpan, Action)> periodic = new List<(TimeSpan, Action)>();
	readonly List<IDisposable> timers = new List<IDisposable>();

	public Server(ServerOptions options = null)
	{
		this.options = options ??= new ServerOptions();
		State = new State(Data.Load(options.DataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
		ResourcesDir = options.ResourcesDir ?? FindResources();
		if (ResourcesDir == null) Trace("src/Resources not found: the CDN answers 404 and the sockets know no message");
		Http = new HttpServer(this);
		Cdn = new Cdn(ResourcesDir);
		Main = Socket("msg", 0);
		Room = Socket("room", 1);
		PlayRoom = Socket("playroom", 2);
		GroupRoom = Socket("grouproom", 3);

		// The areas: each registers its API paths / socket messages in its constructor.
		new LoginApi(this);
		new SingleApi(this);
		new SocialApi(this);
		new BattleApi(this);
		new RankApi(this);
		new MailApi(this);
		new AccountApi(this);
		new SignApi(this);
		new ShopApi(this);
		new ShareApi(this);
		new ProfileApi(this);
		new RelationApi(this);
		new BoardApi(this);
		new MainSocket(this);
		new QuickMatch(this);
		new PlayRooms(this);
		new TeamArea(this);
	}

	/// <summary>A player's successful login on the main socket (after its LoginRes): the modes offer a match to resume.</summary>
	public event Action<Sockets.Connection> MainLogin;

	internal void OnMainLogin(Sockets.Connection c) => MainLogin?.Invoke(c);

	/// <summary>Bomb-effect goods (GoodsConfig type 4) → the BombFxConfig id of its value; ShopApi fills it.</summary>
	internal readonly Dictionary<int, int> BombFxOfGoods = new Dictionary<int, int>();

	/// <summary>
	/// The look of a type (1 role, 2 bomb, 3 role effect, 4 bomb effect) a battle is given for a player: the goods he
	/// has in use and still owns (the seed's default for a type with none), a bomb effect as its BombFxConfig id.
	/// </summary>
	public int InUse(User u, int type)
	{
		var d = State.Data.CombatBase;
		int none = type == 1 ? d.UserSkin : type == 2 ? d.BombSkin : type == 3 ? d.UserEffect : d.BombEffect;
		int id = u != null && u.GoodsInUse.TryGetValue(type, out int goods) && u.Owns(goods, ApiRequest.Now) ? goods : none;
		return type == 4 ? BombFxOfGoods.GetValueOrDefault(id, id) : id;
	}

	public ServerPorts Ports { get; private set; }

	/// <summary>http://127.0.0.1:port/ — the API base (NetworkUpdater.httpURL maps here).</summary>
	public string HttpUrl => "http://127.0.0.1:" + Ports.Http + "/";

	/// <summary>The UNITY_URL_MAP value that points the game's hosts (data.json url_map) at this server.</summary>
	public string UrlMap => string.Join(";", State.Data.UrlMap.Select(kv => kv.Key + "=" + HttpUrl + kv.Value));

	/// <summary>Everything received so far, oldest first.</summary>
	public IReadOnlyList<Received> Received => log.Snapshot();

	/// <summary>Names (API paths or message class names) received on one channel: "http", "msg", "room", "playroom", "grouproom".</summary>
	public IReadOnlyList<string> ReceivedNames(string channel) => log.Snapshot().Where(r => r.Channel == channel).Select(r => r.Name).ToArray();

	public void ClearReceived() => log.Clear();

	public void Start()
	{
		Http.Start(options.Http);
		Main.Start(options.Main);
		Room.Start(options.Room);
		PlayRoom.Start(options.PlayRoom);
		GroupRoom.Start(options.GroupRoom);
		Ports = new ServerPorts(Http.Port, Main.Port, Room.Port, PlayRoom.Port, GroupRoom.Port);
		lock (timers)
			foreach (var (period, action) in periodic)
				timers.Add(new Timer(_ => { lock (Gate) action(); }, null, period, period));
	}

	public void Stop()
	{
		lock (timers)
		{
			foreach (var t in timers) t.Dispose();
			timers.Clear();
		}
		Http.Stop();
		Main.Stop();
		Room.Stop();
		PlayRoom.Stop();
		GroupRoom.Stop();
	}

	/// <summary>Runs the action (under Gate) every period from Start to Stop (areas call it from their constructors).</summary>
	public void Every(TimeSpan period, Action action)
	{
		periodic.Add((period, action));
	}

	internal void Record(Received r) => log.Add(r);

	public void Trace(string line) => options.Trace?.Invoke(line);

	/// <summary>GET /__log: the record as JSON (channel, name, player, body), optionally one channel only.</summary>
	internal JsonNode LogJson(string channel)
	{
		var a = new JsonArray();
		foreach (var r in log.Snapshot())
			if (channel == null || r.Channel == channel)
				a.Add(new JsonObject
				{
					["time"] = r.Time.ToString("HH:mm:ss.fff"),
					["channel"] = r.Channel,
					["name"] = r.Name,
					["player"] = r.PlayerId,
					["body"] = BodyJson(r.Body),
				});
		return a;
	}

	static JsonNode BodyJson(object body)
	{
		try { return body == null ? null : JsonSerializer.SerializeToNode(body, body.GetType()); }
		catch (Exception e) when (e is NotSupportedException || e is InvalidOperationException) { return body.GetType().FullName; }
	}

	SocketServer Socket(string name, int socketId)
	{
		string file = ResourcesDir == null ? "" : Path.Combine(ResourcesDir, "config", "online_config", Protocol.Tables[socketId] + ".xml");
		return new SocketServer(this, name, Protocol.Load(file, Trace));
	}

	/// <summary>src/Resources of the repository the program (or test) was built in.</summary>
	static string FindResources()
	{
		foreach (var start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
			for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "src", "Resources");
				if (Directory.Exists(p)) return p;
			}
		return null;
	}

	/// <summary>A port on 127.0.0.1 that is free now.</summary>
	internal static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}

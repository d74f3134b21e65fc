// Stand-in for the game server's database and operator settings: the seed read from data.json
// (keys in snake_case, as the HTTP replies). Later issues add what their endpoints use.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer;

public sealed class Data
{
	/// <summary>Uid and public number (ppid) given to the next new user.</summary>
	public long NextUid { get; set; } = 100001;
	public int NextPpid { get; set; } = 800001;
	/// <summary>Name of a new device user; {0} is its ppid.</summary>
	public string GuestName { get; set; } = "游客{0}";
	/// <summary>What a new user starts with (uid, ppid, name and session are given by the server).</summary>
	public User NewUser { get; set; } = new User();
	/// <summary>Users that exist before the first request (e.g. one with a password for login/uid).</summary>
	public List<User> Users { get; set; } = new List<User>();

	/// <summary>The main-server list of single/get_server_list. Domain empty = 127.0.0.1, Port 0 = this server's main port.</summary>
	public List<ServerEntry> Servers { get; set; } = new List<ServerEntry>();

	/// <summary>single/check_platform_version: at or above latest = 1, at or above minimum = 2 (update offered), below = 3.</summary>
	public string LatestVersion { get; set; } = "1.0.0";
	public string MinimumVersion { get; set; } = "1.0.0";

	/// <summary>social/get_common_config.</summary>
	public string Website { get; set; } = "";
	public string PlatformUrl { get; set; } = "";

	/// <summary>social/get_warn_reg_config.</summary>
	public WarnReg WarnReg { get; set; } = new WarnReg();

	/// <summary>social/login_award: given once a day to each user.</summary>
	public List<Award> LoginAward { get; set; } = new List<Award>();

	/// <summary>Seconds between the main socket's HeartbeatReqs to each logged-in client.</summary>
	public int HeartbeatSeconds { get; set; } = 5;
	/// <summary>A request whose timestamp is further off than this from the server clock gets result 10021.</summary>
	public int TimestampToleranceSeconds { get; set; } = 300;

	/// <summary>Address prefixes the game names → path on this server's HTTP port (for UNITY_URL_MAP).</summary>
	public Dictionary<string, string> UrlMap { get; set; } = new Dictionary<string, string>();

	public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
	{
		PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
		PropertyNameCaseInsensitive = true,
		ReadCommentHandling = JsonCommentHandling.Skip,
		AllowTrailingCommas = true,
	};

	public static Data Load(string path)
	{
		return JsonSerializer.Deserialize<Data>(File.ReadAllText(path), Json);
	}
}

public sealed class ServerEntry
{
	public int Key { get; set; }
	public string Name { get; set; } = "";
	public string Domain { get; set; } = "";
	public int Port { get; set; }
	public string ProtocolUrl { get; set; } = "";
}

public sealed class WarnReg
{
	public int IsWarn { get; set; }
	public int CrossNum { get; set; }
	public int WarnStar { get; set; }
	public int WarnDailyNum { get; set; }
}

/// <summary>One reward as the client's ActivityAwardVO reads it: type 1 bean, 2 sweet, 3 goods (value = goods id), others by type.</summary>
public sealed class Award
{
	public int Type { get; set; }
	public int Value { get; set; }
	/// <summary>For a time-limited reward: days it lasts from the moment it is given (0 = no end).</summary>
	public int Days { get; set; }
}

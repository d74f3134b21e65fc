// Stand-in for the game server's database and operator settings: the seed read from data.json
// (keys in snake_case, as the HTTP replies).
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

	/// <summary>Settings of the online battles, shared by the battle sockets (Sockets/Game.cs).</summary>
	public GameServer.Sockets.BattleSettings OnlineBattle { get; set; } = new GameServer.Sockets.BattleSettings();
	/// <summary>The quick-match queue and battle length (Sockets/Match.cs).</summary>
	public GameServer.Sockets.QuickMatchSettings QuickMatch { get; set; } = new GameServer.Sockets.QuickMatchSettings();
	/// <summary>The custom rooms' round lengths and break (Sockets/PlayRoom.cs).</summary>
	public GameServer.Sockets.PlayRoomSettings PlayRoom { get; set; } = new GameServer.Sockets.PlayRoomSettings();
	/// <summary>Team mode: queue wait, battle length, maps, robot names (Sockets/Team.cs).</summary>
	public GameServer.Sockets.TeamMatchSettings TeamMatch { get; set; } = new GameServer.Sockets.TeamMatchSettings();

	/// <summary>Address prefixes the game names → path on this server's HTTP port (for UNITY_URL_MAP).</summary>
	public Dictionary<string, string> UrlMap { get; set; } = new Dictionary<string, string>();

	// ---- Account, sign-in, shop, top-up, share and activities (Http/Account.cs, Sign.cs, Shop.cs, Share.cs) ----
	/// <summary>Minutes an auth code (register, rebind, forgot password, change name/password) stays valid.</summary>
	public int AuthCodeMinutes { get; set; } = 10;
	/// <summary>update/phone_password: the award for registering (the reply's const_type / const_value).</summary>
	public Award RegisterAward { get; set; } = new Award { Type = 2, Value = 10 };
	/// <summary>Make-up sign-in cost: SignBase + days back × SignMultiple, in the day's SignConfig CostType.</summary>
	public int SignBase { get; set; } = 10;
	public int SignMultiple { get; set; } = 2;
	/// <summary>social/exchange_gift_card: each code can be exchanged once.</summary>
	public List<GiftCode> GiftCodes { get; set; } = new List<GiftCode>();
	/// <summary>social/activity_list / activity_apply / activity_award: the timed activities.</summary>
	public List<TimedActivity> Activities { get; set; } = new List<TimedActivity>();
	/// <summary>social/sign_award: the award of each sign-activity reward id (ActivityAwardConfig activity_id).</summary>
	public Dictionary<int, List<Award>> SignActivityAward { get; set; } = new Dictionary<int, List<Award>>();
	/// <summary>pay/pay_first_award: the first top-up gift.</summary>
	public List<Award> FirstPayAward { get; set; } = new List<Award>();
	/// <summary>The short-link shortener's links: this prefix + a code made from the long link.</summary>
	public string ShortUrlHost { get; set; } = "http://t.cn/";

	// ---- Single-player battle, rank and mail (Http/Battle.cs, Rank.cs, Mail.cs) ----
	/// <summary>single/get_single_combat_base: the skins of a goods type the user has none in use of.</summary>
	public CombatBase CombatBase { get; set; } = new CombatBase();
	/// <summary>Kills for "killer" and the kill streak for "combo killer" in the star rule (the client's
	/// CommonValue.ShowMaxKilllCount and ShowContinuousKillCount).</summary>
	public int KillerKills { get; set; } = 9;
	public int ComboKills { get; set; } = 4;
	/// <summary>Rows of a social/get_*_top board.</summary>
	public int RankSize { get; set; } = 50;
	/// <summary>The system mails: platform mails for every user, user mails for their uid (0 = every user).</summary>
	public MailSeed Mails { get; set; } = new MailSeed();
	// ---- end of battle/rank/mail block ----

	// ---- Profile, friends, message board and photo wall (Http/Profile.cs, Http/Relation.cs, Http/Board.cs) ----
	/// <summary>social/like_add: free likes a user may give one player a day (then a like costs a bean).</summary>
	public int FreeLikesPerDay { get; set; } = 1;
	/// <summary>social/follow_add_for_game: beans for the first follow of a player from a game's result list.</summary>
	public int FollowGameBean { get; set; }
	/// <summary>social/get_phone_invite_award: the reward for a friend who registered with the number.</summary>
	public List<Award> PhoneInviteAward { get; set; } = new List<Award>();
	/// <summary>Photo wall slots (social/get_picture_list_status picture_max).</summary>
	public int PictureMax { get; set; } = 6;
	/// <summary>
	/// Review state of a new photo: 1 passed (nobody reviews here), 2 waiting for review, 0 refused. Only
	/// passed photos are shown to others.
	/// </summary>
	public int PictureStatus { get; set; } = 1;
	// ---- end of profile/friends/boards block ----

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

public sealed class GiftCode
{
	public string Code { get; set; } = "";
	public List<Award> Award { get; set; } = new List<Award>();
}

/// <summary>A timed activity (ActivityVO / ActivityInfoVO): `sum` awards a day for everybody, each user may take one a day
/// once `wait_seconds` have passed since the user first looked at it that day.</summary>
public sealed class TimedActivity
{
	public int Id { get; set; }
	public int Type { get; set; }
	public int Subtype { get; set; }
	public string Desc { get; set; } = "";
	/// <summary>Server local time.</summary>
	public DateTime Start { get; set; }
	public DateTime End { get; set; }
	/// <summary>Channels (CommonValue.ChannelName) it is for; empty = all.</summary>
	public List<string> Platforms { get; set; } = new List<string>();
	public int Sum { get; set; }
	public int WaitSeconds { get; set; }
	public List<Award> Award { get; set; } = new List<Award>();
}

/// <summary>Goods ids (GoodsConfig; 0 = the game's own default bomb / effect).</summary>
public sealed class CombatBase
{
	public int UserSkin { get; set; } = 301;
	public int BombSkin { get; set; }
	public int UserEffect { get; set; }
	public int BombEffect { get; set; }
}

public sealed class MailSeed
{
	public List<Mail> Platform { get; set; } = new List<Mail>();
	public List<Mail> User { get; set; } = new List<Mail>();
}

/// <summary>A system mail (MailListItemVO): type 1 notice, 2 activity, 3 system; template_id: a MailContentConfig id.</summary>
public sealed class Mail
{
	public int MailId { get; set; }
	/// <summary>User mails: the uid it is for, 0 = every user.</summary>
	public long Uid { get; set; }
	public int Type { get; set; }
	public int TemplateId { get; set; }
	public List<Award> Award { get; set; } = new List<Award>();
	/// <summary>Above 0 a unix time; else seconds from the server's start (e.g. -86400: a day before it).</summary>
	public int CreateTime { get; set; }
	/// <summary>Days it is shown from create_time (0 = no end).</summary>
	public int Days { get; set; }
}

// Stand-in for the game server's account store: the users, their sessions and what they own, in
// memory, seeded from data.json. Only touched under Server.Gate.
using System.Text.Json.Serialization;

namespace GameServer;

public sealed class User
{
	public long Uid { get; set; }
	/// <summary>Device id of a quick-login (imei_reg_login) user.</summary>
	public string Imei { get; set; } = "";
	/// <summary>Empty for a device user: login/uid then always fails and the client falls back to the device login.</summary>
	public string Password { get; set; } = "";
	public string Phone { get; set; } = "";
	public string Username { get; set; } = "";
	public int Sex { get; set; }
	public int Age { get; set; }
	public int Star { get; set; } = 1;
	public int Ppid { get; set; }
	public int Head { get; set; } = 1;
	public int HeadImage { get; set; }
	public int HeadImageVersion { get; set; }
	public int IsOldUser { get; set; }
	public int Bean { get; set; }
	public int Sweet { get; set; }
	/// <summary>Goods ids owned (rewards of type 3).</summary>
	public List<int> Goods { get; set; } = new List<int>();
	/// <summary>Other rewards by type.</summary>
	public Dictionary<int, int> Items { get; set; } = new Dictionary<int, int>();

	/// <summary>Current session: a new one at every HTTP login; the main socket's LoginReq must bring it.</summary>
	[JsonIgnore] public string Session { get; set; } = "";
	/// <summary>Last single/update_game_status value and when it came.</summary>
	[JsonIgnore] public int Status { get; set; }
	[JsonIgnore] public DateTime StatusTime { get; set; }
	/// <summary>Day (server local date) of the last social/login_award given.</summary>
	[JsonIgnore] public DateTime LoginAwardDay { get; set; }
	/// <summary>Nickname the main socket was told (LoginReq.Name).</summary>
	[JsonIgnore] public string Nickname { get; set; } = "";

	// ---- Profile, friends, message board and photo wall (Http/Profile.cs, Http/Relation.cs, Http/Board.cs) ----
	/// <summary>Intro, voice, head photo, black list, remarks, rivals, notices, boards ... (the type is in Http/Relation.cs).</summary>
	[JsonIgnore] public Http.SocialData Social { get; } = new Http.SocialData();
	// ---- end of profile/friends/boards block ----

	public bool IsReg => !string.IsNullOrEmpty(Phone);

	public void Give(Award award)
	{
		switch (award.Type)
		{
			case 1: Bean += award.Value; break;
			case 2: Sweet += award.Value; break;
			case 3: if (!Goods.Contains(award.Value)) Goods.Add(award.Value); break;
			default: Items[award.Type] = Items.GetValueOrDefault(award.Type) + award.Value; break;
		}
	}

	// ---- Account, sign-in, shop, top-up, share and activities (Http/Account.cs, Sign.cs, Shop.cs, Share.cs) ----

	/// <summary>Magic stones (award type 4, cost type 4) and gift stones (award type 5): kept in Items, so Give credits them.</summary>
	[JsonIgnore] public int Gold { get => Items.GetValueOrDefault(4); set => Items[4] = value; }
	[JsonIgnore] public int BGold { get => Items.GetValueOrDefault(5); set => Items[5] = value; }
	/// <summary>End (unix seconds) of an owned goods that lasts a while; an owned goods not listed here never ends.</summary>
	public Dictionary<int, int> GoodsEnd { get; set; } = new Dictionary<int, int>();
	/// <summary>Goods in use, by goods type (1 role, 2 bomb, 3 role effect, 4 bomb effect: LocalDataMgr.UseGoods).</summary>
	public Dictionary<int, int> GoodsInUse { get; set; } = new Dictionary<int, int>();
	/// <summary>Sign-in of the month SignMonth (year*100+month): the days signed and the streak chests (award ids) taken.</summary>
	public int SignMonth { get; set; }
	public List<int> SignDays { get; set; } = new List<int>();
	public List<int> SignAwardsTaken { get; set; } = new List<int>();
	/// <summary>Top-ups paid, by pay id. Only the seed can fill it: the payment SDK is not here and no request marks an order paid.</summary>
	public Dictionary<int, int> PaySums { get; set; } = new Dictionary<int, int>();
	public bool FirstPayAwardTaken { get; set; }
	/// <summary>Sweets earned by sharing/inviting: all time, and on the day ShareSweetDay (whoever credits an invite adds to all three).</summary>
	public int ShareSweetAll { get; set; }
	public int ShareSweetToday { get; set; }
	public DateTime ShareSweetDay { get; set; }
	/// <summary>Orders of pay/apply_vivo_order (all unpaid).</summary>
	[JsonIgnore] public List<PayOrder> Orders { get; } = new List<PayOrder>();
	/// <summary>Timed activities (by id): when the user first asked for it on ActivityDay, and the day its award was taken.</summary>
	[JsonIgnore] public Dictionary<int, (DateTime Day, int Time)> ActivitySeen { get; } = new Dictionary<int, (DateTime, int)>();
	[JsonIgnore] public Dictionary<int, DateTime> ActivityTaken { get; } = new Dictionary<int, DateTime>();
	/// <summary>Sign activities (by type): the days signed in them (seedable), and the activity ids whose award was taken.</summary>
	public Dictionary<int, List<DateTime>> SignActivityDays { get; set; } = new Dictionary<int, List<DateTime>>();
	[JsonIgnore] public List<int> SignActivityTaken { get; } = new List<int>();

	public bool Owns(int goodsId, int now) => Goods.Contains(goodsId) && (!GoodsEnd.TryGetValue(goodsId, out int end) || end > now);

	/// <summary>Adds a goods until end (unix seconds; 0 = for ever); an owned one keeps the later end.</summary>
	public void AddGoods(int goodsId, int end)
	{
		bool forEver = Goods.Contains(goodsId) && !GoodsEnd.ContainsKey(goodsId);
		if (!Goods.Contains(goodsId)) Goods.Add(goodsId);
		if (end == 0) GoodsEnd.Remove(goodsId);
		else if (!forEver) GoodsEnd[goodsId] = Math.Max(end, GoodsEnd.GetValueOrDefault(goodsId));
	}

	/// <summary>The sign-in record of this month (a new month starts empty).</summary>
	public List<int> SignDaysOf(DateTime today)
	{
		int month = today.Year * 100 + today.Month;
		if (SignMonth != month)
		{
			SignMonth = month;
			SignDays.Clear();
			SignAwardsTaken.Clear();
		}
		return SignDays;
	}

	public sealed record PayOrder(string StoreOrder, string VivoOrder, int PayId, string Money, int Time);
	// ---- end of account/sign/shop/share block ----

	// ---- Single-player battle, rank and mail (Http/Battle.cs, Rank.cs, Mail.cs) ----

	/// <summary>Every game reported for this user, oldest first: single/single_combat251 adds the single-player
	/// ones (an online area adds its own). The rank boards, today's best and the profile's records read them.</summary>
	public List<GameRecord> Games { get; set; } = new List<GameRecord>();
	/// <summary>Users this user follows, and since when (the fans boards count them on the followed user's side).</summary>
	public Dictionary<long, DateTime> Follows { get; set; } = new Dictionary<long, DateTime>();
	/// <summary>Likes this user was given, one entry per like (the like boards count them).</summary>
	public List<Like> Likes { get; set; } = new List<Like>();
	/// <summary>This user's state of each seeded platform / user mail it has read, claimed or deleted (absent: unread).</summary>
	public Dictionary<int, MailState> PlatformMails { get; set; } = new Dictionary<int, MailState>();
	public Dictionary<int, MailState> UserMails { get; set; } = new Dictionary<int, MailState>();
	// ---- end of battle/rank/mail block ----
}

/// <summary>One game of a user as reported (field names as the report's form fields) and what it gave.</summary>
public sealed class GameRecord
{
	/// <summary>1 single-player; the profile's game log shows 3 as advanced (online) and 5 as team.</summary>
	public int Type { get; set; }
	/// <summary>When the report came (a seeded game without one: the server's start).</summary>
	public DateTime Time { get; set; }
	/// <summary>The play timestamp the battle began with (from single/get_single_combat_base); a game counts once.</summary>
	public int StartTime { get; set; }
	/// <summary>As sent: URL-escaped by the client.</summary>
	public string Nickname { get; set; } = "";
	public int Rank { get; set; }
	public int Score { get; set; }
	public int BoxNum { get; set; }
	public int PropNum { get; set; }
	public int KillNum { get; set; }
	public int IsKillFirst { get; set; }
	public int MultiKillMax { get; set; }
	public int IsMultiKillFirst { get; set; }
	public int DieNum { get; set; }
	public int IsDieMin { get; set; }
	public int HelpNum { get; set; }
	public int OldStar { get; set; }
	public int NewStar { get; set; }
	/// <summary>Gold beans the game gave.</summary>
	public int Bean { get; set; }
	public int TechniqueScore { get; set; }
	/// <summary>Rank at or above the level's WinRank; IsOver: that, at the top level (no star to add).</summary>
	public bool IsWin { get; set; }
	public bool IsOver { get; set; }
	public bool IsMvp { get; set; }
	public bool IsSuperGod { get; set; }
}

public sealed class Like
{
	public long From { get; set; }
	/// <summary>A seeded like without one: the server's start.</summary>
	public DateTime Time { get; set; }
}

public sealed class MailState
{
	public bool Read { get; set; }
	/// <summary>Its awards were given; the mail is no longer listed.</summary>
	public bool Claimed { get; set; }
	public bool Deleted { get; set; }
}

public sealed class State
{
	public readonly Data Data;
	public readonly Dictionary<long, User> Users = new Dictionary<long, User>();

	public State(Data data)
	{
		Data = data;
		foreach (var u in data.Users)
		{
			Users[u.Uid] = u;
			if (u.Uid >= data.NextUid) data.NextUid = u.Uid + 1;
			if (u.Ppid >= data.NextPpid) data.NextPpid = u.Ppid + 1;
		}
	}

	public User Get(long uid) => Users.GetValueOrDefault(uid);

	public User Get(string uid) => long.TryParse(uid, out var id) ? Get(id) : null;

	public User FindByImei(string imei) => Users.Values.FirstOrDefault(u => u.Imei == imei);

	/// <summary>A new user for a device not seen before: next uid and ppid, the guest name, the new-user values.</summary>
	public User CreateDeviceUser(string imei)
	{
		var n = Data.NewUser;
		var u = new User
		{
			Uid = Data.NextUid++,
			Ppid = Data.NextPpid++,
			Imei = imei,
			Sex = n.Sex, Age = n.Age, Star = n.Star, Head = n.Head,
			HeadImage = n.HeadImage, HeadImageVersion = n.HeadImageVersion,
			Bean = n.Bean, Sweet = n.Sweet,
		};
		u.Username = string.Format(Data.GuestName, u.Ppid);
		Users[u.Uid] = u;
		return u;
	}

	public string NewSession(User u)
	{
		u.Session = Guid.NewGuid().ToString("N");
		return u.Session;
	}
}

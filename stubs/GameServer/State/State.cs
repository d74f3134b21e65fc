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

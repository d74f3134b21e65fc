// Stand-in for the game's team mode on the main ("msg") server:
// group rooms of up to three players (create, invite an online player, join with the room's token, kick, exit or
// dismiss, voice and face chat), the team queue (the leader starts; a short wait after the first group, then up to
// three groups play, each a team, robots filling every team to three), the offer to resume a team battle that runs
// without the player (AgainGameRes) and the friend lists of the invite screen (social/get_both_follow_list_by_team
// [_online]: mutual follows with their state). The battle itself is TeamRoom.
using System.Text.Json.Nodes;
using GameServer.Http;
using msg;

namespace GameServer.Sockets;

/// <summary>Team-mode settings of the stand-in server (data.json "team_match").</summary>
public sealed class TeamMatchSettings
{
	/// <summary>Seconds the queue waits after its first group before it starts with whoever is in it.</summary>
	public int WaitSeconds { get; set; } = 3;
	/// <summary>Length of a battle in seconds.</summary>
	public int Seconds { get; set; } = 180;
	/// <summary>Map ids to draw from; empty = every map of team_config/RoomMapConfig.</summary>
	public List<int> Maps { get; set; } = new List<int>();
	/// <summary>Names the robots take, in turn.</summary>
	public List<string> RobotNames { get; set; } = new List<string>();
	/// <summary>A robot no client drives for this long, while a player is in the battle, leaves it (RemoveRobotRes).</summary>
	public int RobotIdleSeconds { get; set; } = 20;
	/// <summary>Rows per page of the invite screen's friend lists (the client reads it back as page_num).</summary>
	public int FriendPageSize { get; set; } = 20;
}

public sealed class TeamArea
{
	const int MaxMembers = 3, Teams = 3;

	readonly Server server;
	readonly TeamRoom battles;
	readonly Dictionary<int, Group> groups = new Dictionary<int, Group>();
	readonly Dictionary<long, Group> groupOf = new Dictionary<long, Group>();
	readonly List<Group> queue = new List<Group>();
	int nextGroupId = 1;
	DateTime firstQueued;

	/// <summary>A group room: the leader (householder) is the first member.</summary>
	sealed class Group
	{
		public int Id;
		public string Token;
		public readonly List<long> Members = new List<long>();
		public long Leader => Members[0];
	}

	public TeamArea(Server server)
	{
		this.server = server;
		battles = new TeamRoom(server);
		var s = server.Main;
		s.On(MainSocket.LoggedIn<CreationGroupRoomReq>(Create));
		s.On(MainSocket.LoggedIn<InvitationGroupRoomReq>(Invite));
		s.On(MainSocket.LoggedIn<GoGroupRoomReq>(Join));
		s.On(MainSocket.LoggedIn<KickGroupRoomPlayerReqs>(Kick));
		s.On(MainSocket.LoggedIn<ExitGroupRoomReqs>((c, m) =>
		{
			c.Send(new ExitGroupRoomReqs());
			Leave(c.PlayerId);
		}));
		s.On(MainSocket.LoggedIn<GroupRoomChatLockReqs>((c, m) => ToGroup(c, new GroupRoomChatLockReqs { PlayerId = c.PlayerId })));
		s.On(MainSocket.LoggedIn<GroupRoomChatInfoReqs>((c, m) => ToGroup(c, new GroupRoomChatInfoReqs { PlayerId = c.PlayerId, Type = m.Type, Info = m.Info })));
		s.On(MainSocket.LoggedIn<GroupRoomGoGameReqs>(GoGame));
		s.OnClose(c =>
		{
			if (c.PlayerId != 0 && server.Main.Find(c.PlayerId) == null) Leave(c.PlayerId);
		});
		// A player who logs in while a team battle of his runs without him is offered to resume it.
		server.MainLogin += c =>
		{
			if (battles.Resume(c.PlayerId) is ServerInfo info)
				c.Send(new AgainGameRes { Room = RoomType.GROUPROOM, Server = info });
		};
		server.Every(TimeSpan.FromMilliseconds(200), Tick);
		server.Http.On("social/get_both_follow_list_by_team", req => FriendList(req, false));
		server.Http.On("social/get_both_follow_list_by_team_online", req => FriendList(req, true));
		server.Http.On("single/game_team_link_invite", req => req.User == null ? ApiRequest.Error(Result.BadSession)
			: groupOf.ContainsKey(req.User.Uid) ? ApiRequest.Ok() : ApiRequest.Error(Result.BadRequest));
	}

	TeamMatchSettings Settings => server.State.Data.TeamMatch;

	string NameOf(long uid)
	{
		var u = server.State.Get(uid);
		return u == null ? uid.ToString() : u.Nickname.Length > 0 ? u.Nickname : u.Username;
	}

	List<GroupPlayerInfo> Roster(Group g) =>
		g.Members.Select(id => new GroupPlayerInfo { PlayerId = id, Name = NameOf(id), IsHouseholder = id == g.Leader }).ToList();

	void SendTo(long uid, object message) => server.Main.Find(uid)?.Send(message);

	/// <summary>The new member list to the members (except one, who gets its own answer).</summary>
	void SendChange(Group g, long except = 0)
	{
		foreach (long id in g.Members.Where(id => id != except))
		{
			var change = new ChangeGroupRoomRes();
			change.Player.AddRange(Roster(g));
			SendTo(id, change);
		}
	}

	void ToGroup(Connection c, object message)
	{
		if (groupOf.TryGetValue(c.PlayerId, out var g))
			foreach (long id in g.Members)
				SendTo(id, message);
	}

	/// <summary>A new group with the player as its leader (leaving any group it was in).</summary>
	void Create(Connection c, CreationGroupRoomReq m)
	{
		Leave(c.PlayerId);
		var g = new Group { Id = nextGroupId++, Token = Guid.NewGuid().ToString("N") };
		g.Members.Add(c.PlayerId);
		groups[g.Id] = g;
		groupOf[c.PlayerId] = g;
		c.Send(new CreationGroupRoomRes { GroupRoomId = g.Id, Token = g.Token });
	}

	/// <summary>The invitation goes to the invited player if it is connected, not in the group and the group has room.</summary>
	void Invite(Connection c, InvitationGroupRoomReq m)
	{
		if (!groupOf.TryGetValue(c.PlayerId, out var g))
		{
			c.Send(new ErrorRes { Err = Error.GROUPROOM_NO_GROUP });
			return;
		}
		var friend = server.Main.Find(m.PlayerId);
		if (friend == null || g.Members.Contains(m.PlayerId) || g.Members.Count >= MaxMembers) return;
		friend.Send(new InvitationGroupRoomRes { GroupRoomId = g.Id, Token = g.Token, PlayerId = c.PlayerId });
	}

	/// <summary>Joins the group the id and token name (a member asking again, e.g. after a reconnect, gets the list again).</summary>
	void Join(Connection c, GoGroupRoomReq m)
	{
		if (!groups.TryGetValue(m.GroupRoomId, out var g) || g.Token != m.Token)
		{
			c.Send(new ErrorRes { Err = Error.GROUPROOM_NO_ENTRANCE });
			return;
		}
		if (!g.Members.Contains(c.PlayerId))
		{
			if (g.Members.Count >= MaxMembers)
			{
				c.Send(new ErrorRes { Err = Error.GROUPROOM_FULL });
				return;
			}
			Leave(c.PlayerId);
			g.Members.Add(c.PlayerId);
			groupOf[c.PlayerId] = g;
			SendChange(g, c.PlayerId);
		}
		var res = new GoGroupRoomRes();
		res.Player.AddRange(Roster(g));
		c.Send(res);
	}

	/// <summary>The group c leads, or null after telling c it has no group or does not lead it.</summary>
	Group LeadersGroup(Connection c)
	{
		if (!groupOf.TryGetValue(c.PlayerId, out var g))
			c.Send(new ErrorRes { Err = Error.GROUPROOM_NO_GROUP });
		else if (g.Leader != c.PlayerId)
			c.Send(new ErrorRes { Err = Error.GROUPROOM_NO_HOUSEHOLDER });
		else
			return g;
		return null;
	}

	/// <summary>The leader takes a member out: the member is told with the same message, the others get the new list.</summary>
	void Kick(Connection c, KickGroupRoomPlayerReqs m)
	{
		var g = LeadersGroup(c);
		if (g == null) return;
		if (m.PlayerId == c.PlayerId || !g.Members.Remove(m.PlayerId)) return;
		groupOf.Remove(m.PlayerId);
		SendTo(m.PlayerId, new KickGroupRoomPlayerReqs { PlayerId = m.PlayerId });
		SendChange(g);
	}

	/// <summary>A member leaves (the others get the new list); the leader leaving dismisses the group (the others are told there is no group).</summary>
	void Leave(long uid)
	{
		if (!groupOf.Remove(uid, out var g)) return;
		bool leader = g.Leader == uid;
		g.Members.Remove(uid);
		if (!leader && g.Members.Count > 0)
		{
			SendChange(g);
			return;
		}
		foreach (long id in g.Members)
		{
			groupOf.Remove(id);
			SendTo(id, new ErrorRes { Err = Error.GROUPROOM_NO_GROUP });
		}
		groups.Remove(g.Id);
		queue.Remove(g);
	}

	/// <summary>The leader puts the group in the team queue.</summary>
	void GoGame(Connection c, GroupRoomGoGameReqs m)
	{
		var g = LeadersGroup(c);
		if (g == null) return;
		if (queue.Contains(g)) return;
		if (queue.Count == 0) firstQueued = DateTime.UtcNow;
		queue.Add(g);
		if (queue.Count >= Teams) Start();
	}

	/// <summary>Starts the queue's match when it is due.</summary>
	void Tick()
	{
		try
		{
			if (queue.Count > 0 && DateTime.UtcNow - firstQueued >= TimeSpan.FromSeconds(Settings.WaitSeconds)) Start();
		}
		catch (Exception e)
		{
			server.Trace("team match failed: " + e);
		}
	}

	/// <summary>
	/// The first groups of the queue (up to three) play: each group is a team (GroupId 0, 1, 2 in queue order) of
	/// its connected members, every team filled to three with robots. The groups end; each player gets the battle's
	/// address and a token of its own.
	/// </summary>
	void Start()
	{
		firstQueued = DateTime.UtcNow;
		var taken = queue.Take(Teams).ToList();
		var teams = Enumerable.Range(0, Teams)
			.Select(t => t < taken.Count ? taken[t].Members.Where(id => server.Main.Find(id) != null).Select(Seat).ToList() : new List<GamePlayer>())
			.ToList();
		var game = battles.Create(teams, MaxMembers);
		if (game == null) return;
		queue.RemoveRange(0, taken.Count);
		foreach (var g in taken)
		{
			groups.Remove(g.Id);
			foreach (long id in g.Members) groupOf.Remove(id);
		}
		foreach (var p in teams.SelectMany(t => t))
			SendTo(p.Id, new GroupRoomGoGameReqs { Server = battles.Address(game, p) });
		if (queue.Count > 0) firstQueued = DateTime.UtcNow;
	}

	/// <summary>The player with the looks it has in use, as single/get_single_combat_base gives them (the seed's default for a type with none).</summary>
	GamePlayer Seat(long uid)
	{
		var u = server.State.Get(uid);
		return new GamePlayer(uid, NameOf(uid)) { Role = server.InUse(u, 1), BombSkin = server.InUse(u, 2), Effect = server.InUse(u, 3), BombEffect = server.InUse(u, 4) };
	}

	// ---- the invite screen's friend lists

	/// <summary>
	/// The team list's state of a player (TeamMyFriendItem): 0 offline (not on the main socket or reported
	/// offline), 10 in a game or a team screen (single/update_game_status 10-13), else 1 (can be invited).
	/// </summary>
	int TeamStatus(User u)
	{
		if (server.Main.Find(u.Uid) == null) return 0;
		int s = SocialRules.ListStatus(u);
		return s == 0 ? 0 : s == 1 ? 1 : 10;
	}

	/// <summary>
	/// The players the user follows who follow back, a page at a time (page_num: the page size): newest follow
	/// first; the _online list puts those who are online or in a game first.
	/// </summary>
	JsonObject FriendList(ApiRequest req, bool onlineFirst)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var rows = me.Follows
			.Select(kv => (u: req.State.Get(kv.Key), time: SocialRules.Unix(kv.Value)))
			.Where(r => r.u != null && r.u.Follows.ContainsKey(me.Uid))
			.OrderByDescending(r => r.time)
			.ToList();
		if (onlineFirst)
			rows = rows.OrderBy(r => TeamStatus(r.u) == 0 ? 1 : 0).ToList();
		int page = SocialRules.PageOf(req), size = Math.Max(1, Settings.FriendPageSize);
		var list = new JsonArray();
		foreach (var (u, time) in SocialRules.Page(rows, page, size))
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["fid"] = u.Uid.ToString(),
				["relation"] = SocialRules.Relation(me, u),
				["username"] = u.Username,
				["sex"] = u.Sex,
				["star"] = u.Star,
				["status"] = TeamStatus(u),
				["status_time"] = u.StatusTime == default ? 0 : SocialRules.Unix(u.StatusTime),
				["time"] = time,
			}));
		return ApiRequest.Ok(new JsonObject { ["page"] = page, ["page_num"] = size, ["list"] = list });
	}
}

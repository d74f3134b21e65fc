// Stand-in for the game server's friend API: follow and unfollow, the black list,
// remarks, the follow / fans / rival / black lists and their counts, search in one's follows, the notify
// list, the address book (the client sends the numbers of its contacts) with the invite reward, and the
// share sweets. Also the social data every user carries (User.Social) and the rules the profile and board
// areas share (relation, fans, status). Every request needs the user's session.
using System.Text.Json.Nodes;

namespace GameServer.Http;

/// <summary>Result codes of the friend, profile and board requests besides those in Result.</summary>
public static class SocialResult
{
	/// <summary>金豆不足 (in the client's NetworkErrorTipsConfig).</summary>
	public const int NotEnoughBean = 20010;
	/// <summary>不能对自己这样做 (follow, like or block oneself).</summary>
	public const int Self = 20040;
	/// <summary>对方已把你加入黑名单 (follow, like, post on the board of someone who blocked you).</summary>
	public const int Blocked = 20041;
	/// <summary>今天的免费点赞已用完.</summary>
	public const int NoFreeLike = 20042;
	/// <summary>照片、留言或录音不存在.</summary>
	public const int NotFound = 20043;
	/// <summary>不能这样做 (delete a post neither on one's board nor one's own, use a head photo never uploaded,
	/// upload into a slot that holds a photo, remark a player one does not follow, report twice).</summary>
	public const int NotAllowed = 20044;
	/// <summary>奖励已经被领取过了 / 你的朋友未注册账号 / 自己不能领取自己的注册奖励 (in NetworkErrorTipsConfig).</summary>
	public const int InviteClaimed = 20054;
	public const int InviteNotRegistered = 20055;
	public const int InviteSelf = 20056;
}

/// <summary>One player who killed the user in online matches (the rivals list).</summary>
public sealed class Rival
{
	public int Kills { get; set; }
	/// <summary>Unix seconds of the last kill.</summary>
	public int Time { get; set; }
}

/// <summary>What the profile, friend and board pages keep of one user (User.Social).</summary>
public sealed class SocialData
{
	// Relations (this file; the follows themselves are User.Follows).
	/// <summary>The black list: uid → since when.</summary>
	public Dictionary<long, int> Black { get; } = new Dictionary<long, int>();
	/// <summary>Remarks this user wrote on other players.</summary>
	public Dictionary<long, string> Remarks { get; } = new Dictionary<long, string>();
	/// <summary>Players whose invitations this user subscribed to.</summary>
	public HashSet<long> Subscribes { get; } = new HashSet<long>();
	/// <summary>Players who killed this user in online matches (KilledBy).</summary>
	public Dictionary<long, Rival> Rivals { get; } = new Dictionary<long, Rival>();
	/// <summary>Unread notices by id (2 a follow became mutual, 3 new fans, 4 kills by rivals); read_notify_list clears them.</summary>
	public Dictionary<int, int> Notify { get; } = new Dictionary<int, int>();
	/// <summary>Players a follow from a game's result list already paid beans for (once per player).</summary>
	public HashSet<long> FollowBeanPaid { get; } = new HashSet<long>();
	/// <summary>Phone numbers whose invite reward this user claimed.</summary>
	public HashSet<string> InviteClaims { get; } = new HashSet<string>();

	// Profile (Profile.cs).
	public string Intro { get; set; } = "";
	/// <summary>The voice intro: length in seconds, version (0 = none yet), plays by others, the address it was stored under.</summary>
	public int VoiceSeconds { get; set; }
	public int VoiceVersion { get; set; }
	public int VoicePlays { get; set; }
	public string VoiceUrl { get; set; } = "";
	/// <summary>The address of the uploaded head photo.</summary>
	public string HeadImageUrl { get; set; } = "";
	/// <summary>Free likes this user gave: (player, day) → how many (the likes themselves are the player's User.Likes).</summary>
	public Dictionary<(long, DateTime), int> FreeLikes { get; } = new Dictionary<(long, DateTime), int>();
	/// <summary>Reports this user made: "head:uid", "voice:uid", "picture:id", "message:id" → the reason given.</summary>
	public Dictionary<string, string> Reports { get; } = new Dictionary<string, string>();
	/// <summary>The custom-room games this user played (RoomGame.Add).</summary>
	public List<RoomGame> RoomGames { get; } = new List<RoomGame>();

	// Boards (Board.cs).
	/// <summary>Posts on this user's message board, oldest first.</summary>
	public List<BoardMessage> Messages { get; } = new List<BoardMessage>();
	/// <summary>This user's photo wall.</summary>
	public List<Picture> Pictures { get; } = new List<Picture>();
	/// <summary>Uploads so far per wall slot: a photo's version, so a new photo in a used slot is not taken from a cache.</summary>
	public Dictionary<int, int> PictureVersions { get; } = new Dictionary<int, int>();

	/// <summary>For the online matches: the user was killed by killer (the rivals list, notice 4).</summary>
	public void KilledBy(long killer)
	{
		if (!Rivals.TryGetValue(killer, out var r))
			Rivals[killer] = r = new Rival();
		r.Kills++;
		r.Time = ApiRequest.Now;
		AddNotice(4);
	}

	public void AddNotice(int id) => Notify[id] = Notify.GetValueOrDefault(id) + 1;
}

/// <summary>Rules the friend, profile and board areas share.</summary>
public static class SocialRules
{
	/// <summary>The session's user and the player named by fid; an error reply when either is missing.</summary>
	public static JsonObject MeAndTarget(ApiRequest req, out User me, out User target)
	{
		target = null;
		me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		target = req.State.Get(req["fid"]);
		return target == null ? ApiRequest.Error(Result.NoUser) : null;
	}

	/// <summary>As the client reads it: 0 none, 1 other follows me, 2 I follow other, 3 both.</summary>
	public static int Relation(User me, User other) =>
		(me.Follows.ContainsKey(other.Uid) ? 2 : 0) + (other.Follows.ContainsKey(me.Uid) ? 1 : 0);

	public static IEnumerable<User> FansOf(this State state, User u) =>
		state.Users.Values.Where(f => f.Follows.ContainsKey(u.Uid));

	public static int FansNum(this State state, User u) => state.FansOf(u).Count();

	/// <summary>owner has other on its black list.</summary>
	public static bool Blocks(User owner, User other) => owner.Social.Black.ContainsKey(other.Uid);

	/// <summary>
	/// The status the follow and fans rows show, from the last single/update_game_status (UpdateUserStatus):
	/// 0 offline (none yet, Quit, Offline), 9 / 13 / 16 / 19 in a common / advanced / team / room match, else 1 online.
	/// </summary>
	public static int ListStatus(User u)
	{
		switch (u.Status)
		{
			case 0: case 3: case 9: return 0;
			case 10: return 9;
			case 11: return 13;
			case 13: return 16;
			case 12: return 19;
			default: return 1;
		}
	}

	/// <summary>The rivals rows know fewer states: 0 offline, 1 online, 9 in a match of one's own, 10 in a team match.</summary>
	public static int RivalStatus(User u)
	{
		switch (ListStatus(u))
		{
			case 0: return 0;
			case 1: return 1;
			case 16: return 10;
			default: return 9;
		}
	}

	/// <summary>Unix seconds of a server local time.</summary>
	public static int Unix(DateTime t) => (int)new DateTimeOffset(t).ToUnixTimeSeconds();

	/// <summary>The start of this week (Monday), server local time, as the week rank boards count.</summary>
	public static DateTime WeekStart => DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));

	/// <summary>The page'th (from 1) slice of size items; the page field defaults to 1.</summary>
	public static List<T> Page<T>(IEnumerable<T> items, int page, int size) =>
		items.Skip((Math.Max(page, 1) - 1) * size).Take(size).ToList();

	public static int PageOf(ApiRequest req) => req.TryInt("page", out int p) && p > 0 ? p : 1;

	/// <summary>me reports the thing named key ("head:uid", "picture:id" ...) with the reason given; once.</summary>
	public static JsonObject Report(User me, string key, string content)
	{
		if (!me.Social.Reports.TryAdd(key, content))
			return ApiRequest.Error(SocialResult.NotAllowed);
		return ApiRequest.Ok();
	}

	/// <summary>status 1: me reported it already.</summary>
	public static JsonObject ReportStatus(User me, string key) =>
		ApiRequest.Ok(new JsonObject { ["status"] = me.Social.Reports.ContainsKey(key) ? 1 : 0 });

	/// <summary>The head fields every row carries.</summary>
	public static JsonObject Head(User u, JsonObject o)
	{
		o["head"] = u.Head;
		o["head_image"] = u.HeadImage;
		o["head_image_version"] = u.HeadImageVersion;
		return o;
	}
}

public sealed class RelationApi
{
	/// <summary>Rows per page of the relation lists (RelationPageBase.SetTotalNum counts 6 a page).</summary>
	const int PageSize = 6;

	public RelationApi(Server server)
	{
		var h = server.Http;
		h.On("social/follow_add", req => Follow(req, false));
		h.On("social/follow_add_for_game", req => Follow(req, true));
		h.On("social/follow_del", Unfollow);
		h.On("social/blacklist_add", BlackAdd);
		h.On("social/blacklist_del", BlackDel);
		h.On("social/follow_change_remark", ChangeRemark);
		h.On("social/get_all_follow_remark", RemarkList);
		h.On("social/follow_fans_enemy_num", Counts);
		h.On("social/get_follow_list", FollowList);
		h.On("social/follow_search_list", FollowSearch);
		h.On("social/get_fans_list", FansList);
		h.On("social/get_enemy_list", RivalList);
		h.On("social/get_blacklist", BlackList);
		h.On("social/get_notify_list", NotifyList);
		h.On("social/read_notify_list", ReadNotify);
		h.On("social/get_pim_all_list", AddressAll);
		h.On("social/get_pim_invite_list", AddressInvited);
		h.On("social/get_phone_invite_award", InviteAward);
		h.On("social/get_share_sweet", ShareSweet);
	}

	/// <summary>
	/// Follows fid (and takes it off one's black list); replies the new relation. From a game's result list
	/// (forGame) the first follow of a player pays Data.FollowGameBean beans (reply "bean"). The followed player
	/// gets notice 3 (a new fan), and also notice 2 when it already followed the follower (now mutual).
	/// </summary>
	static JsonObject Follow(ApiRequest req, bool forGame)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var target);
		if (err != null)
			return err;
		if (target == me)
			return ApiRequest.Error(SocialResult.Self);
		if (SocialRules.Blocks(target, me))
			return ApiRequest.Error(SocialResult.Blocked);
		int bean = 0;
		if (!me.Follows.ContainsKey(target.Uid))
		{
			me.Follows[target.Uid] = DateTime.Now;
			me.Social.Black.Remove(target.Uid);
			target.Social.AddNotice(3);
			if (target.Follows.ContainsKey(me.Uid))
				target.Social.AddNotice(2);
			if (forGame && me.Social.FollowBeanPaid.Add(target.Uid))
			{
				bean = req.State.Data.FollowGameBean;
				me.Bean += bean;
			}
		}
		var reply = new JsonObject { ["relation"] = SocialRules.Relation(me, target) };
		if (forGame)
			reply["bean"] = bean;
		return ApiRequest.Ok(reply);
	}

	static JsonObject Unfollow(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var target);
		if (err != null)
			return err;
		me.Follows.Remove(target.Uid);
		return ApiRequest.Ok(new JsonObject { ["relation"] = SocialRules.Relation(me, target) });
	}

	/// <summary>Blocking someone ends the follows both ways.</summary>
	static JsonObject BlackAdd(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var target);
		if (err != null)
			return err;
		if (target == me)
			return ApiRequest.Error(SocialResult.Self);
		me.Social.Black.TryAdd(target.Uid, ApiRequest.Now);
		me.Follows.Remove(target.Uid);
		target.Follows.Remove(me.Uid);
		return ApiRequest.Ok();
	}

	static JsonObject BlackDel(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var target);
		if (err != null)
			return err;
		me.Social.Black.Remove(target.Uid);
		return ApiRequest.Ok();
	}

	/// <summary>A remark is kept for players one follows (the client asks to follow first); empty clears it.</summary>
	static JsonObject ChangeRemark(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var target);
		if (err != null)
			return err;
		if (!me.Follows.ContainsKey(target.Uid))
			return ApiRequest.Error(SocialResult.NotAllowed);
		string remark = req["remark"].Trim();
		if (remark.Length == 0)
			me.Social.Remarks.Remove(target.Uid);
		else
			me.Social.Remarks[target.Uid] = remark;
		return ApiRequest.Ok();
	}

	/// <summary>All remarks of the user as a table (UserInfoVo.OnRemarkResult): keys [uid, remark], one row each.</summary>
	static JsonObject RemarkList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var values = new JsonArray();
		foreach (var kv in me.Social.Remarks)
			values.Add(new JsonArray(kv.Key.ToString(), kv.Value));
		return ApiRequest.Ok(new JsonObject { ["keys"] = new JsonArray("uid", "remark"), ["values"] = values });
	}

	static JsonObject Counts(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var target);
		if (err != null)
			return err;
		return ApiRequest.Ok(new JsonObject
		{
			["follow_num"] = target.Follows.Count,
			["fans_num"] = req.State.FansNum(target),
			["enemy_num"] = target.Social.Rivals.Count,
			["blacklist_num"] = target.Social.Black.Count,
		});
	}

	/// <summary>sort_type 2 or 4: most stars first; 3 or 5: in a match or online first; else newest first.</summary>
	static IEnumerable<(User u, int time)> Sort(IEnumerable<(User u, int time)> rows, string sortType)
	{
		switch (sortType)
		{
			case "2": case "4":
				return rows.OrderByDescending(r => r.u.Star).ThenByDescending(r => r.time);
			case "3": case "5":
				return rows.OrderBy(r => SocialRules.ListStatus(r.u) == 0 ? 1 : 0).ThenByDescending(r => r.time);
			default:
				return rows.OrderByDescending(r => r.time);
		}
	}

	static JsonObject ListReply(int page, int total, JsonArray list) =>
		ApiRequest.Ok(new JsonObject { ["page"] = page, ["total"] = total, ["list"] = list });

	/// <summary>A row of the follow list and its search (RpFollowListItem).</summary>
	static JsonObject FollowRow(User me, User u, int time) => SocialRules.Head(u, new JsonObject
	{
		["fid"] = u.Uid.ToString(),
		["sex"] = u.Sex,
		["username"] = u.Username,
		["relation"] = SocialRules.Relation(me, u),
		["star"] = u.Star,
		["status"] = SocialRules.ListStatus(u),
		["time"] = time,
	});

	/// <summary>The users one follows, paged; is_both 1 (or "true"): only those who follow back.</summary>
	static JsonObject FollowList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		bool both = req["is_both"] == "1" || req["is_both"] == "true";
		var rows = Followed(req.State, me).Where(r => !both || r.u.Follows.ContainsKey(me.Uid)).ToList();
		int page = SocialRules.PageOf(req);
		var list = new JsonArray();
		foreach (var (u, time) in SocialRules.Page(Sort(rows, req["sort_type"]), page, PageSize))
			list.Add(FollowRow(me, u, time));
		return ListReply(page, rows.Count, list);
	}

	static IEnumerable<(User u, int time)> Followed(State state, User me) =>
		me.Follows.Select(kv => (state.Get(kv.Key), SocialRules.Unix(kv.Value))).Where(r => r.Item1 != null);

	/// <summary>The followed users whose name holds the text (all of them: the client pages the result itself).</summary>
	static JsonObject FollowSearch(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		string text = req["username"];
		var list = new JsonArray();
		foreach (var (u, time) in Followed(req.State, me).Where(r => r.u.Username.Contains(text, StringComparison.OrdinalIgnoreCase)).OrderByDescending(r => r.time))
			list.Add(FollowRow(me, u, time));
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	static JsonObject FansList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var rows = req.State.FansOf(me).Select(f => (f, SocialRules.Unix(f.Follows[me.Uid]))).ToList();
		int page = SocialRules.PageOf(req);
		var list = new JsonArray();
		foreach (var (u, _) in SocialRules.Page(Sort(rows, req["sort_type"]), page, PageSize))
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["fid"] = u.Uid.ToString(),
				["sex"] = u.Sex,
				["username"] = u.Username,
				["relation"] = SocialRules.Relation(me, u),
				["star"] = u.Star,
				["follow_num"] = u.Follows.Count,
				["fans_num"] = req.State.FansNum(u),
			}));
		return ListReply(page, rows.Count, list);
	}

	/// <summary>The players who killed the user; sort 1 (the default): most kills first.</summary>
	static JsonObject RivalList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var rivals = me.Social.Rivals.Select(kv => (u: req.State.Get(kv.Key), r: kv.Value)).Where(x => x.u != null).ToList();
		string sort = req["sort_type"];
		var rows = sort == "1" || sort == ""
			? rivals.OrderByDescending(x => x.r.Kills).ThenByDescending(x => x.r.Time).Select(x => (x.u, x.r.Time))
			: Sort(rivals.Select(x => (x.u, x.r.Time)), sort);
		int page = SocialRules.PageOf(req);
		var list = new JsonArray();
		foreach (var (u, _) in SocialRules.Page(rows, page, PageSize))
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["fid"] = u.Uid.ToString(),
				["sex"] = u.Sex,
				["username"] = u.Username,
				["kill_num"] = me.Social.Rivals[u.Uid].Kills,
				["relation"] = SocialRules.Relation(me, u),
				["status"] = SocialRules.RivalStatus(u),
			}));
		return ListReply(page, rivals.Count, list);
	}

	/// <summary>The black list, newest first (the rows are keyed "uid", not "fid").</summary>
	static JsonObject BlackList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var rows = me.Social.Black.Select(kv => (u: req.State.Get(kv.Key), time: kv.Value)).Where(x => x.u != null).ToList();
		int page = SocialRules.PageOf(req);
		var list = new JsonArray();
		foreach (var (u, time) in SocialRules.Page(rows.OrderByDescending(x => x.time), page, PageSize))
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["uid"] = u.Uid.ToString(),
				["sex"] = u.Sex,
				["username"] = u.Username,
				["time"] = time,
			}));
		return ListReply(page, rows.Count, list);
	}

	/// <summary>
	/// The unread notices (id, num), only those with a count; 6 (sign-in, which makes the lobby open the sign
	/// panel) while today is not signed, from the sign-in record.
	/// </summary>
	static JsonObject NotifyList(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var list = new JsonArray();
		foreach (var kv in me.Social.Notify.Where(kv => kv.Value > 0).OrderBy(kv => kv.Key))
			list.Add(new JsonObject { ["id"] = kv.Key, ["num"] = kv.Value });
		if (!me.SignDaysOf(DateTime.Today).Contains(DateTime.Today.Day))
			list.Add(new JsonObject { ["id"] = 6, ["num"] = 1 });
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>ids "3,7,9": those notices are read (6 lasts until today is signed); the reply lists them.</summary>
	static JsonObject ReadNotify(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		var ids = new JsonArray();
		foreach (string s in req["ids"].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			if (!int.TryParse(s, out int id))
				return ApiRequest.Error(Result.BadRequest);
			me.Social.Notify.Remove(id);
			ids.Add(new JsonObject { ["id"] = id });
		}
		return ids.Count == 0 ? ApiRequest.Error(Result.BadRequest) : ApiRequest.Ok(new JsonObject { ["ids"] = ids });
	}

	/// <summary>Users bound to one of the numbers (phone_list "a,b,c").</summary>
	static IEnumerable<(string phone, User u)> Registered(ApiRequest req)
	{
		foreach (string phone in req["phone_list"].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct())
			yield return (phone, req.State.Users.Values.FirstOrDefault(u => u.Phone == phone));
	}

	static JsonObject AddressAll(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		var list = new JsonArray();
		foreach (var (phone, u) in Registered(req).Where(x => x.u != null))
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["phone"] = phone,
				["uid"] = u.Uid.ToString(),
				["username"] = u.Username,
			}));
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	static bool Claimed(State state, string phone) => state.Users.Values.Any(u => u.Social.InviteClaims.Contains(phone));

	/// <summary>For each number: -1 nobody bound it yet, 0 its invite reward can be claimed, 1 it was claimed.</summary>
	static JsonObject AddressInvited(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		var list = new JsonArray();
		foreach (var (phone, u) in Registered(req))
			list.Add(new JsonObject { ["phone"] = phone, ["status"] = u == null ? -1 : Claimed(req.State, phone) ? 1 : 0 });
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>
	/// The reward for a friend who registered: the user bound to phone must be named username and not be the
	/// claimer, and each number pays once. The reward is Data.PhoneInviteAward; its sweets count as share sweets.
	/// </summary>
	static JsonObject InviteAward(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		string phone = req["phone"].Trim();
		var friend = phone.Length == 0 ? null : req.State.Users.Values.FirstOrDefault(u => u.Phone == phone && u.Username == req["username"]);
		if (friend == null)
			return ApiRequest.Error(SocialResult.InviteNotRegistered);
		if (friend == me)
			return ApiRequest.Error(SocialResult.InviteSelf);
		if (Claimed(req.State, phone))
			return ApiRequest.Error(SocialResult.InviteClaimed);
		me.Social.InviteClaims.Add(phone);
		foreach (var a in req.State.Data.PhoneInviteAward)
		{
			me.Give(a);
			if (a.Type == 2)
				AddShareSweet(me, a.Value);
		}
		return ApiRequest.Ok();
	}

	/// <summary>Invite sweets count as share sweets (User.ShareSweet*, as get_share_sweet reads them).</summary>
	static void AddShareSweet(User u, int n)
	{
		if (u.ShareSweetDay != DateTime.Today)
		{
			u.ShareSweetDay = DateTime.Today;
			u.ShareSweetToday = 0;
		}
		u.ShareSweetToday += n;
		u.ShareSweetAll += n;
	}

	static JsonObject ShareSweet(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		return ApiRequest.Ok(new JsonObject
		{
			["sweet_num_all"] = me.ShareSweetAll,
			["sweet_num_day"] = me.ShareSweetDay == DateTime.Today ? me.ShareSweetToday : 0,
		});
	}
}

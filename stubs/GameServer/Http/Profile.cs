// Stand-in for the game server's profile API: a player's home page
// info (by uid, name or number), head icon and head photo, intro text, likes (free ones a day, then paid
// with a bean) and who liked, invitation subscriptions, the voice intro, reports of a head photo or voice,
// and the game records: totals per mode, stars, the game log and the custom-room log. The picture and voice
// storage is not here: an upload brings the address it was stored under, which is kept. Every request
// needs the user's session.
using System.Text.Json.Nodes;

namespace GameServer.Http;

/// <summary>One custom-room game (RoomGame.Add records it for each player in it).</summary>
public sealed class RoomGame
{
	public string GameKey { get; set; } = "";
	public DateTime Time { get; set; }
	/// <summary>Seconds it lasted.</summary>
	public int TimeLen { get; set; }
	public int RoundSum { get; set; }
	/// <summary>The room's map (RoomMapNameConfig id).</summary>
	public int SceneId { get; set; }
	public List<RoomPlayer> Players { get; set; } = new List<RoomPlayer>();

	/// <summary>For the custom-room area: keeps the finished game in each of its players' room log.</summary>
	public void Add(State state)
	{
		foreach (var p in Players)
			state.Get(p.Uid)?.Social.RoomGames.Add(this);
	}
}

/// <summary>A player's result in a custom-room game.</summary>
public sealed class RoomPlayer
{
	public long Uid { get; set; }
	/// <summary>URL-escaped, as the game sends names.</summary>
	public string Nickname { get; set; } = "";
	public int Rank { get; set; }
	public int Score { get; set; }
	/// <summary>The points the rounds added (the room's round_add_score): the log shows Score minus these as the gain.</summary>
	public int RoundAddScoreSum { get; set; }
	public int KillNum { get; set; }
	public int DieNum { get; set; }
}

public sealed class ProfileApi
{
	/// <summary>Preset head icons (HeadIconsPopPanel's six).</summary>
	const int HeadIcons = 6;
	/// <summary>Rows per page of the like lists (PcLikePage counts 10 a page).</summary>
	const int LikePageSize = 10;
	/// <summary>Games in the game log and the room log.</summary>
	const int LogSize = 20;
	/// <summary>GameRecord.Type of online advanced and team games (as PcGameLogListItem shows them).</summary>
	const int MeleeGame = 3, TeamGame = 5;

	public ProfileApi(Server server)
	{
		var h = server.Http;
		h.On("social/get_homepage_info_by_uid", req => HomeInfo(req, req.State.Get(req["fid"])));
		h.On("social/get_homepage_info_by_username", InfoByName);
		h.On("social/get_homepage_info_by_number", req => HomeInfo(req, ByPpid(req.State, req["fppid"])));
		h.On("social/head_image_info", HeadImageInfo);
		h.On("social/change_head", ChangeHead);
		h.On("social/use_head_image", UseHeadImage);
		h.On("social/head_image_upload", UploadHeadImage);
		h.On("social/head_image_report", req => Report(req, "head"));
		h.On("social/head_image_report_status", req => ReportStatus(req, "head"));
		h.On("social/change_intro", ChangeIntro);
		h.On("social/like_day_free_times", FreeLikes);
		h.On("social/like_add", LikeAdd);
		h.On("social/get_like_list_for_all", req => LikeList(req, DateTime.MinValue));
		h.On("social/get_like_list_for_week", req => LikeList(req, SocialRules.WeekStart));
		h.On("social/get_subscribe_status", req => Subscribe(req, null));
		h.On("social/add_subscribe", req => Subscribe(req, true));
		h.On("social/del_subscribe", req => Subscribe(req, false));
		h.On("social/intro_voice_upload", UploadVoice);
		h.On("social/intro_voice_info", VoiceInfo);
		h.On("social/intro_voice_play", PlayVoice);
		h.On("social/intro_voice_report", req => Report(req, "voice"));
		h.On("social/intro_voice_report_status", req => ReportStatus(req, "voice"));
		h.On("social/game_single_data", req => ModeData(req, BattleApi.SingleGame));
		h.On("social/game_melee_data", req => ModeData(req, MeleeGame));
		h.On("social/game_team_data", TeamData);
		h.On("social/game_star", GameStar);
		h.On("social/get_game_log_list", GameLog);
		h.On("social/get_game_room_log_list", RoomLog);
		h.On("social/get_game_room_log_list_for_round", RoomLogPlayers);
	}

	static User ByPpid(State state, string ppid) =>
		int.TryParse(ppid, out int n) ? state.Users.Values.FirstOrDefault(u => u.Ppid == n) : null;

	/// <summary>The home page of u as UserInfoVo.ParseJson reads it; relation is the asker's to u.</summary>
	static JsonObject HomeInfo(ApiRequest req, User u)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		if (u == null)
			return ApiRequest.Error(Result.NoUser);
		var s = u.Social;
		return ApiRequest.Ok(SocialRules.Head(u, new JsonObject
		{
			["fid"] = u.Uid.ToString(),
			["real_uid"] = u.Uid.ToString(),
			["username"] = u.Username,
			["sex"] = u.Sex,
			["age"] = u.Age,
			["star"] = u.Star,
			["ppid"] = u.Ppid,
			["intro"] = s.Intro,
			["intro_voice"] = s.VoiceSeconds,
			["intro_voice_version"] = s.VoiceVersion,
			["intro_voice_play_num"] = s.VoicePlays,
			["like_num"] = u.Likes.Count,
			["fans_num"] = req.State.FansNum(u),
			["follow_num"] = u.Follows.Count,
			["relation"] = u == me ? 0 : SocialRules.Relation(me, u),
		}));
	}

	/// <summary>The player of that name; a name nobody has that is a number finds the player of that number (泡泡号).</summary>
	static JsonObject InfoByName(ApiRequest req)
	{
		string name = req["fusername"].Trim();
		var u = req.State.Users.Values.FirstOrDefault(x => x.Username == name) ?? ByPpid(req.State, name);
		return HomeInfo(req, u);
	}

	static JsonObject HeadImageInfo(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		return err ?? ApiRequest.Ok(new JsonObject { ["head_image"] = u.HeadImage, ["head_image_version"] = u.HeadImageVersion });
	}

	/// <summary>A preset icon 1-6; a head photo in use (head_image 1) stays uploaded but unused (2).</summary>
	static JsonObject ChangeHead(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("head", out int head) || head < 1 || head > HeadIcons)
			return ApiRequest.Error(Result.BadRequest);
		me.Head = head;
		if (me.HeadImage == 1)
			me.HeadImage = 2;
		return ApiRequest.Ok(new JsonObject { ["head"] = head });
	}

	/// <summary>Uses the uploaded head photo again (head_image 2 → 1); without one there is nothing to use.</summary>
	static JsonObject UseHeadImage(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		if (me.HeadImage == 0)
			return ApiRequest.Error(SocialResult.NotAllowed);
		me.HeadImage = 1;
		return ApiRequest.Ok();
	}

	/// <summary>A new head photo stored under head_image_url: in use, at a new version (its old copies are stale).</summary>
	static JsonObject UploadHeadImage(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		string url = req["head_image_url"].Trim();
		if (url.Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		me.Social.HeadImageUrl = url;
		me.HeadImage = 1;
		me.HeadImageVersion++;
		return ApiRequest.Ok(new JsonObject { ["head_image_version"] = me.HeadImageVersion });
	}

	/// <summary>Reports fid's head photo or voice (kind) with the reason in content; once each, not one's own.</summary>
	static JsonObject Report(ApiRequest req, string kind)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var u);
		if (err != null)
			return err;
		if (u == me)
			return ApiRequest.Error(SocialResult.Self);
		if (kind == "head" ? u.HeadImage == 0 : u.Social.VoiceVersion == 0)
			return ApiRequest.Error(SocialResult.NotFound);
		return SocialRules.Report(me, kind + ":" + u.Uid, req["content"]);
	}

	static JsonObject ReportStatus(ApiRequest req, string kind)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var u);
		return err ?? SocialRules.ReportStatus(me, kind + ":" + u.Uid);
	}

	static JsonObject ChangeIntro(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		me.Social.Intro = req["intro"];
		return ApiRequest.Ok();
	}

	/// <summary>Free likes me may still give u today (none for oneself).</summary>
	static int FreeLeft(State state, User me, User u) =>
		u == me ? 0 : Math.Max(0, state.Data.FreeLikesPerDay - me.Social.FreeLikes.GetValueOrDefault((u.Uid, DateTime.Today)));

	static JsonObject FreeLikes(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var u);
		return err ?? ApiRequest.Ok(new JsonObject { ["free_num"] = FreeLeft(req.State, me, u) });
	}

	/// <summary>
	/// Likes fid: type 1 spends a free like of the day (Data.FreeLikesPerDay for each player), type 2 costs one
	/// gold bean (LikeButton.RequestLike takes one off locally). Replies the free likes left.
	/// </summary>
	static JsonObject LikeAdd(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var u);
		if (err != null)
			return err;
		if (u == me)
			return ApiRequest.Error(SocialResult.Self);
		if (SocialRules.Blocks(u, me))
			return ApiRequest.Error(SocialResult.Blocked);
		switch (req["type"])
		{
			case "1":
				if (FreeLeft(req.State, me, u) <= 0)
					return ApiRequest.Error(SocialResult.NoFreeLike);
				var key = (u.Uid, DateTime.Today);
				me.Social.FreeLikes[key] = me.Social.FreeLikes.GetValueOrDefault(key) + 1;
				break;
			case "2":
				if (me.Bean < 1)
					return ApiRequest.Error(SocialResult.NotEnoughBean);
				me.Bean--;
				break;
			default:
				return ApiRequest.Error(Result.BadRequest);
		}
		u.Likes.Add(new Like { From = me.Uid, Time = DateTime.Now });
		return ApiRequest.Ok(new JsonObject { ["free_num"] = FreeLeft(req.State, me, u) });
	}

	/// <summary>
	/// Who liked fid since from (this week or ever), most likes first, a page of 10: like_num is fid's likes in
	/// all (the page shows it as the player's count), user_num the likers in the period.
	/// </summary>
	static JsonObject LikeList(ApiRequest req, DateTime from)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		if (err != null)
			return err;
		var likers = u.Likes.Where(l => l.Time >= from).GroupBy(l => l.From)
			.Select(g => (who: req.State.Get(g.Key), n: g.Count(), last: g.Max(l => l.Time)))
			.Where(x => x.who != null)
			.OrderByDescending(x => x.n).ThenByDescending(x => x.last).ToList();
		int page = SocialRules.PageOf(req);
		var likes = new JsonArray();
		foreach (var (who, n, _) in SocialRules.Page(likers, page, LikePageSize))
			likes.Add(SocialRules.Head(who, new JsonObject
			{
				["uid"] = who.Uid.ToString(),
				["username"] = who.Username,
				["like_num"] = n,
			}));
		return ApiRequest.Ok(new JsonObject
		{
			["like_num"] = u.Likes.Count,
			["page"] = page,
			["user_num"] = likers.Count,
			["likes"] = likes,
		});
	}

	/// <summary>The subscription to fid's invitations: set (true), cleared (false) or asked (null); status 1 subscribed.</summary>
	static JsonObject Subscribe(ApiRequest req, bool? set)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var u);
		if (err != null)
			return err;
		if (set == true && u == me)
			return ApiRequest.Error(SocialResult.Self);
		if (set == true)
			me.Social.Subscribes.Add(u.Uid);
		else if (set == false)
			me.Social.Subscribes.Remove(u.Uid);
		return ApiRequest.Ok(new JsonObject { ["status"] = me.Social.Subscribes.Contains(u.Uid) ? 1 : 0 });
	}

	/// <summary>A new voice intro of intro_voice seconds stored under intro_voice_url: a new version, no plays yet.</summary>
	static JsonObject UploadVoice(ApiRequest req)
	{
		var me = req.User;
		if (me == null)
			return ApiRequest.Error(Result.BadSession);
		string url = req["intro_voice_url"].Trim();
		if (!req.TryInt("intro_voice", out int seconds) || seconds <= 0 || url.Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		var s = me.Social;
		s.VoiceSeconds = seconds;
		s.VoiceUrl = url;
		s.VoiceVersion++;
		s.VoicePlays = 0;
		return ApiRequest.Ok();
	}

	static JsonObject VoiceInfo(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		if (err != null)
			return err;
		var s = u.Social;
		return ApiRequest.Ok(new JsonObject
		{
			["intro_voice"] = s.VoiceSeconds,
			["intro_voice_version"] = s.VoiceVersion,
			["intro_voice_play_num"] = s.VoicePlays,
		});
	}

	/// <summary>A play of fid's voice intro by someone else counts.</summary>
	static JsonObject PlayVoice(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out var me, out var u);
		if (err != null)
			return err;
		if (u.Social.VoiceVersion == 0)
			return ApiRequest.Error(SocialResult.NotFound);
		if (u != me)
			u.Social.VoicePlays++;
		return ApiRequest.Ok();
	}

	/// <summary>Days on which one of u's games of the type had the best score of all players' games of that type.</summary>
	static int TodayBestSum(State state, User u, int type)
	{
		var best = new Dictionary<DateTime, (long uid, int score)>();
		foreach (var p in state.Users.Values)
			foreach (var g in p.Games.Where(g => g.Type == type))
				if (!best.TryGetValue(g.Time.Date, out var b) || g.Score > b.score)
					best[g.Time.Date] = (p.Uid, g.Score);
		return best.Values.Count(b => b.uid == u.Uid);
	}

	static int Max(IEnumerable<GameRecord> games, Func<GameRecord, int> f) => games.Select(f).DefaultIfEmpty(0).Max();

	/// <summary>Totals of fid's games of one mode (single-player: with its best stars, beans and sweets).</summary>
	static JsonObject ModeData(ApiRequest req, int type)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		if (err != null)
			return err;
		var games = u.Games.Where(g => g.Type == type).ToList();
		var o = new JsonObject
		{
			["play_sum"] = games.Count,
			["win_sum"] = games.Count(g => g.IsWin),
			["round_score_max"] = Max(games, g => g.Score),
			["round_multi_kill_max"] = Max(games, g => g.MultiKillMax),
			["round_kill_max"] = Max(games, g => g.KillNum),
			["mvp_sum"] = games.Count(g => g.IsMvp),
			["super_god_sum"] = games.Count(g => g.IsSuperGod),
			["today_best_sum"] = TodayBestSum(req.State, u, type),
			["kill_sum"] = games.Sum(g => g.KillNum),
			["die_sum"] = games.Sum(g => g.DieNum),
			["help_sum"] = games.Sum(g => g.HelpNum),
			["prop_sum"] = games.Sum(g => g.PropNum),
			["score_sum"] = games.Sum(g => g.Score),
		};
		if (type == BattleApi.SingleGame)
		{
			o["star_max"] = Math.Max(u.Star, Max(games, g => g.NewStar));
			o["bean"] = u.Bean;
			o["sweet"] = u.Sweet;
		}
		return ApiRequest.Ok(o);
	}

	/// <summary>Totals of fid's team games. The record holds the player's own score only, so the team's best is the best of those.</summary>
	static JsonObject TeamData(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		if (err != null)
			return err;
		var games = u.Games.Where(g => g.Type == TeamGame).ToList();
		return ApiRequest.Ok(new JsonObject
		{
			["play_sum"] = games.Count,
			["win_sum"] = games.Count(g => g.IsWin),
			["team_score_max"] = Max(games, g => g.Score),
			["score_max"] = Max(games, g => g.Score),
			["mvp_sum"] = games.Count(g => g.IsMvp),
			["super_god_sum"] = games.Count(g => g.IsSuperGod),
			["kill_max"] = Max(games, g => g.KillNum),
			["multi_kill_max"] = Max(games, g => g.MultiKillMax),
			["help_max"] = Max(games, g => g.HelpNum),
			["kill_sum"] = games.Sum(g => g.KillNum),
			["die_sum"] = games.Sum(g => g.DieNum),
			["help_sum"] = games.Sum(g => g.HelpNum),
			["today_best_sum"] = TodayBestSum(req.State, u, TeamGame),
		});
	}

	static JsonObject GameStar(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		return err ?? ApiRequest.Ok(new JsonObject { ["uid"] = u.Uid.ToString(), ["star"] = u.Star });
	}

	/// <summary>fid's latest games of every mode, newest first.</summary>
	static JsonObject GameLog(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		if (err != null)
			return err;
		var list = new JsonArray();
		foreach (var g in u.Games.OrderByDescending(g => g.Time).Take(LogSize))
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["fid"] = u.Uid.ToString(),
				["nickname"] = g.Nickname,
				["time"] = SocialRules.Unix(g.Time),
				["type"] = g.Type,
				["rank"] = g.Rank,
				["score"] = g.Score,
				["kill_num"] = g.KillNum,
				["die_num"] = g.DieNum,
				["bean"] = g.Bean,
			}));
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>fid's latest custom-room games with fid's result in each, newest first.</summary>
	static JsonObject RoomLog(ApiRequest req)
	{
		var err = SocialRules.MeAndTarget(req, out _, out var u);
		if (err != null)
			return err;
		var list = new JsonArray();
		foreach (var g in u.Social.RoomGames.OrderByDescending(g => g.Time).Take(LogSize))
		{
			var p = g.Players.First(x => x.Uid == u.Uid);
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["game_key"] = g.GameKey,
				["uid"] = u.Uid.ToString(),
				["nickname"] = p.Nickname,
				["time"] = SocialRules.Unix(g.Time),
				["time_len"] = g.TimeLen,
				["round_sum"] = g.RoundSum,
				["round_user_sum"] = g.Players.Count,
				["scene_id"] = g.SceneId,
				["rank"] = p.Rank,
				["score"] = p.Score,
				["round_add_score_sum"] = p.RoundAddScoreSum,
			}));
		}
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>The players of the room game game_key, by rank.</summary>
	static JsonObject RoomLogPlayers(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		var g = req.State.Users.Values.SelectMany(x => x.Social.RoomGames).FirstOrDefault(x => x.GameKey == req["game_key"]);
		if (g == null)
			return ApiRequest.Error(SocialResult.NotFound);
		var list = new JsonArray();
		foreach (var p in g.Players.OrderBy(x => x.Rank))
		{
			var u = req.State.Get(p.Uid);
			if (u == null)
				continue;
			list.Add(SocialRules.Head(u, new JsonObject
			{
				["uid"] = u.Uid.ToString(),
				["username"] = u.Username,
				["nickname"] = p.Nickname,
				["sex"] = u.Sex,
				["rank"] = p.Rank,
				["score"] = p.Score,
				["round_add_score_sum"] = p.RoundAddScoreSum,
				["kill_num"] = p.KillNum,
				["die_num"] = p.DieNum,
			}));
		}
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}
}

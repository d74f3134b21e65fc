// Stand-in for the game server's system mail (social/*mail_sys*): the mails seeded in data.json, platform
// mails for every user and user mails for one user (uid 0: each user), each with its template id
// (the game's MailContentConfig) and awards. Per user: read, claimed (its awards added to what the
// user owns, and the mail gone from the list, as the client drops it), deleted. A mail is shown
// until it ends, is claimed or is deleted.
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class MailApi
{
	/// <summary>The mail's awards were claimed before (奖励已经领取过了).</summary>
	public const int AlreadyClaimed = 20021;

	readonly int started = ApiRequest.Now;

	public MailApi(Server server)
	{
		server.Http.On("social/get_mail_sys_list", List);
		server.Http.On("social/read_mail_sys_platform", req => Read(req, true));
		server.Http.On("social/read_mail_sys_user", req => Read(req, false));
		server.Http.On("social/award_mail_sys_platform", req => ClaimOne(req, true));
		server.Http.On("social/award_mail_sys_user", req => ClaimOne(req, false));
		server.Http.On("social/del_mail_sys_platform", req => DeleteOne(req, true));
		server.Http.On("social/del_mail_sys_user", req => DeleteOne(req, false));
		server.Http.On("social/award_mail_sys_list", ClaimAll);
		server.Http.On("social/del_mail_sys_list", DeleteRead);
	}

	/// <summary>Seeded create_time: above 0 a unix time, else seconds from the server's start (0 = at start).</summary>
	int Created(Mail m) => m.CreateTime > 0 ? m.CreateTime : started + m.CreateTime;

	int Ends(Mail m) => m.Days > 0 ? Created(m) + m.Days * 86400 : 0;

	static Dictionary<int, MailState> States(User u, bool platform) => platform ? u.PlatformMails : u.UserMails;

	static MailState StateOf(User u, bool platform, int id)
	{
		var states = States(u, platform);
		if (!states.TryGetValue(id, out var s))
			states[id] = s = new MailState();
		return s;
	}

	/// <summary>The user's mails of one kind that are shown: addressed to the user, begun, not ended, not claimed, not deleted.</summary>
	IEnumerable<Mail> Box(ApiRequest req, User u, bool platform)
	{
		var seed = platform ? req.State.Data.Mails.Platform : req.State.Data.Mails.User;
		int now = ApiRequest.Now;
		foreach (var m in seed)
		{
			if (!platform && m.Uid != 0 && m.Uid != u.Uid) continue;
			if (Created(m) > now || Ends(m) != 0 && Ends(m) <= now) continue;
			var s = States(u, platform).GetValueOrDefault(m.MailId);
			if (s != null && (s.Claimed || s.Deleted)) continue;
			yield return m;
		}
	}

	Mail Find(ApiRequest req, User u, bool platform, int id) => Box(req, u, platform).FirstOrDefault(m => m.MailId == id);

	JsonObject List(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		return ApiRequest.Ok(new JsonObject
		{
			["mail_sys_platform_list"] = Items(req, user, true),
			["mail_sys_user_list"] = Items(req, user, false),
		});
	}

	/// <summary>The fields MailListItemVO.Change reads; awards as ActivityAwardVO.Change reads them.</summary>
	JsonArray Items(ApiRequest req, User u, bool platform)
	{
		var list = new JsonArray();
		int now = ApiRequest.Now;
		foreach (var m in Box(req, u, platform))
		{
			var award = new JsonArray();
			foreach (var a in m.Award)
				award.Add(new JsonObject
				{
					["type"] = a.Type,
					["value"] = a.Value,
					["start_time"] = now,
					["end_time"] = a.Days > 0 ? now + a.Days * 86400 : 0,
				});
			list.Add(new JsonObject
			{
				["mail_id"] = m.MailId,
				["type"] = m.Type,
				["template_id"] = m.TemplateId,
				["award"] = award,
				["status"] = States(u, platform).GetValueOrDefault(m.MailId)?.Read == true ? 1 : 0,
				["create_time"] = Created(m),
				["end_time"] = Ends(m),
			});
		}
		return list;
	}

	JsonObject Read(ApiRequest req, bool platform)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("mail_id", out int id) || Find(req, user, platform, id) == null)
			return ApiRequest.Error(Result.BadRequest);
		StateOf(user, platform, id).Read = true;
		return ApiRequest.Ok(new JsonObject { ["mail_id"] = id });
	}

	/// <summary>Gives the mail's awards once; the mail is then read and no longer listed. A second claim gets 20021.</summary>
	JsonObject ClaimOne(ApiRequest req, bool platform)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("mail_id", out int id))
			return ApiRequest.Error(Result.BadRequest);
		if (States(user, platform).GetValueOrDefault(id)?.Claimed == true)
			return ApiRequest.Error(AlreadyClaimed);
		var mail = Find(req, user, platform, id);
		if (mail == null || mail.Award.Count == 0)
			return ApiRequest.Error(Result.BadRequest);
		Claim(user, platform, mail);
		return ApiRequest.Ok();
	}

	static void Claim(User u, bool platform, Mail m)
	{
		Tables.Give(u, m.Award);
		var s = StateOf(u, platform, m.MailId);
		s.Read = true;
		s.Claimed = true;
	}

	/// <summary>Deletes a shown mail that holds no unclaimed award.</summary>
	JsonObject DeleteOne(ApiRequest req, bool platform)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("mail_id", out int id))
			return ApiRequest.Error(Result.BadRequest);
		var mail = Find(req, user, platform, id);
		if (mail == null || mail.Award.Count > 0)
			return ApiRequest.Error(Result.BadRequest);
		StateOf(user, platform, id).Deleted = true;
		return ApiRequest.Ok();
	}

	/// <summary>Claims each listed mail that is shown and has awards; answers the ids claimed.</summary>
	JsonObject ClaimAll(ApiRequest req)
	{
		return ForEachListed(req, (user, platform, mail) =>
		{
			if (mail.Award.Count == 0)
				return false;
			Claim(user, platform, mail);
			return true;
		});
	}

	/// <summary>Deletes each listed mail that is shown, read and holds no award; answers the ids deleted.</summary>
	JsonObject DeleteRead(ApiRequest req)
	{
		return ForEachListed(req, (user, platform, mail) =>
		{
			var s = States(user, platform).GetValueOrDefault(mail.MailId);
			if (s == null || !s.Read || mail.Award.Count > 0)
				return false;
			s.Deleted = true;
			return true;
		});
	}

	/// <summary>mail_id_platform_list / mail_id_user_list: comma-separated ids ("" = none); the reply lists those the action was done to.</summary>
	JsonObject ForEachListed(ApiRequest req, Func<User, bool, Mail, bool> action)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var ids = new Dictionary<bool, List<int>>();
		foreach (bool platform in new[] { true, false })
		{
			ids[platform] = new List<int>();
			foreach (string part in req[platform ? "mail_id_platform_list" : "mail_id_user_list"].Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				if (!int.TryParse(part.Trim(), out int id))
					return ApiRequest.Error(Result.BadRequest);
				ids[platform].Add(id);
			}
		}
		var done = new Dictionary<bool, JsonArray> { [true] = new JsonArray(), [false] = new JsonArray() };
		foreach (bool platform in new[] { true, false })
			foreach (int id in ids[platform].Distinct())
			{
				var mail = Find(req, user, platform, id);
				if (mail != null && action(user, platform, mail))
					done[platform].Add(id);
			}
		return ApiRequest.Ok(new JsonObject
		{
			["mail_id_platform_list"] = done[true],
			["mail_id_user_list"] = done[false],
		});
	}
}

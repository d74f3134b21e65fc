// Stand-in for the game server's share and activity API (the share sweets are Http/Relation.cs's): gift codes
// (data.json, each usable once), the timed activities (data.json: a daily stock, one award a day per
// user after a wait), the sign activities of ActivityOpenConfig / ActivityAwardConfig (days signed in
// the activity's time, awards at need_days), and the short-link service the game asks for its share
// link (NetworkUpdater.HttpReqShortUrl, mapped here through UNITY_URL_MAP).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class ShareApi
{
	/// <summary>Award taken already (奖励已经领取过了).</summary>
	const int TakenAlready = 20021;
	/// <summary>Gift code used already (奖励已经被领取过了).</summary>
	const int CodeUsed = 20054;
	/// <summary>Outside the activity's time (活动已结束).</summary>
	const int Ended = 20070;
	/// <summary>Today's stock is gone (奖励已被领完，请明天再来).</summary>
	const int NoneLeft = 20073;

	sealed record SignActivity(int Start, int End, List<int> AwardIds);

	/// <summary>ActivityOpenConfig by type.</summary>
	readonly Dictionary<int, SignActivity> signActivities = new Dictionary<int, SignActivity>();
	/// <summary>ActivityAwardConfig: need_days by activity id.</summary>
	readonly Dictionary<int, int> needDays = new Dictionary<int, int>();
	readonly HashSet<string> usedCodes = new HashSet<string>();
	/// <summary>Awards of each timed activity taken on a day, by everybody.</summary>
	readonly Dictionary<(int Id, DateTime Day), int> taken = new Dictionary<(int, DateTime), int>();

	public ShareApi(Server server)
	{
		foreach (var r in Tables.Rows(server, "online_config/ActivityOpenConfig"))
			signActivities[r.Int("type")] = new SignActivity(r.Time("start_time"), r.Time("end_time"), r.List("activity_id_list").Select(int.Parse).ToList());
		foreach (var r in Tables.Rows(server, "online_config/ActivityAwardConfig"))
			needDays[r.Int("activity_id")] = r.Int("need_days");

		var http = server.Http;
		http.On("social/exchange_gift_card", ExchangeGiftCard);
		http.On("social/activity_list", ActivityList);
		http.On("social/activity_apply", ActivityApply);
		http.On("social/activity_award", ActivityAward);
		http.On("social/sign_award_list", SignAwardList);
		http.On("social/sign_award_apply", SignAwardApply);
		http.On("social/sign_award", SignAward);
		// GET http://api.t.sina.com.cn/short_url/shorten.json?source=…&url_long=… (data.json url_map "…sina…": "sina/")
		http.On("sina/short_url/shorten.json", ShortenUrl);
	}

	JsonObject ExchangeGiftCard(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		string code = req["card_code"].Trim();
		var card = req.State.Data.GiftCodes.FirstOrDefault(c => c.Code == code);
		if (card == null)
			return ApiRequest.Error(Result.BadRequest);
		if (!usedCodes.Add(code))
			return ApiRequest.Error(CodeUsed);
		return ApiRequest.Ok(new JsonObject { ["award"] = Tables.Give(user, card.Award) });
	}

	/// <summary>The activities of the user's channel that have not ended (ActivityVO).</summary>
	static JsonObject ActivityList(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		var list = new JsonArray();
		foreach (var a in req.State.Data.Activities)
			if (a.End > DateTime.Now && (a.Platforms.Count == 0 || a.Platforms.Contains(req["platform"])))
				list.Add(new JsonObject
				{
					["id"] = a.Id,
					["type"] = a.Type,
					["subtype"] = a.Subtype,
					["desc"] = a.Desc,
					["start_time"] = Tables.Unix(a.Start),
					["end_time"] = Tables.Unix(a.End),
				});
		return ApiRequest.Ok(new JsonObject { ["list"] = list });
	}

	/// <summary>The user's state of one activity today (ActivityInfoVO); the first ask of the day starts its wait.</summary>
	JsonObject ActivityApply(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var a = FindActivity(req);
		if (a == null)
			return ApiRequest.Error(Result.BadRequest);
		if (!Running(a))
			return ApiRequest.Error(Ended);
		int now = ApiRequest.Now;
		var award = new JsonArray(a.Award.Select(w => (JsonNode)Tables.Json(w, now)).ToArray());
		return ApiRequest.Ok(new JsonObject
		{
			["id"] = a.Id,
			["type"] = a.Type,
			["subtype"] = a.Subtype,
			["desc"] = a.Desc,
			["start_time"] = Tables.Unix(a.Start),
			["end_time"] = Tables.Unix(a.End),
			["left"] = Left(a),
			["sum"] = a.Sum,
			["status"] = user.ActivityTaken.GetValueOrDefault(a.Id) == DateTime.Today ? 1 : 0,
			["left_time"] = WaitLeft(user, a, now),
			["award"] = award,
		});
	}

	/// <summary>Takes today's award of an activity; the reply names its subtype (also when it has ended).</summary>
	JsonObject ActivityAward(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var a = FindActivity(req);
		if (a == null)
			return ApiRequest.Error(Result.BadRequest);
		if (!Running(a))
			return new JsonObject { ["result"] = Ended, ["subtype"] = a.Subtype };
		if (user.ActivityTaken.GetValueOrDefault(a.Id) == DateTime.Today)
			return ApiRequest.Error(TakenAlready);
		if (WaitLeft(user, a, ApiRequest.Now) > 0)
			return ApiRequest.Error(Result.BadRequest);
		if (Left(a) <= 0)
			return ApiRequest.Error(NoneLeft);
		taken[(a.Id, DateTime.Today)] = taken.GetValueOrDefault((a.Id, DateTime.Today)) + 1;
		user.ActivityTaken[a.Id] = DateTime.Today;
		Tables.Give(user, a.Award);
		return ApiRequest.Ok(new JsonObject { ["subtype"] = a.Subtype });
	}

	static TimedActivity FindActivity(ApiRequest req) =>
		req.TryInt("id", out int id) ? req.State.Data.Activities.FirstOrDefault(a => a.Id == id) : null;

	static bool Running(TimedActivity a) => DateTime.Now >= a.Start && DateTime.Now < a.End;

	int Left(TimedActivity a) => Math.Max(0, a.Sum - taken.GetValueOrDefault((a.Id, DateTime.Today)));

	/// <summary>Seconds until the user may take today's award: WaitSeconds from the first ask of the day.</summary>
	static int WaitLeft(User user, TimedActivity a, int now)
	{
		if (!user.ActivitySeen.TryGetValue(a.Id, out var seen) || seen.Day != DateTime.Today)
			user.ActivitySeen[a.Id] = seen = (DateTime.Today, now);
		return Math.Max(0, seen.Time + a.WaitSeconds - now);
	}

	/// <summary>Days signed in the sign activity of this type, and its awards taken (Activity2Panel, ActivityCtrl).</summary>
	JsonObject SignAwardList(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("type", out int type) || !signActivities.TryGetValue(type, out var act))
			return ApiRequest.Error(Result.BadRequest);
		var list = new JsonArray();
		foreach (int id in act.AwardIds.Where(user.SignActivityTaken.Contains))
			list.Add(new JsonObject { ["activity_id"] = id });
		return ApiRequest.Ok(new JsonObject { ["sign_num"] = SignNum(user, type), ["activity_id_list"] = list });
	}

	/// <summary>Counts today in the sign activity, once the user has signed today (SignPanel sends it after signing).</summary>
	JsonObject SignAwardApply(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var today = DateTime.Today;
		if (!req.TryInt("type", out int type) || !signActivities.TryGetValue(type, out var act)
			|| !req.TryInt("day", out int day) || day != today.Day || !user.SignDaysOf(today).Contains(day))
			return ApiRequest.Error(Result.BadRequest);
		if (!SignRunning(act))
			return ApiRequest.Error(Ended);
		if (!user.SignActivityDays.TryGetValue(type, out var days))
			user.SignActivityDays[type] = days = new List<DateTime>();
		if (!days.Contains(today))
			days.Add(today);
		return ApiRequest.Ok();
	}

	/// <summary>An award of the sign activity, once, when its need_days are signed.</summary>
	JsonObject SignAward(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("type", out int type) || !signActivities.TryGetValue(type, out var act)
			|| !req.TryInt("activity_id", out int id) || !act.AwardIds.Contains(id) || !needDays.TryGetValue(id, out int need))
			return ApiRequest.Error(Result.BadRequest);
		if (!SignRunning(act))
			return ApiRequest.Error(Ended);
		if (user.SignActivityTaken.Contains(id))
			return ApiRequest.Error(TakenAlready);
		if (SignNum(user, type) < need)
			return ApiRequest.Error(Result.BadRequest);
		user.SignActivityTaken.Add(id);
		return ApiRequest.Ok(new JsonObject { ["award"] = Tables.Give(user, req.State.Data.SignActivityAward.GetValueOrDefault(id) ?? new List<Award>()) });
	}

	static int SignNum(User user, int type) => user.SignActivityDays.GetValueOrDefault(type)?.Count ?? 0;

	static bool SignRunning(SignActivity act) => ApiRequest.Now > act.Start && ApiRequest.Now < act.End;

	/// <summary>The shortener's answer: [{url_short, url_long, type}], the short link made from the long one (the same
	/// long link always gets the same short one).</summary>
	static JsonNode ShortenUrl(ApiRequest req)
	{
		string longUrl = req["url_long"];
		if (longUrl.Length == 0)
			return ApiRequest.Error(Result.BadRequest);
		const string digits = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
		ulong n = BitConverter.ToUInt64(MD5.HashData(Encoding.UTF8.GetBytes(longUrl)), 0);
		var code = new StringBuilder();
		for (int i = 0; i < 8; i++, n /= 62)
			code.Append(digits[(int)(n % 62)]);
		return new JsonArray(new JsonObject
		{
			["url_short"] = req.State.Data.ShortUrlHost + code,
			["url_long"] = longUrl,
			["type"] = 0,
		});
	}
}

// Stand-in for the game server's daily sign-in: the month's days and their awards (SignConfig), the
// streak chests (SignAccumulativeAwardCofing), sign today for free or make up a missed day of this
// month for money. "Today" is the server clock's local date.
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class SignApi
{
	const int NotEnoughBean = 20010;
	const int NotEnoughSweet = 20011;
	/// <summary>That day is signed already (今天已经签到过了).</summary>
	const int SignedAlready = 20020;
	/// <summary>The chest was taken already (奖励已经领取过了).</summary>
	const int TakenAlready = 20021;

	/// <summary>Per month, per day: the make-up currency (2 sweet, else bean) and the awards.</summary>
	readonly Dictionary<(int Month, int Day), (int CostType, List<Award> Awards)> days = new();
	/// <summary>Per month, per chest id: the signed days it needs and its awards.</summary>
	readonly Dictionary<(int Month, int Id), (int SignDays, List<Award> Awards)> chests = new();

	public SignApi(Server server)
	{
		foreach (var r in Tables.Rows(server, "SignConfig"))
			days[(r.Int("month"), r.Int("Id"))] = (r.Int("CostType"), Tables.Awards(r["awards"]));
		foreach (var r in Tables.Rows(server, "SignAccumulativeAwardCofing"))
			chests[(r.Int("month"), r.Int("Id"))] = (r.Int("SignDays"), Tables.Awards(r["awards"]));
		server.Http.On("social/get_sign_info", GetSignInfo);
		server.Http.On("social/sign_for_month", Sign);
		server.Http.On("social/get_sign_accumulative_award", GetAccumulativeAward);
	}

	/// <summary>The month's record (SignPanel): days signed, streak, chests taken and the make-up price.</summary>
	static JsonObject GetSignInfo(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var today = DateTime.Today;
		var signed = user.SignDaysOf(today);
		var dayList = new JsonArray();
		foreach (int d in signed.OrderBy(d => d))
			dayList.Add(new JsonObject { ["day"] = d });
		var awardList = new JsonArray();
		foreach (int id in user.SignAwardsTaken)
			awardList.Add(new JsonObject { ["award_id"] = id });
		var data = req.State.Data;
		return ApiRequest.Ok(new JsonObject
		{
			["sign_num"] = signed.Count,
			["continue_sign_num"] = Streak(signed, today),
			["base"] = data.SignBase,
			["multiple"] = data.SignMultiple,
			["sign_day_list"] = dayList,
			["award_id_list"] = awardList,
		});
	}

	/// <summary>day = today signs for free; an earlier day of this month costs SignBase + days back × SignMultiple.
	/// Either way the day's awards are credited.</summary>
	JsonObject Sign(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var today = DateTime.Today;
		if (!req.TryInt("day", out int day) || day < 1 || day > today.Day || !days.TryGetValue((today.Month, day), out var row))
			return ApiRequest.Error(Result.BadRequest);
		var signed = user.SignDaysOf(today);
		if (signed.Contains(day))
			return ApiRequest.Error(SignedAlready);
		if (day < today.Day)
		{
			var data = req.State.Data;
			int cost = data.SignBase + (today.Day - day) * data.SignMultiple;
			if (row.CostType == 2)
			{
				if (user.Sweet < cost)
					return ApiRequest.Error(NotEnoughSweet);
				user.Sweet -= cost;
			}
			else
			{
				if (user.Bean < cost)
					return ApiRequest.Error(NotEnoughBean);
				user.Bean -= cost;
			}
		}
		signed.Add(day);
		Tables.Give(user, row.Awards);
		return ApiRequest.Ok(new JsonObject
		{
			["sign_num"] = signed.Count,
			["continue_sign_num"] = Streak(signed, today),
			["day"] = day,
		});
	}

	/// <summary>A chest of this month, once, when the month has at least its SignDays signed.</summary>
	JsonObject GetAccumulativeAward(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var today = DateTime.Today;
		if (!req.TryInt("award_id", out int id) || !chests.TryGetValue((today.Month, id), out var chest))
			return ApiRequest.Error(Result.BadRequest);
		var signed = user.SignDaysOf(today);
		if (user.SignAwardsTaken.Contains(id))
			return ApiRequest.Error(TakenAlready);
		if (signed.Count < chest.SignDays)
			return ApiRequest.Error(Result.BadRequest);
		user.SignAwardsTaken.Add(id);
		Tables.Give(user, chest.Awards);
		return ApiRequest.Ok();
	}

	/// <summary>Days signed in a row up to today, or up to yesterday while today is not signed yet.</summary>
	static int Streak(List<int> signed, DateTime today)
	{
		int d = signed.Contains(today.Day) ? today.Day : today.Day - 1;
		int n = 0;
		while (d >= 1 && signed.Contains(d)) { n++; d--; }
		return n;
	}
}

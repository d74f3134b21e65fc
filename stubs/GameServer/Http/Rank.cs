// Stand-in for the game server's rank boards (social/get_*_top): built from the users (stars, fans,
// likes) and the games reported for them (kills, MVPs). A board is {keys: column names, values: rows},
// as the Rank*Page callbacks read it; day = today, week = since this Monday, sum = all time.
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class RankApi
{
	static readonly string[] Person = { "rank", "uid", "username", "sex", "head", "head_image", "head_image_version" };

	public RankApi(Server server)
	{
		server.Http.On("social/get_star_top", StarTop);
		Board(server, "kill", u => u.Games.Select(g => (g.Time, g.KillNum)));
		Board(server, "mvp", u => u.Games.Where(g => g.IsMvp).Select(g => (g.Time, 1)));
		Board(server, "fans", u => Fans(server.State, u));
		Board(server, "like", u => u.Likes.Select(l => (l.Time, 1)));

		// A seeded game, follow or like without a time counts as made when the server starts.
		var now = DateTime.Now;
		foreach (var u in server.State.Users.Values)
		{
			foreach (var g in u.Games.Where(g => g.Time == default)) g.Time = now;
			foreach (var l in u.Likes.Where(l => l.Time == default)) l.Time = now;
			foreach (long f in u.Follows.Where(kv => kv.Value == default).Select(kv => kv.Key).ToList()) u.Follows[f] = now;
		}
	}

	/// <summary>Every user by stars, most first (equal stars: lower uid first).</summary>
	static JsonObject StarTop(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		var rows = req.State.Users.Values.OrderByDescending(u => u.Star).ThenBy(u => u.Uid)
			.Take(req.State.Data.RankSize)
			.Select((u, i) => Row(u, i + 1, u.Star));
		return Reply(Person.Append("star"), rows);
	}

	/// <summary>social/get_{name}_{day,week,sum}_top: value = the amount in the period, sum = all time; users with none in the period are left out.</summary>
	static void Board(Server server, string name, Func<User, IEnumerable<(DateTime Time, int Amount)>> events)
	{
		foreach (string period in new[] { "day", "week", "sum" })
			server.Http.On("social/get_" + name + "_" + period + "_top", req =>
			{
				if (req.User == null)
					return ApiRequest.Error(Result.BadSession);
				var from = period == "day" ? DateTime.Today
					: period == "week" ? DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7))
					: DateTime.MinValue;
				var rows = req.State.Users.Values
					.Select(u => (User: u, List: events(u).ToList()))
					.Select(x => (x.User, Value: x.List.Where(e => e.Time >= from).Sum(e => e.Amount), Sum: x.List.Sum(e => e.Amount)))
					.Where(x => x.Value > 0)
					.OrderByDescending(x => x.Value).ThenByDescending(x => x.Sum).ThenBy(x => x.User.Uid)
					.Take(req.State.Data.RankSize)
					.Select((x, i) => Row(x.User, i + 1, x.Value, x.Sum));
				return Reply(Person.Append("value").Append("sum"), rows);
			});
	}

	/// <summary>Each user following u, when it began.</summary>
	static IEnumerable<(DateTime, int)> Fans(State state, User u)
	{
		foreach (var other in state.Users.Values)
			if (other.Follows.TryGetValue(u.Uid, out var since))
				yield return (since, 1);
	}

	static JsonArray Row(User u, int rank, params int[] values)
	{
		var row = new JsonArray(rank, u.Uid.ToString(), u.Username, u.Sex, u.Head, u.HeadImage, u.HeadImageVersion);
		foreach (int v in values) row.Add(v);
		return row;
	}

	static JsonObject Reply(IEnumerable<string> keys, IEnumerable<JsonArray> rows)
	{
		return ApiRequest.Ok(new JsonObject
		{
			["keys"] = new JsonArray(keys.Select(k => (JsonNode)k).ToArray()),
			["values"] = new JsonArray(rows.ToArray<JsonNode>()),
		});
	}
}

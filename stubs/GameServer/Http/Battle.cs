// Stand-in for the game server's single-player battle API: the battle's start data (skins in use and
// the play timestamp), the report at its end (stars from the rank by the game's own LevelConfig and
// GameConfig tables, gold beans, technique score, the game kept as a record) and today's best.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class BattleApi
{
	/// <summary>GameRecord.Type of a single-player game (PcGameLogListItem shows 1 as "普通").</summary>
	public const int SingleGame = 1;

	readonly StarRule rule;

	public BattleApi(Server server)
	{
		rule = new StarRule(server);
		server.Http.On("single/get_single_combat_base", GetCombatBase);
		server.Http.On("single/single_combat251", SingleCombat);
		server.Http.On("single/get_today_best", GetTodayBest);
	}

	/// <summary>The goods the user has in use and still owns (a type with none: the seed's default) and a new play timestamp and secret.</summary>
	static JsonObject GetCombatBase(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		return ApiRequest.Ok(new JsonObject
		{
			["user_skin"] = req.Server.InUse(user, 1),
			["bomb_skin"] = req.Server.InUse(user, 2),
			["user_effect"] = req.Server.InUse(user, 3),
			["bomb_effect"] = req.Server.InUse(user, 4),
			["timestamp"] = ApiRequest.Now,
			["play_secret"] = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16)),
		});
	}

	static readonly string[] ReportFields =
	{
		"start_time", "end_time", "rank", "score", "box_num", "prop_num", "kill_num", "is_kill_first",
		"multi_kill_max", "is_multi_kill_first", "die_num", "is_die_min", "help_num",
	};

	/// <summary>
	/// Counts the game once (a report with the start time of a game already counted, e.g. one the
	/// client sends again because the reply was lost, gets that game's outcome again).
	/// </summary>
	JsonObject SingleCombat(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var n = new Dictionary<string, int>();
		foreach (string f in ReportFields)
		{
			if (!req.TryInt(f, out int v) || v < 0)
				return ApiRequest.Error(Result.BadRequest);
			n[f] = v;
		}
		if (n["rank"] < 1)
			return ApiRequest.Error(Result.BadRequest);

		var game = user.Games.FirstOrDefault(g => g.Type == SingleGame && g.StartTime == n["start_time"]);
		if (game == null)
		{
			game = new GameRecord
			{
				Type = SingleGame,
				Time = DateTime.Now,
				StartTime = n["start_time"],
				Nickname = req["nickname"],
				Rank = n["rank"],
				Score = n["score"],
				BoxNum = n["box_num"],
				PropNum = n["prop_num"],
				KillNum = n["kill_num"],
				IsKillFirst = n["is_kill_first"],
				MultiKillMax = n["multi_kill_max"],
				IsMultiKillFirst = n["is_multi_kill_first"],
				DieNum = n["die_num"],
				IsDieMin = n["is_die_min"],
				HelpNum = n["help_num"],
				OldStar = user.Star,
			};
			rule.Apply(game);
			user.Games.Add(game);
			user.Star = game.NewStar;
			user.Bean += game.Bean;
		}
		return ApiRequest.Ok(new JsonObject
		{
			["star"] = user.Star,
			["bean"] = game.Bean,
			["technique_score"] = game.TechniqueScore,
			["is_over"] = game.IsOver ? 1 : 0,
		});
	}

	/// <summary>The highest score of today's games of every user: type 1 single-player games, 2 online ones.</summary>
	static JsonObject GetTodayBest(ApiRequest req)
	{
		if (req.User == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("type", out int type) || type < 1 || type > 2)
			return ApiRequest.Error(Result.BadRequest);
		User best = null;
		GameRecord bestGame = null;
		foreach (var u in req.State.Users.Values)
			foreach (var g in u.Games)
				if (g.Time.Date == DateTime.Today && (g.Type == SingleGame) == (type == 1)
					&& (bestGame == null || g.Score > bestGame.Score || g.Score == bestGame.Score && g.Time < bestGame.Time))
				{
					best = u;
					bestGame = g;
				}
		return ApiRequest.Ok(new JsonObject
		{
			["username"] = best?.Username ?? "",
			["score"] = bestGame?.Score ?? 0,
		});
	}
}

/// <summary>
/// The rank-to-stars rule of a single-player game, as the client's BattleReport.UpdateStar computes it
/// when it cannot reach the server: the level of the old star count (LevelConfig) gives +1 star for a
/// rank at or above WinRank (0 at TopLevelId: "is over" instead), -1 for a rank at or below LostRank
/// (when > 0); MVP (rank 1), super god (killer with no death), combo killer and killer add GameConfig's
/// MVPStar, GodStar, ComboKillStar and KillStar. Gold beans: 5 for a gain or at the top, 4 unchanged, 3
/// for a loss. Technique score as PlayerDataModel.TechScore.
/// </summary>
public sealed class StarRule
{
	sealed record Level(int Id, int WinRank, int LostRank, int BaseStars, int UpStars);

	readonly List<Level> levels;
	readonly Dictionary<string, string> config;
	readonly Data data;

	public StarRule(Server server)
	{
		data = server.State.Data;
		levels = Tables.Rows(server, "LevelConfig")
			.Select(r => new Level(r.Int("Id"), r.Int("WinRank"), r.Int("LostRank"), r.Int("BaseStars"), r.Int("UpStars"))).ToList();
		config = Tables.Rows(server, "GameConfig").ToDictionary(r => r["Key"], r => r["Value"]);
	}

	int Config(string key) => int.TryParse(config.GetValueOrDefault(key), out int v) ? v : 0;

	/// <summary>Fills the game's NewStar, Bean, IsOver, IsMvp, IsSuperGod, IsWin and TechniqueScore from its report and OldStar.</summary>
	public void Apply(GameRecord g)
	{
		var level = levels.FirstOrDefault(l => g.OldStar >= l.BaseStars && g.OldStar <= l.UpStars);
		bool atTop = level != null && level.Id >= Config("TopLevelId");
		g.IsWin = level != null && g.Rank <= level.WinRank;
		g.IsOver = g.IsWin && atTop;
		int bonus = g.IsWin ? (atTop ? 0 : 1) : level != null && level.LostRank > 0 && g.Rank >= level.LostRank ? -1 : 0;

		bool killer = g.KillNum >= data.KillerKills;
		g.IsMvp = g.Rank == 1;
		g.IsSuperGod = killer && g.DieNum <= 0;
		if (g.IsMvp) bonus += Config("MVPStar");
		if (g.IsSuperGod) bonus += Config("GodStar");
		if (g.MultiKillMax >= data.ComboKills) bonus += Config("ComboKillStar");
		if (killer) bonus += Config("KillStar");

		g.NewStar = g.OldStar + bonus;
		g.Bean = bonus > 0 || g.IsOver ? 5 : bonus == 0 ? 4 : 3;
		float tech = Math.Clamp(g.KillNum * 1.5f, 0f, 10f) + Math.Clamp(g.Score / 200f, 0f, 10f)
			+ Math.Clamp(g.KillNum - 1.5f * g.DieNum, 0f, 5f) + Math.Clamp(g.PropNum / 40f, 0f, 5f);
		g.TechniqueScore = (int)Math.Floor(tech);
	}
}

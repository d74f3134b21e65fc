// Stand-in for the game server's "social/" API: common config, the register reminder and the daily
// login award.
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class SocialApi
{
	public SocialApi(Server server)
	{
		server.Http.On("social/get_common_config", GetCommonConfig);
		server.Http.On("social/get_warn_reg_config", GetWarnRegConfig);
		server.Http.On("social/login_award", LoginAward);
	}

	static JsonObject GetCommonConfig(ApiRequest req)
	{
		var d = req.State.Data;
		return ApiRequest.Ok(new JsonObject { ["website"] = d.Website, ["platform_url"] = d.PlatformUrl });
	}

	static JsonObject GetWarnRegConfig(ApiRequest req)
	{
		var w = req.State.Data.WarnReg;
		return ApiRequest.Ok(new JsonObject
		{
			["is_warn"] = w.IsWarn,
			["cross_num"] = w.CrossNum,
			["warn_star"] = w.WarnStar,
			["warn_daily_num"] = w.WarnDailyNum,
		});
	}

	/// <summary>The first request of the day gives the day's awards (and credits them); later ones give an empty list.</summary>
	static JsonObject LoginAward(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		var award = new JsonArray();
		if (user.LoginAwardDay != DateTime.Today)
		{
			user.LoginAwardDay = DateTime.Today;
			int now = ApiRequest.Now;
			foreach (var a in req.State.Data.LoginAward)
			{
				user.Give(a);
				award.Add(new JsonObject
				{
					["type"] = a.Type,
					["value"] = a.Value,
					["start_time"] = now,
					["end_time"] = a.Days > 0 ? now + a.Days * 86400 : 0,
				});
			}
		}
		return ApiRequest.Ok(new JsonObject { ["award"] = award });
	}
}

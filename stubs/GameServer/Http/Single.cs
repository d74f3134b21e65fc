// Stand-in for the game server's "single/" API: server time, version check, client status and the
// main-server list.
using System.Text.Json.Nodes;

namespace GameServer.Http;

public sealed class SingleApi
{
	readonly Server server;

	public SingleApi(Server server)
	{
		this.server = server;
		server.Http.On("single/get_timestamp", GetTimestamp, checkTime: false);
		server.Http.On("single/check_platform_version", CheckPlatformVersion);
		server.Http.On("single/update_game_status", UpdateGameStatus);
		server.Http.On("single/get_server_list", GetServerList);
	}

	static JsonObject GetTimestamp(ApiRequest req)
	{
		return ApiRequest.Ok(new JsonObject { ["timestamp"] = ApiRequest.Now });
	}

	/// <summary>status 1: current; 2: usable but a newer version exists; 3: below the minimum (the client refuses to go on).</summary>
	static JsonObject CheckPlatformVersion(ApiRequest req)
	{
		var data = req.State.Data;
		if (!Version.TryParse(req["version"], out var v))
			return ApiRequest.Error(Result.BadRequest);
		int status = v >= Version.Parse(data.LatestVersion) ? 1 : v >= Version.Parse(data.MinimumVersion) ? 2 : 3;
		return ApiRequest.Ok(new JsonObject { ["status"] = status });
	}

	static JsonObject UpdateGameStatus(ApiRequest req)
	{
		var user = req.User;
		if (user == null)
			return ApiRequest.Error(Result.BadSession);
		if (!req.TryInt("status", out int status))
			return ApiRequest.Error(Result.BadRequest);
		user.Status = status;
		user.StatusTime = DateTime.Now;
		return ApiRequest.Ok();
	}

	/// <summary>The main servers (ServerConfig.ParseJson); an entry without domain/port is this server.</summary>
	JsonObject GetServerList(ApiRequest req)
	{
		var list = new JsonArray();
		foreach (var s in req.State.Data.Servers)
			list.Add(new JsonObject
			{
				["key"] = s.Key,
				["name"] = s.Name,
				["domain"] = string.IsNullOrEmpty(s.Domain) ? "127.0.0.1" : s.Domain,
				["port"] = s.Port != 0 ? s.Port : server.Ports.Main,
				["protocol_url"] = s.ProtocolUrl,
			});
		return ApiRequest.Ok(new JsonObject { ["timestamp"] = ApiRequest.Now, ["list"] = list });
	}
}

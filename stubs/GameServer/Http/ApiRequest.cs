// Stand-in for the game's HTTP API: one request as NetworkUpdater/HttpClient send it (a form POST
// made by Unity's WWWForm), and the JSON reply with its `result`.
using System.Text.Json.Nodes;

namespace GameServer.Http;

/// <summary>Result codes of the replies, as the game's online_config/NetworkErrorTipsConfig names them (1 = success).</summary>
public static class Result
{
	public const int Ok = 1;
	/// <summary>A field the request must carry is missing or malformed (参数错误).</summary>
	public const int BadRequest = 10001;
	/// <summary>Unknown uid or a session that is not the user's current one (登录已失效).</summary>
	public const int BadSession = 10002;
	/// <summary>The request's timestamp is too far from the server clock; the client then re-reads the server time.</summary>
	public const int TimeNotSame = 10021;
	/// <summary>No user with that uid (用户不存在).</summary>
	public const int NoUser = 20001;
	/// <summary>Wrong password (账号或密码错误).</summary>
	public const int WrongPassword = 20002;
}

public sealed class ApiRequest
{
	public readonly Server Server;
	/// <summary>Path without the leading '/', e.g. "single/get_timestamp".</summary>
	public readonly string Path;
	public readonly IReadOnlyDictionary<string, string> Form;

	public ApiRequest(Server server, string path, IReadOnlyDictionary<string, string> form)
	{
		Server = server;
		Path = path;
		Form = form;
	}

	public State State => Server.State;

	/// <summary>The field, or "" when absent.</summary>
	public string this[string name] => Form.TryGetValue(name, out var v) ? v : "";

	public bool TryInt(string name, out int value) => int.TryParse(this[name], out value);

	/// <summary>The user named by uid whose current session is the request's session; null if not.</summary>
	public User User
	{
		get
		{
			var u = State.Get(this["uid"]);
			return u != null && u.Session.Length > 0 && u.Session == this["session"] ? u : null;
		}
	}

	public static JsonObject Ok(JsonObject fields = null)
	{
		var o = new JsonObject { ["result"] = Result.Ok };
		if (fields != null)
			foreach (var kv in fields.ToList())
			{
				fields.Remove(kv.Key);
				o[kv.Key] = kv.Value;
			}
		return o;
	}

	public static JsonObject Error(int code) => new JsonObject { ["result"] = code };

	public static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}

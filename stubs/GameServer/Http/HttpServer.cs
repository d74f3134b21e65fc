// Stand-in for the game's web hosts on one HTTP port: the API (form POST → JSON), the CDN under
// /cdn/ and the record of received requests under /__log.
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

namespace GameServer.Http;

public delegate JsonNode ApiHandler(ApiRequest request);

public sealed class HttpServer
{
	readonly Server server;
	readonly Dictionary<string, ApiHandler> handlers = new Dictionary<string, ApiHandler>();
	/// <summary>Paths that are answered without the timestamp check (the request that learns the server time).</summary>
	readonly HashSet<string> noTimeCheck = new HashSet<string>();
	HttpListener listener;

	static readonly JsonSerializerOptions ReplyJson = new JsonSerializerOptions
	{
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
	};

	public HttpServer(Server server)
	{
		this.server = server;
	}

	public int Port { get; private set; }

	/// <summary>Answers the API path (no leading '/', e.g. "login/uid").</summary>
	public void On(string path, ApiHandler handler, bool checkTime = true)
	{
		handlers.Add(path, handler);
		if (!checkTime) noTimeCheck.Add(path);
	}

	public void Start(int port)
	{
		// HttpListener cannot pick a free port itself: for 0 take one the system hands out and retry on a clash.
		for (int attempt = 0; ; attempt++)
		{
			int p = port != 0 ? port : Server.FreePort();
			var l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + p + "/");
			try
			{
				l.Start();
			}
			catch (HttpListenerException) when (port == 0 && attempt < 10)
			{
				continue;
			}
			listener = l;
			Port = p;
			break;
		}
		_ = Task.Run(Loop);
	}

	public void Stop()
	{
		try { listener?.Close(); } catch (ObjectDisposedException) { }
	}

	async Task Loop()
	{
		var l = listener;
		while (l.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await l.GetContextAsync(); }
			catch (Exception) { break; }
			_ = Task.Run(() => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		var res = ctx.Response;
		try
		{
			string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
			if (path.StartsWith("cdn/") && ctx.Request.HttpMethod == "GET")
			{
				server.Cdn.Serve(path.Substring(4), res);
			}
			else if (path == "qr/" && ctx.Request.HttpMethod == "GET")
			{
				Qr.Serve(ctx.Request, res);
			}
			else if (path == "__log" && ctx.Request.HttpMethod == "GET")
			{
				WriteJson(res, server.LogJson(ctx.Request.QueryString["channel"]));
			}
			else if (handlers.TryGetValue(path, out var handler))
			{
				var form = ReadForm(ctx.Request);
				long.TryParse(form.GetValueOrDefault("uid"), out long uid);
				server.Record(new Received(DateTime.Now, "http", path, form, uid));
				JsonNode reply;
				lock (server.Gate)
					reply = TimeOff(path, form) ? ApiRequest.Error(Result.TimeNotSame) : handler(new ApiRequest(server, path, form));
				server.Trace("http " + path + " → " + reply.ToJsonString(ReplyJson));
				WriteJson(res, reply);
			}
			else
			{
				server.Trace("http " + ctx.Request.HttpMethod + " " + path + " → 404");
				res.StatusCode = 404;
			}
		}
		catch (Exception e)
		{
			server.Trace("http error: " + e);
			res.StatusCode = 500;
		}
		finally
		{
			try { res.Close(); } catch (Exception) { }
		}
	}

	bool TimeOff(string path, IReadOnlyDictionary<string, string> form)
	{
		if (noTimeCheck.Contains(path) || !form.TryGetValue("timestamp", out var t) || !long.TryParse(t, out long ts))
			return false;
		return Math.Abs(ts - ApiRequest.Now) > server.State.Data.TimestampToleranceSeconds;
	}

	/// <summary>The url-encoded form body (WWWForm) merged over the query string.</summary>
	static Dictionary<string, string> ReadForm(HttpListenerRequest req)
	{
		var form = new Dictionary<string, string>();
		foreach (string k in req.QueryString.AllKeys)
			if (k != null) form[k] = req.QueryString[k];
		if (req.HasEntityBody)
		{
			string body;
			using (var r = new StreamReader(req.InputStream, Encoding.UTF8))
				body = r.ReadToEnd();
			var fields = HttpUtility.ParseQueryString(body, Encoding.UTF8);
			foreach (string k in fields.AllKeys)
				if (k != null) form[k] = fields[k];
		}
		return form;
	}

	static void WriteJson(HttpListenerResponse res, JsonNode json)
	{
		var bytes = Encoding.UTF8.GetBytes(json.ToJsonString(ReplyJson));
		res.ContentType = "application/json; charset=utf-8";
		res.ContentLength64 = bytes.Length;
		res.OutputStream.Write(bytes, 0, bytes.Length);
	}
}

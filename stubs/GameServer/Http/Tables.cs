// Stand-in for the game server's copy of the game's tables: the rows of src/Resources/config/<name>.xml
// (the same files the game ships or fetches from the CDN, so ids and prices never drift), and the
// reward list that the replies carry (ActivityAwardVO: type, value, start_time, end_time).
using System.Globalization;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer.Http;

public static class Tables
{
	/// <summary>The attributes of each row of config/&lt;name&gt;.xml (e.g. "SignConfig", "online_config/RechargeConfig"); none if the file is missing.</summary>
	public static List<Dictionary<string, string>> Rows(Server server, string name)
	{
		var rows = new List<Dictionary<string, string>>();
		string file = server.ResourcesDir == null ? null : Path.Combine(server.ResourcesDir, "config", name + ".xml");
		if (file == null || !File.Exists(file))
		{
			server.Trace("table " + name + " not found: it has no rows");
			return rows;
		}
		foreach (var e in XDocument.Load(file).Root.Elements())
			rows.Add(e.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value));
		return rows;
	}

	public static int Int(this Dictionary<string, string> row, string key) => int.Parse(row[key], CultureInfo.InvariantCulture);

	/// <summary>"[1,2,3]" or "[\"vivo\"]" → the items as text.</summary>
	public static List<string> List(this Dictionary<string, string> row, string key) =>
		row[key].Trim('[', ']', ' ').Split(',').Select(s => s.Trim().Trim('"')).Where(s => s.Length > 0).ToList();

	/// <summary>"2020-01-01 00:00:00" (server local time) → unix seconds.</summary>
	public static int Time(this Dictionary<string, string> row, string key) =>
		Unix(DateTime.Parse(row[key], CultureInfo.InvariantCulture));

	/// <summary>Unix seconds as the client's int fields hold them (a later time reads as the last one an int holds, in 2038).</summary>
	public static int Unix(DateTime local) => (int)Math.Min(int.MaxValue, new DateTimeOffset(local).ToUnixTimeSeconds());

	/// <summary>"1:10,2:5" (type:number, as SinginAwardVo.ParseList reads it) → awards.</summary>
	public static List<Award> Awards(string text) =>
		text.Split(',', StringSplitOptions.RemoveEmptyEntries)
			.Select(p => p.Split(':'))
			.Select(p => new Award { Type = int.Parse(p[0]), Value = int.Parse(p[1]) })
			.ToList();

	/// <summary>Credits the awards to the user and returns them as the client's award list.</summary>
	public static JsonArray Give(User user, IEnumerable<Award> awards)
	{
		int now = ApiRequest.Now;
		var list = new JsonArray();
		foreach (var a in awards)
		{
			var json = Json(a, now);
			if (a.Type == 3) user.AddGoods(a.Value, (int)json["end_time"]);
			else user.Give(a);
			list.Add(json);
		}
		return list;
	}

	/// <summary>An award as given at `now`: end_time 0 = for ever.</summary>
	public static JsonObject Json(Award a, int now) =>
		new JsonObject { ["type"] = a.Type, ["value"] = a.Value, ["start_time"] = now, ["end_time"] = a.Days > 0 ? now + a.Days * 86400 : 0 };
}

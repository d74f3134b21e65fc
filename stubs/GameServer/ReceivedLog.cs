// Stand-in server's record of what it received, for tests (Server.Received) and for GET /__log.
namespace GameServer;

/// <summary>
/// One request or message the server received. Channel is "http" or a socket name (msg, room,
/// playroom, grouproom); Name is the API path (e.g. "single/get_timestamp") or the message class's
/// full name as in the id tables (e.g. "msg.LoginReq", "#12" for an id the table does not know);
/// Body is the form (IReadOnlyDictionary&lt;string,string&gt;) or the deserialized message.
/// PlayerId is the connection's logged-in player (0 before login) or the form's uid.
/// </summary>
public sealed record Received(DateTime Time, string Channel, string Name, object Body, long PlayerId);

public sealed class ReceivedLog
{
	const int Max = 20000;
	readonly List<Received> items = new List<Received>();

	public void Add(Received r)
	{
		lock (items)
		{
			if (items.Count >= Max) items.RemoveRange(0, Max / 10);
			items.Add(r);
		}
	}

	public IReadOnlyList<Received> Snapshot()
	{
		lock (items) return items.ToArray();
	}

	public void Clear()
	{
		lock (items) items.Clear();
	}
}

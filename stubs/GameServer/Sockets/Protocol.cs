// Stand-in server's side of the game's message-id tables: reads the same four files the game ships
// (config/online_config/{game,room,playroom,grouproom}.xml, <MsgListes><X MsgName MsgId MsgType/>),
// so ids never drift, and maps each id to the protocol class compiled from the game's sources.
using System.Xml;

namespace GameServer.Sockets;

public sealed class Protocol
{
	/// <summary>Socket names, in the game's socket-id order (SocketInfo): 0 main, 1 room, 2 playroom, 3 grouproom.</summary>
	public static readonly string[] Tables = { "game", "room", "playroom", "grouproom" };

	readonly Dictionary<ushort, Type> byId = new Dictionary<ushort, Type>();
	readonly Dictionary<Type, ushort> byType = new Dictionary<Type, ushort>();
	readonly Dictionary<ushort, string> unresolved = new Dictionary<ushort, string>();

	/// <summary>Reads one table; a class the server does not have is noted (Name gives it) but cannot be read or sent.</summary>
	public static Protocol Load(string file, Action<string> trace)
	{
		var p = new Protocol();
		if (!File.Exists(file))
		{
			trace?.Invoke("protocol table missing: " + file);
			return p;
		}
		var doc = new XmlDocument();
		doc.Load(file);
		var root = doc.SelectSingleNode("MsgListes") ?? doc.DocumentElement;
		foreach (XmlNode n in root.ChildNodes)
		{
			if (!(n is XmlElement e)) continue;
			string name = e.GetAttribute("MsgName");
			ushort id = ushort.Parse(e.GetAttribute("MsgId"));
			var type = typeof(Protocol).Assembly.GetType(name);
			if (type == null)
			{
				p.unresolved[id] = name;
				continue;
			}
			p.byId[id] = type;
			p.byType[type] = id;
		}
		if (p.unresolved.Count > 0)
			trace?.Invoke(Path.GetFileName(file) + ": " + p.unresolved.Count + " classes not compiled in: " + string.Join(", ", p.unresolved.Values));
		return p;
	}

	public Type TypeOf(ushort id) => byId.GetValueOrDefault(id);

	/// <summary>The table's class name for the id, "#id" if the table has none.</summary>
	public string Name(ushort id) => byId.TryGetValue(id, out var t) ? t.FullName : unresolved.TryGetValue(id, out var n) ? n : "#" + id;

	public ushort IdOf(Type type)
	{
		if (!byType.TryGetValue(type, out ushort id))
			throw new InvalidOperationException(type.FullName + " is not in this socket's id table");
		return id;
	}
}

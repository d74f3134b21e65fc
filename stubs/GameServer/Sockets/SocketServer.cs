// Stand-in for one of the game's TCP servers (main `msg`, quick-match `room`, custom `playroom`,
// team `grouproom`): accepts connections on 127.0.0.1, reads frames, and hands each message to the
// handler registered for its protocol class, under Server.Gate.
using System.Net;
using System.Net.Sockets;

namespace GameServer.Sockets;

public sealed class SocketServer
{
	readonly Server server;
	readonly Dictionary<Type, Action<Connection, object>> handlers = new Dictionary<Type, Action<Connection, object>>();
	readonly List<Action<Connection>> closeHandlers = new List<Action<Connection>>();
	readonly List<Connection> connections = new List<Connection>();
	TcpListener listener;

	internal SocketServer(Server server, string name, Protocol protocol)
	{
		this.server = server;
		Name = name;
		Protocol = protocol;
	}

	/// <summary>The protocol namespace: msg, room, playroom or grouproom.</summary>
	public string Name { get; }
	public Protocol Protocol { get; }
	public int Port { get; private set; }

	/// <summary>Handles every message of class T that arrives on this socket.</summary>
	public void On<T>(Action<Connection, T> handler)
	{
		handlers.Add(typeof(T), (c, m) => handler(c, (T)m));
	}

	/// <summary>Runs (under Server.Gate) when a connection of this socket closes, from either side.</summary>
	public void OnClose(Action<Connection> handler)
	{
		closeHandlers.Add(handler);
	}

	public IReadOnlyList<Connection> Connections
	{
		get { lock (connections) return connections.ToArray(); }
	}

	/// <summary>The open connection logged in as the player, or null.</summary>
	public Connection Find(long playerId)
	{
		lock (connections) return connections.FirstOrDefault(c => c.PlayerId == playerId && c.IsOpen);
	}

	internal void Start(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		var t = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer." + Name };
		t.Start();
	}

	internal void Stop()
	{
		listener?.Stop();
		foreach (var c in Connections) c.Close();
	}

	void AcceptLoop()
	{
		while (true)
		{
			Socket s;
			try { s = listener.AcceptSocket(); }
			catch (Exception) { return; }
			var c = new Connection(this, s);
			lock (connections) connections.Add(c);
			server.Trace(Name + " connected " + s.RemoteEndPoint);
			new Thread(c.ReadLoop) { IsBackground = true, Name = "GameServer." + Name + ".read" }.Start();
		}
	}

	internal void Dispatch(Connection c, ushort id, Stream body)
	{
		var type = Protocol.TypeOf(id);
		object message = null;
		if (type != null)
		{
			try
			{
				message = ProtoBuf.Serializer.NonGeneric.Deserialize(type, body);
			}
			catch (Exception e)
			{
				server.Trace(Name + " cannot read " + type.FullName + ": " + e.Message);
				c.Close();
				return;
			}
		}
		string name = Protocol.Name(id);
		server.Record(new Received(DateTime.Now, Name, name, message, c.PlayerId));
		if (type != null && handlers.TryGetValue(type, out var handler))
		{
			server.Trace(Name + " ← " + name);
			lock (server.Gate)
				if (c.IsOpen) handler(c, message);
		}
		else
		{
			server.Trace(Name + " ← " + name + " (no handler)");
		}
	}

	internal void Closed(Connection c)
	{
		lock (connections) connections.Remove(c);
		server.Trace(Name + " closed (player " + c.PlayerId + ")");
		lock (server.Gate)
			foreach (var h in closeHandlers) h(c);
	}
}

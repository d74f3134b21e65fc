using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// One TCP link of NetworkMgr. Every frame, both ways, is a 4-byte big-endian length L, the 2-byte
/// big-endian message id, one zero byte and L - 3 bytes of protobuf body (MsgPacketUtil.packProtocol).
/// SocketReceiveTask and SocketSendTask do the blocking reads and writes; a third thread hands the
/// frames read to the listeners in order. The link state goes to the listeners as Protocol.Connect
/// (connected), Protocol.Exception (connect or send failed) and Protocol.Disconnect (the server
/// closed the link). Listeners are called on these background threads.
/// A Close by this side raises nothing.
/// </summary>
public class SocketClient
{
	public int id;
	public string Address;
	public int Port;
	public TimeSpan ServerTimeOffset;

	private volatile bool connected;
	private bool closed;
	/// <summary>
	/// The state event to raise once the frames already read are handed on; 0 while the link is up.
	/// </summary>
	private ushort endEvent;
	private Socket socket;
	private SocketReceiveTask receiveTask;
	private SocketSendTask sendTask;
	private readonly List<List<byte>> receiveQueue = new List<List<byte>>();
	private readonly List<List<byte>> sendQueue = new List<List<byte>>();
	private readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();
	private readonly object stateLock = new object();

	public SocketClient(int id)
	{
		this.id = id;
	}

	public bool isConnected
	{
		get { return connected; }
	}

	public DateTime ServerDateTime
	{
		get { return DateTime.Now + ServerTimeOffset; }
	}

	public void AddListener(string type, Action<object> listener)
	{
		lock (listeners)
		{
			if (!listeners.ContainsKey(type))
			{
				listeners.Add(type, new List<Action<object>>());
			}
			listeners[type].Add(listener);
		}
	}

	/// <summary>
	/// A client that nobody listens to any more is closed, so a connect still under way when
	/// NetworkMgr drops the client does not leave a link open.
	/// </summary>
	public void RemoveListener(string type, Action<object> listener)
	{
		bool none = true;
		lock (listeners)
		{
			if (listeners.ContainsKey(type))
			{
				listeners[type].Remove(listener);
			}
			foreach (List<Action<object>> list in listeners.Values)
			{
				none &= list.Count == 0;
			}
		}
		if (none)
		{
			Close();
		}
	}

	/// <summary>
	/// Connects on a background thread and raises Protocol.Connect or Protocol.Exception.
	/// </summary>
	public void SendConnect(string address, int port)
	{
		Address = address;
		Port = port;
		Thread thread = new Thread(Connect);
		thread.IsBackground = true;
		thread.Start();
	}

	public void SendMessage(ByteBuffer buffer)
	{
		if (!connected)
		{
			return;
		}
		List<byte> frame = MsgPacketUtil.packProtocol(new List<byte>(buffer.ToBytes()), buffer.MsgID);
		lock (sendQueue)
		{
			sendQueue.Add(frame);
		}
	}

	public void Close()
	{
		lock (stateLock)
		{
			if (closed)
			{
				return;
			}
			closed = true;
		}
		Shutdown();
	}

	private void Connect()
	{
		Socket s = null;
		try
		{
			IPAddress ip;
			if (!IPAddress.TryParse(Address, out ip))
			{
				IPAddress[] list = Dns.GetHostAddresses(Address);
				ip = Array.Find(list, a => a.AddressFamily == AddressFamily.InterNetwork) ?? list[0];
			}
			s = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			s.NoDelay = true;
			s.Connect(ip, Port);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.Log("SocketClient " + id + " connect to " + Address + ":" + Port + " failed: " + e.Message);
			if (s != null)
			{
				s.Close();
			}
			if (!IsClosed())
			{
				Raise(SocketEvent.ON_DISCONNECT, Protocol.Exception, new byte[0]);
			}
			return;
		}

		lock (stateLock)
		{
			if (closed)
			{
				s.Close();
				return;
			}
			socket = s;
			connected = true;
			receiveTask = new SocketReceiveTask(s, receiveQueue, (reason, isError) => End(Protocol.Disconnect, reason));
			sendTask = new SocketSendTask(s, sendQueue, (reason, isError) => End(Protocol.Exception, reason));
		}
		// Frames that arrive meanwhile wait in receiveQueue, so the connect event comes first.
		Raise(SocketEvent.ON_CONNECTED, Protocol.Connect, new byte[0]);
		Thread thread = new Thread(Dispatch);
		thread.IsBackground = true;
		thread.Start();
	}

	private void End(ushort msgId, string reason)
	{
		lock (stateLock)
		{
			if (closed || endEvent != 0)
			{
				return;
			}
			UnityEngine.Debug.Log("SocketClient " + id + ": " + reason);
			endEvent = msgId;
		}
	}

	/// <summary>
	/// Hands every frame read to the ON_DATA listeners; once the link has ended, the frames read
	/// before the end go first, then the state event.
	/// </summary>
	private void Dispatch()
	{
		while (true)
		{
			ushort end;
			lock (stateLock)
			{
				if (closed)
				{
					return;
				}
				end = endEvent;
			}

			List<byte>[] frames;
			lock (receiveQueue)
			{
				frames = receiveQueue.ToArray();
				receiveQueue.Clear();
			}
			foreach (List<byte> frame in frames)
			{
				if (frame.Count < 3)
				{
					UnityEngine.Debug.Log("SocketClient " + id + ": frame of " + frame.Count + " bytes dropped");
					continue;
				}
				MsgPacket packet = new MsgPacket(frame);
				ushort msgId = packet.readUshort();
				packet.readByte();
				Raise(SocketEvent.ON_DATA, msgId, frame.GetRange(packet.begin, frame.Count - packet.begin).ToArray());
			}

			if (end != 0)
			{
				lock (stateLock)
				{
					if (closed)
					{
						return;
					}
					closed = true;
				}
				Shutdown();
				Raise(SocketEvent.ON_DISCONNECT, end, new byte[0]);
				return;
			}
			Thread.Sleep(1);
		}
	}

	private void Shutdown()
	{
		connected = false;
		Socket s;
		lock (stateLock)
		{
			if (receiveTask != null)
			{
				receiveTask.close();
			}
			if (sendTask != null)
			{
				sendTask.close();
			}
			receiveTask = null;
			sendTask = null;
			s = socket;
			socket = null;
		}
		if (s != null)
		{
			// Closing the socket is what ends a receive thread blocked in Receive.
			try
			{
				s.Shutdown(SocketShutdown.Both);
			}
			catch (SocketException)
			{
			}
			s.Close();
		}
	}

	private bool IsClosed()
	{
		lock (stateLock)
		{
			return closed;
		}
	}

	private void Raise(string type, ushort msgId, byte[] body)
	{
		ByteBuffer buffer = new ByteBuffer(body);
		buffer.socketId = id;
		buffer.MsgID = msgId;
		SocketEvent e = new SocketEvent(msgId, buffer);
		Action<object>[] list;
		lock (listeners)
		{
			if (!listeners.ContainsKey(type))
			{
				return;
			}
			list = listeners[type].ToArray();
		}
		foreach (Action<object> listener in list)
		{
			listener(e);
		}
	}
}

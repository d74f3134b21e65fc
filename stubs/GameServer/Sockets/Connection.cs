// Stand-in server's end of one game socket connection. Frames both ways as the client's
// SocketReceiveTask / MsgPacketUtil.packProtocol do: uint32 big-endian length L (= 3 + body),
// uint16 big-endian message id, one pack-type byte 0, then the protobuf-net body (may be empty).
using System.Buffers.Binary;
using System.Net.Sockets;

namespace GameServer.Sockets;

public sealed class Connection
{
	const int MaxBody = 10485760; // the client refuses longer frames too (SocketReceiveTask.maxRecvSize)

	readonly Socket socket;
	readonly SocketServer owner;
	readonly object sendLock = new object();
	int closed;

	internal Connection(SocketServer owner, Socket socket)
	{
		this.owner = owner;
		this.socket = socket;
		socket.NoDelay = true;
		socket.SendTimeout = 5000;
	}

	/// <summary>The logged-in player (0 until the socket's login message succeeds).</summary>
	public long PlayerId { get; set; }
	/// <summary>Per-connection state a socket area keeps (e.g. the room the player is in).</summary>
	public object Tag { get; set; }
	public SocketServer Socket => owner;
	public bool IsOpen => closed == 0;

	/// <summary>Sends a protocol object under its id in this socket's table.</summary>
	public void Send(object message)
	{
		ushort id = owner.Protocol.IdOf(message.GetType());
		var body = new MemoryStream();
		ProtoBuf.Serializer.NonGeneric.Serialize(body, message);
		int n = (int)body.Length;
		var frame = new byte[7 + n];
		BinaryPrimitives.WriteUInt32BigEndian(frame, (uint)(3 + n));
		BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(4), id);
		frame[6] = 0;
		body.GetBuffer().AsSpan(0, n).CopyTo(frame.AsSpan(7));
		try
		{
			lock (sendLock)
				socket.Send(frame);
		}
		catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
		{
			Close();
		}
	}

	public void Close()
	{
		if (Interlocked.Exchange(ref closed, 1) != 0) return;
		try { socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
		socket.Close();
		owner.Closed(this);
	}

	internal void ReadLoop()
	{
		var head = new byte[4];
		try
		{
			while (IsOpen)
			{
				if (!ReadExactly(head)) break;
				uint len = BinaryPrimitives.ReadUInt32BigEndian(head);
				if (len < 3 || len > MaxBody) break;
				var frame = new byte[len];
				if (!ReadExactly(frame)) break;
				ushort id = BinaryPrimitives.ReadUInt16BigEndian(frame);
				owner.Dispatch(this, id, new MemoryStream(frame, 3, frame.Length - 3, false));
			}
		}
		catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
		{
		}
		Close();
	}

	bool ReadExactly(byte[] buffer)
	{
		int read = 0;
		while (read < buffer.Length)
		{
			int n = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
			if (n == 0) return false;
			read += n;
		}
		return true;
	}
}

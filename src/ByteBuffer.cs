/*
 * Builds or parses a message body over a MemoryStream. The default constructor or a null array
 * gives a write-only buffer, and a non-null array gives a read-only one, because only the matching
 * BinaryWriter or BinaryReader is created. Writes mark the cached length stale, and Length
 * recomputes it lazily through ToBytes. Values carry no tags, so reads must follow the same order
 * and types the writer used.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;

/**
 * 字节流组装，转换
 */
public class ByteBuffer {
	public int socketId;
	private ushort m_msgID;
	// 实现标准的IO接口
	private MemoryStream stream;
	private BinaryWriter writer;
	BinaryReader reader;

	private bool isChanged;

	// 缓存当前长度，优化效率
	private int mLength;

	public ByteBuffer()
	{
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}

	public ByteBuffer(byte[] data)
	{
		if (data != null)
		{
			stream = new MemoryStream(data);
			reader = new BinaryReader(stream);
			mLength = data.Length;
		}
		else
		{
			stream = new MemoryStream();
			writer = new BinaryWriter(stream);
		}
	}

	/// <summary>
	/// 消息ID
	/// </summary>
	public ushort MsgID
	{
		get { return this.m_msgID; }
		set { m_msgID = value; }
	}

	public int MsgKey
	{
		get
		{
			// Packs the socket id into the high 16 bits and the message id into the low 16 bits.
			// For example, socketId 3 with MsgID 10002 gives 3 * 65536 + 10002 = 206610, and the
			// setter splits that back into 3 and 10002.
			return socketId << 16 | MsgID;
		}
		set
		{
			socketId = value >> 16;
			MsgID = (ushort)(value & 0xffff);
		}

	}
	/// <summary>
	/// 获取字节长度
	/// 重新计算
	/// </summary>
	public int Length
	{
		get
		{
			// The length is recomputed only after a write. A buffer built from an array keeps
			// data.Length, because nothing sets isChanged without a writer.
			if (isChanged)
			{
				isChanged = false;

				if (writer == null)
				{
					mLength = 0;
				}
				else
				{
					mLength = this.ToBytes().Length;
				}
			}

			return mLength;
		}
	}

	public void Close()
	{
		if (writer != null)
		{
			writer.Close();
		}
		if (reader != null)
		{
			reader.Close();
		}
		stream.Close();
		writer = null;
		reader = null;
		stream = null;

		isChanged = false;
		mLength = 0;
	}

	// ----写入---Begin
	public void WriteByte(byte v)
	{
		writer.Write(v);
		isChanged = true;
	}

	public void WriteInt(int v)
	{
		writer.Write(v);
		isChanged = true;
	}

	public void WriteShort(ushort v)
	{
		writer.Write(v);
		isChanged = true;
	}

	public void WriteLong(long v)
	{
		writer.Write(v);
		isChanged = true;
	}

	public void WriteFloat(float v)
	{
		// The float's four bytes are reversed before BinaryWriter stores them. On a little-endian
		// host the float therefore lands big-endian while integers stay little-endian, and
		// ReadFloat reverses them back.
		byte[] temp = BitConverter.GetBytes(v);
		Array.Reverse(temp);
		writer.Write(BitConverter.ToSingle(temp, 0));
		isChanged = true;
	}

	public void WriteDouble(double v)
	{
		byte[] temp = BitConverter.GetBytes(v);
		Array.Reverse(temp);
		writer.Write(BitConverter.ToDouble(temp, 0));
		isChanged = true;
	}

	public void WriteString(string v)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(v);
		// The prefix is a two-byte ushort counting UTF-8 bytes, not characters, and ReadString
		// reads it back through ReadShort.
		writer.Write((ushort)bytes.Length);
		writer.Write(bytes);
		isChanged = true;
	}
	/** 用int类型存，如果存字符长度用byte存，就超出了sbyte的范围 */
	public void WriteBytes(byte[] v)
	{
		writer.Write((int)v.Length);
		writer.Write(v);
		isChanged = true;
	}

	public void WriteProtobufBytes(byte[] v)
	{
		// These bytes get no length prefix, so they must come last. ReadProtobufBytes recovers
		// them by reading to the end of the stream.
		writer.Write(v);
		isChanged = true;
	}
	// ----写入---End

	// ----读入---Begin
	public byte ReadByte()
	{
		return reader.ReadByte();
	}

	public int ReadInt()
	{
		return reader.ReadInt32();
	}

	public ushort ReadShort()
	{
		// Reads a signed 16-bit value and reinterprets it, so bytes FF FF give 65535.
		return (ushort)reader.ReadInt16();
	}

	public long ReadLong()
	{
		return reader.ReadInt64();
	}

	public float ReadFloat()
	{
		byte[] temp = BitConverter.GetBytes(reader.ReadSingle());
		Array.Reverse(temp);
		return BitConverter.ToSingle(temp, 0);
	}

	public double ReadDouble()
	{
		byte[] temp = BitConverter.GetBytes(reader.ReadDouble());
		Array.Reverse(temp);
		return BitConverter.ToDouble(temp, 0);
	}

	public string ReadString()
	{
		ushort len = ReadShort();
		byte[] temp = new byte[len];
		temp = reader.ReadBytes(len);
		return Encoding.UTF8.GetString(temp);
	}

	public byte[] ReadBytes()
	{
		int len = ReadInt();
		return reader.ReadBytes(len);
	}

	/// <summary>
	/// 读出剩余字节
	/// </summary>
	/// <returns>The protobuf bytes.</returns>
	public byte[] ReadProtobufBytes()
	{
		return reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
	}
	// ----读入---End

	// ----转换---Begin
	public byte[] ToBytes()
	{
		// Flush pushes any buffered writer data into the stream, and ToArray copies the whole
		// stream regardless of the current position.
		writer.Flush();
		return stream.ToArray();
	}

	public void Flush()
	{
		writer.Flush();
	}
}

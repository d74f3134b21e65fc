/*
 * Reads typed values in sequence from a received byte list, advancing a shared cursor past each
 * value. Each read copies the needed bytes with GetRange and hands them to MsgPacketUtil for
 * decoding, so byte order follows MsgPacketUtil.IsBigEndian. Reads must follow the order in which
 * the sender wrote the fields; reading past the end makes GetRange throw.
 */
using System.Collections.Generic;

public class MsgPacket
{
    public List<byte> buffer;
    /// <summary>
    /// Index of the next unread byte; every read moves it forward by the size it consumed.
    /// </summary>
    public int begin;
    public MsgPacket(List<byte> buffer)
    {
        this.buffer = buffer;
        begin = 0;
    }
    public bool readBoolean()
    {
        byte[] tmp = buffer.GetRange(begin, 1).ToArray();
        begin += 1;
        return MsgPacketUtil.readBoolean(tmp);
    }
    public byte readByte()
    {
        byte[] tmp = buffer.GetRange(begin, 1).ToArray();
        begin += 1;
        return MsgPacketUtil.readByte(tmp);
    }
    public sbyte readSbyte()
    {
        byte[] tmp = buffer.GetRange(begin, 1).ToArray();
        begin += 1;
        return (sbyte)MsgPacketUtil.readByte(tmp);
    }
    public short readShort()
    {
        byte[] tmp = buffer.GetRange(begin, 2).ToArray();
        begin += 2;
        return MsgPacketUtil.readShort(tmp);
    }
    public ushort readUshort()
    {
        byte[] tmp = buffer.GetRange(begin, 2).ToArray();
        begin += 2;
        return MsgPacketUtil.readUShort(tmp);
    }
    public int readInt()
    {
        byte[] tmp = buffer.GetRange(begin, 4).ToArray();
        begin += 4;
        return MsgPacketUtil.readInt(tmp);
    }
    public uint readUint()
    {
        byte[] tmp = buffer.GetRange(begin, 4).ToArray();
        begin += 4;
        return MsgPacketUtil.readUint(tmp);
    }
    public long readLong()
    {
        byte[] tmp = buffer.GetRange(begin, 8).ToArray();
        begin += 8;
        return MsgPacketUtil.readLong(tmp);
    }
    public ulong readUlong()
    {
        byte[] tmp = buffer.GetRange(begin, 8).ToArray();
        begin += 8;
        return MsgPacketUtil.readULong(tmp);
    }
    public float readFloat()
    {
        byte[] tmp = buffer.GetRange(begin, 4).ToArray();
        begin += 4;
        return MsgPacketUtil.readFloat(tmp);
    }
    /// <summary>
    /// A 2-byte length then that many UTF-8 bytes: with IsBigEndian on, 00 03 plus three bytes
    /// moves begin by 5; a negative length makes GetRange throw.
    /// </summary>
    public string readString()
    {
        //先取短整型的长度
        const int strlen_len = 2;
        byte[] tmp = buffer.GetRange(begin, strlen_len).ToArray();
        begin += strlen_len;
        int strlen = MsgPacketUtil.readShort(tmp);
        //再取对应长度的值
        tmp = buffer.GetRange(begin, strlen).ToArray();
        begin += strlen;
        return MsgPacketUtil.readString(tmp);
    }
    /// <summary>
    /// Skips an int and a byte, 5 bytes in all, before reading the name string.
    /// </summary>
    public string readRpcName()
    {
        readInt();
        readByte();
        return readString();
    }
}

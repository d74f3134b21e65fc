/*
 * Encodes and decodes primitive values as bytes for the network protocol, appending to byte lists
 * and reading from byte arrays. Integer writers and readers share the static IsBigEndian switch,
 * floats use BitConverter's machine order, and strings are a 16-bit length followed by UTF-8
 * bytes. packProtocol wraps an encoded body in a length, protocol and type header, and
 * BytesToString renders bytes for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class MsgPacketUtil
{
    /// <summary>
    /// Read by every integer method, so both ends of a connection must use the same setting;
    /// changing it at run time affects all later calls.
    /// </summary>
    public static bool IsBigEndian = true;//高位在前(2013-11-27决定用高位在前)
    public static void write(List<byte> buffer, bool val)
    {
        byte[] tmp = new byte[1];
        if (val)
        {
            tmp[0] = 0x01;
        }
        else
        {
            tmp[0] = 0x00;
        }
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, byte val)
    {
        byte[] tmp = new byte[1];
        tmp[0] = (byte)(val & 0xFF);
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, sbyte val)
    {
        byte[] tmp = new byte[1];
        // The sbyte is widened to int before masking, so -1 becomes 0xFF and -128 becomes 0x80.
        tmp[0] = (byte)(val & 0xFF);
        buffer.AddRange(tmp);
    }
    /// <summary>
    /// Big-endian fills the array from its last index, so the low byte lands last: 0x1234 is
    /// written as 12 34, and as 34 12 when IsBigEndian is false.
    /// </summary>
    public static void write(List<byte> buffer, short val)
    {
        const byte len = 2;
        byte[] tmp = new byte[len];
        if (IsBigEndian)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                tmp[i] = (byte)(val & 0xFF);
                // Shifting a negative value keeps its sign bits, which does not matter because
                // each step keeps only the low byte.
                val >>= 8;
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, ushort val)
    {
        const byte len = 2;
        byte[] tmp = new byte[len];
        if (IsBigEndian)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, int val)
    {
        const byte len = 4;
        byte[] tmp = new byte[len];
        if (IsBigEndian)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, uint val)
    {
        const byte len = 4;
        byte[] tmp = new byte[len];
        if (IsBigEndian)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, long val)
    {
        const byte len = 8;
        byte[] tmp = new byte[len];
        if (IsBigEndian)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, ulong val)
    {
        const byte len = 8;
        byte[] tmp = new byte[len];
        if (IsBigEndian)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                tmp[i] = (byte)(val & 0xFF);
                val >>= 8;
            }
        }
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, float val)
    {
        // BitConverter uses the machine's byte order and ignores IsBigEndian, so readFloat only
        // matches on a machine with the same order.
        byte[] tmp = BitConverter.GetBytes(val);
        buffer.AddRange(tmp);
    }
    public static void write(List<byte> buffer, string val)
    {
        if(val == null)
        {
            val = string.Empty;
        }
        byte[] tmp = Encoding.UTF8.GetBytes(val);
        //先写入字符串长度
        short strlen = (short)(tmp.Length & 0xffff);
        write(buffer, strlen);
        //再写入字符串内容
        buffer.AddRange(tmp);
    }

    /// <summary>
    /// Only the lowest bit counts: 0x01 and 0x03 read as true, 0x02 as false.
    /// </summary>
    public static bool readBoolean(byte[] bytes)
    {
        return (bytes[0] & 0x01) == 1;
    }
    public static byte readByte(byte[] bytes)
    {
        return (byte)(bytes[0] & 0xFF);
    }
    public static sbyte readSByte(byte[] bytes)
    {
        return (sbyte)(bytes[0] & 0xFF);
    }
    /// <summary>
    /// Each step shifts the value left one byte and ORs in the next, taking index 0 first when
    /// big-endian. The compound assignments keep only 16 bits, so FF FF reads as -1 and 12 34 as
    /// 4660.
    /// </summary>
    public static short readShort(byte[] bytes)
    {
        short val = 0;
        const byte len = 2;
        if (IsBigEndian)
        {
            for (int i = 0; i < len; i++)
            {
                val <<= 8;
                val |= (byte)(bytes[i] & 0xFF);
            }
        }
        else
        {
            for (int i = len - 1; i >= 0; i--)
            {
                val <<= 8;
                val |= (byte)(bytes[i] & 0xFF);
            }
        }

        return val;
    }
    /// <summary>
    /// Same as readShort but unsigned, so FF FF reads as 65535.
    /// </summary>
    public static ushort readUShort(byte[] bytes)
    {
        ushort val = 0;
        const byte len = 2;
        if (IsBigEndian)
        {
            for (int i = 0; i < len; i++)
            {
                val <<= 8;
                val |= (byte)(bytes[i] & 0xFF);
            }
        }
        else
        {
            for (int i = len - 1; i >= 0; i--)
            {
                val <<= 8;
                val |= (byte)(bytes[i] & 0xFF);
            }
        }

        return val;
    }
    /// <summary>
    /// Four bytes are combined the same way; 00 00 01 00 reads as 256 big-endian and as 65536
    /// little-endian.
    /// </summary>
    public static int readInt(byte[] bytes)
    {
        int val = 0;
        const byte len = 4;
        if (IsBigEndian)
        {
            for (int i = 0; i < len; i++)
            {
                val <<= 8;
                val |= (int)(bytes[i] & 0xFF);
            }
        }
        else
        {
            for (int i = len - 1; i >= 0; i--)
            {
                val <<= 8;
                val |= (int)(bytes[i] & 0xFF);
            }
        }

        return val;
    }
    public static uint readUint(byte[] bytes)
    {
        uint val = 0;
        const byte len = 4;
        if (IsBigEndian)
        {
            for (int i = 0; i < len; i++)
            {
                val <<= 8;
                val |= (uint)(bytes[i] & 0xFF);
            }
        }
        else
        {
            for (int i = len - 1; i >= 0; i--)
            {
                val <<= 8;
                val |= (uint)(bytes[i] & 0xFF);
            }
        }

        return val;
    }
    /// <summary>
    /// Each byte is masked and widened to long before the OR, so the top byte's high bit becomes
    /// the sign: FF followed by seven 00 reads as a negative number.
    /// </summary>
    public static long readLong(byte[] bytes)
    {
        long val = 0;
        const byte len = 8;
        if (IsBigEndian)
        {
            for (int i = 0; i < len; i++)
            {
                val <<= 8;
                val |= (long)(bytes[i] & 0xFF);
            }
        }
        else
        {
            for (int i = len - 1; i >= 0; i--)
            {
                val <<= 8;
                val |= (long)(bytes[i] & 0xFF);
            }
        }

        return val;
    }
    public static ulong readULong(byte[] bytes)
    {
        ulong val = 0;
        const byte len = 8;
        if (IsBigEndian)
        {
            for (int i = 0; i < len; i++)
            {
                val <<= 8;
                val |= (ulong)(bytes[i] & 0xFF);
            }
        }
        else
        {
            for (int i = len - 1; i >= 0; i--)
            {
                val <<= 8;
                val |= (ulong)(bytes[i] & 0xFF);
            }
        }

        return val;
    }
    public static float readFloat(byte[] bytes)
    {
        float val = BitConverter.ToSingle(bytes, 0);
        return val;
    }
    public static string readString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }
    /// <summary>
    /// Header layout: a 4-byte length, the 2-byte protocol, a 1-byte type of 0, then the body. The
    /// length counts protocol, type and body but not itself: a 5-byte body gives length 8 and a
    /// 12-byte packet.
    /// </summary>
    public static List<byte> packProtocol(List<byte> buffer, ushort protocol)
    {
        List<byte> tmp = new List<byte>();
        //先写节包长度
        byte packType = 0;
        int len = buffer.Count + 2 + 1;
        write(tmp, len);
        write(tmp, protocol);
        //再写节包类型
        write(tmp, packType);
        tmp.AddRange(buffer);
        return tmp;
    }

    public static string BytesToString(byte[] bytes)
    {
        return BytesToString(bytes, true);
    }
    /// <summary>
    /// Each byte is written as two hex digits, or in decimal when isHex is false, followed by a
    /// newline after every eighth byte and a space otherwise, so the output ends with a separator.
    /// </summary>
    public static string BytesToString(byte[] bytes, bool isHex)
    {
        string txt = string.Empty;
        int len = bytes.Length;
        string format = isHex ? "{0:X2}" : "{0}";
        for (int i = 0; i < len; i++)
        {
            txt += string.Format(format, bytes[i]);
            if (i % 8 == 7)
            {
                txt += "\n";
            }
            else
            {
                txt += " ";
            }
        }

        return txt;
    }
}

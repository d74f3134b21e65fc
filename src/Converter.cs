/*
 * Converts integers and floating-point values between host byte order and big- or little-endian
 * order. Each public method checks BitConverter.IsLittleEndian and either returns the value
 * unchanged or passes it to the matching private swapByteOrder overload. A reversal is its own
 * inverse, so the same call both prepares a value for the wire and decodes one read from it.
 */
using System;
using System.Net.Sockets;

public class Converter{
	public Converter(){}

	public static int GetBigEndian(int value){
		if (BitConverter.IsLittleEndian)
		{
			return swapByteOrder(value);
		}
		else
		{
			return value;
		}
	}

	public static ushort GetBigEndian(ushort value){
		if (BitConverter.IsLittleEndian)
		{
			return swapByteOrder(value);
		}
		else
		{
			return value;
		}
	}

	public static uint GetBigEndian(uint value){
		if (BitConverter.IsLittleEndian)
		{
			return swapByteOrder(value);
		}
		else
		{
			return value;
		}
	}

	public static long GetBigEndian(long value){
		if (BitConverter.IsLittleEndian)
		{
			return swapByteOrder(value);
		}
		else
		{
			return value;
		}
	}

	public static double GetBigEndian(double value){
		if (BitConverter.IsLittleEndian)
		{
			return swapByteOrder(value);
		}
		else
		{
			return value;
		}
	}

	public static float GetBigEndian(float value){
		if (BitConverter.IsLittleEndian)
		{
			// The float's bit pattern is read as an int before swapping, so the fraction is kept
			// and the float's own bytes are reversed.
			return BitConverter.ToSingle(BitConverter.GetBytes(swapByteOrder(BitConverter.ToInt32(BitConverter.GetBytes(value), 0))), 0);
		}
		else
		{
			return value;
		}
	}

	public static int GetLittleEndian(int value){
		if (BitConverter.IsLittleEndian)
		{
			return value;
		}
		else
		{
			return swapByteOrder(value);
		}
	}

	public static uint GetLittleEndian(uint value){
		if (BitConverter.IsLittleEndian)
		{
			return value;
		}
		else
		{
			return swapByteOrder(value);
		}
	}

	public static ushort GetLittleEndian(ushort value){
		if (BitConverter.IsLittleEndian)
		{
			return value;
		}
		else
		{
			return swapByteOrder(value);
		}
	}

	public static double GetLittleEndian(double value){
		if (BitConverter.IsLittleEndian)
		{
			return value;
		}
		else
		{
			return swapByteOrder(value);
		}
	}

	private static int swapByteOrder(int value){
		// Each term moves one byte to its mirrored position, so 0x12345678 becomes 0x78563412. The
		// 0xFF mask on the first term drops the sign bits that the arithmetic right shift copies
		// in for negative values.
		int returnValue = (int)((0xFF & (value >> 24)) |
			(0xFF00 & (value >> 8)) |
			(0xFF0000 & (value << 8)) |
			(0xFF000000 & (value << 24)));
		return returnValue;
	}

	private static long swapByteOrder(long value){
		ulong returnValue;
		// Shifting as ulong keeps the right shifts logical, so no sign bits leak into the high
		// bytes before the masks apply.
		ulong temp = (ulong)value;
		returnValue = (0xFF & (temp >> 56)) |
			(0xFF00 & (temp >> 40)) |
			(0xFF0000 & (temp >> 24)) |
			(0xFF000000 & (temp >> 8)) |
			(0xFF00000000 & (temp << 8)) |
			(0xFF0000000000 & (temp << 24)) |
			(0xFF000000000000 & (temp << 40)) |
			(0xFF00000000000000 & (temp << 56));
		return (long)returnValue;
	}

	private static ushort swapByteOrder(ushort value){
		// For 0x1234 this gives 0x3412.
		return (ushort)((0xFF & (value >> 8)) |
			(0xFF00 & (value << 8)));
	}

	private static uint swapByteOrder(uint value){
		uint returnValue = (uint)((0xFF & (value >> 24)) |
			(0xFF00 & (value >> 8)) |
			(0xFF0000 & (value << 8)) |
			(0xFF000000 & (value << 24)));
		return returnValue;
	}

	private static double swapByteOrder(double value){
		// Reverses the eight bytes of the double's bit pattern and reinterprets them, so the
		// number itself is never converted arithmetically.
		byte[] temp = BitConverter.GetBytes(value);
		Array.Reverse(temp, 0, temp.Length);
		return BitConverter.ToDouble(temp, 0);
	}
}

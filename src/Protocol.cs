/// <summary>
/// Holds three ushort constants, 10001 to 10003, named for socket connect, exception and
/// disconnect.
/// </summary>
public class Protocol
{
	public const ushort Connect = 10001;
	public const ushort Exception = 10002;
	public const ushort Disconnect = 10003;
}

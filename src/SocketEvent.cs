/// <summary>
/// What a SocketClient hands its listeners: the message id of the frame (or Protocol.Connect,
/// Exception, Disconnect for the state of the link) and a ByteBuffer holding the protobuf body, with
/// socketId set to the client's id.
/// </summary>
public class SocketEvent
{
	public const string ON_CONNECTED = "ON_CONNECTED";
	public const string ON_DATA = "ON_DATA";
	public const string ON_DISCONNECT = "ON_DISCONNECT";

	public ushort msgId;
	public ByteBuffer buffer;

	public SocketEvent(ushort msgId, ByteBuffer buffer)
	{
		this.msgId = msgId;
		this.buffer = buffer;
	}
}

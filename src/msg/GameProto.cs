/*
 * Defines enums and message classes that protobuf-net turns into protocol-buffer bytes and back,
 * covering login, heartbeat, matching, play rooms, team rooms and chat. Each class only holds
 * data: a property over a private backing field, with the wire tag set by ProtoMember. The classes
 * have no logic and share no state. ServerInfo is nested inside GoRoomInfoRes, AgainGameRes and
 * GroupRoomGoGameReqs, PlayerInfo fills the matching lists, and GroupPlayerInfo fills the
 * team-room lists. Only the Value and tag numbers reach the wire, so renaming members is harmless,
 * but renumbering breaks every peer that reads these bytes.
 */
using ProtoBuf;

namespace msg
{
	/// <summary>
	/// Login result, numbered as room.Code; SUCCESSED is 0.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"Code")]
	public enum Code
	{
		
		/// <summary>
		/// The Value number is what gets encoded, and the Name is used only for schema naming.
		/// Because SUCCESSED is 0, it is also what LoginRes.Code holds until something assigns it.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"SUCCESSED", Value=0)]
		SUCCESSED = 0,
		
		[global::ProtoBuf.ProtoEnum(Name=@"NOT_EXIST", Value=1)]
		NOT_EXIST = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"NO", Value=2)]
		NO = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"BLOCKED", Value=3)]
		BLOCKED = 3,
		
		[global::ProtoBuf.ProtoEnum(Name=@"AUTHENTICATION_FAILED", Value=4)]
		AUTHENTICATION_FAILED = 4,
		
		[global::ProtoBuf.ProtoEnum(Name=@"SERVER_INTERNAL_ANOMALIES", Value=5)]
		SERVER_INTERNAL_ANOMALIES = 5
	}
	
	/// <summary>
	/// Numbering starts at 1, so no member equals 0, and 0 is the value ErrorRes.Err holds until it
	/// is assigned.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"Error")]
	public enum Error
	{
		
		[global::ProtoBuf.ProtoEnum(Name=@"SERVER_INTERNAL", Value=1)]
		SERVER_INTERNAL = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"REPETITION_LOGGING", Value=2)]
		REPETITION_LOGGING = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GROUPROOM_FULL", Value=3)]
		GROUPROOM_FULL = 3,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GROUPROOM_NO_ENTRANCE", Value=4)]
		GROUPROOM_NO_ENTRANCE = 4,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GROUPROOM_NO_PLAYER", Value=5)]
		GROUPROOM_NO_PLAYER = 5,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GROUPROOM_NO_GROUP", Value=6)]
		GROUPROOM_NO_GROUP = 6,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GROUPROOM_NO_HOUSEHOLDER", Value=7)]
		GROUPROOM_NO_HOUSEHOLDER = 7
	}
	
	/// <summary>
	/// The numbers equal LocalRoomType and the socket ids of the rooms.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"RoomType")]
	public enum RoomType
	{
		
		/// <summary>
		/// Numbering starts at 1, so default(RoomType) is 0 and matches no member.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"CHAOS", Value=1)]
		CHAOS = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"PLAYROOM", Value=2)]
		PLAYROOM = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GROUPROOM", Value=3)]
		GROUPROOM = 3
	}
	
	[global::ProtoBuf.ProtoContract(Name=@"GoPlayRoomCode")]
	public enum GoPlayRoomCode
	{
		
		/// <summary>
		/// YES_ENTRANCE is 0, so it is the default of FindPlayRoomRes.Code.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"YES_ENTRANCE", Value=0)]
		YES_ENTRANCE = 0,
		
		[global::ProtoBuf.ProtoEnum(Name=@"NO_ENTRANCE", Value=1)]
		NO_ENTRANCE = 1
	}
	
	[global::ProtoBuf.ProtoContract(Name=@"ChatType")]
	public enum ChatType
	{
		
		/// <summary>
		/// Numbering starts at 1, so default(ChatType) is 0 and matches no member.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_TEXT", Value=1)]
		TYPE_TEXT = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_VOICE", Value=2)]
		TYPE_VOICE = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_FACE", Value=3)]
		TYPE_FACE = 3
	}
	
	/// <summary>
	/// Where a room server is and how to log in to it (Porp is its port).
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ServerInfo")]
	public class ServerInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Tag 1 with a string uses length-delimited wire type 2, so its key byte is (1&lt;&lt;3)|2
		/// = 0x0A. IsRequired makes protobuf-net write the field even when it holds its default
		/// value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Ip
		{
			get { return this._Ip; }
			set { this._Ip = value; }
		}
		/// <summary>
		/// TwosComplement is a plain varint holding 7 bits per byte. For example, 8080 is written
		/// as key 0x10 followed by two bytes, because 128 ≤ 8080 &lt; 16384. A negative value takes
		/// ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Porp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Porp
		{
			get { return this._Porp; }
			set { this._Porp = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Token
		{
			get { return this._Token; }
			set { this._Token = value; }
		}
		/// <summary>
		/// This is a varint under tag 4 (key 0x20), written even when it is 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"RoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RoomId
		{
			get { return this._RoomId; }
			set { this._RoomId = value; }
		}
		/// <summary>
		/// Until assigned, the strings are null and the ints are 0.
		/// </summary>
		private string _Ip;
		private int _Porp;
		private string _Token;
		private int _RoomId;
		/// <summary>
		/// This holds any fields whose tags this class does not declare, so they survive a
		/// read-then-write. It stays null until first requested with createIfMissing.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// This is an explicit interface implementation, so it is reached only through IExtensible.
		/// When createIfMissing is false it returns the current store without creating one, and the
		/// result can be null.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerInfo")]
	public class PlayerInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// A 64-bit varint: ids below 2^35 fit in five bytes, and larger ones take up to nine, or
		/// ten if negative.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
		}
		private long _PlayerId;
		private string _Name;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A member of a team; IsHouseholder marks the leader.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GroupPlayerInfo")]
	public class GroupPlayerInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Tags 1 and 2 have the same numbers and types as in PlayerInfo. Tag 3 is the only extra
		/// field, so a PlayerInfo body read as a GroupPlayerInfo gives IsHouseholder false.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
		}
		/// <summary>
		/// The bool is encoded as varint 0 or 1 under key 0x18. Because IsRequired is set, a false
		/// value is still written as the two bytes 0x18 0x00.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"IsHouseholder", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool IsHouseholder
		{
			get { return this._IsHouseholder; }
			set { this._IsHouseholder = value; }
		}
		private long _PlayerId;
		private string _Name;
		private bool _IsHouseholder;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Login to the main server; Token is the session of the HTTP login.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LoginReq")]
	public class LoginReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Tags 1 to 3 are a varint long, then two length-delimited strings (keys 0x08, 0x12 and
		/// 0x1A). All three are written on every send.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
		}
		/// <summary>
		/// Strings are encoded as UTF-8 after a length prefix that counts bytes, not characters.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Token
		{
			get { return this._Token; }
			set { this._Token = value; }
		}
		private long _PlayerId;
		private string _Name;
		private string _Token;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LoginRes")]
	public class LoginRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The enum is written as its int value in a varint. A success therefore still costs two
		/// bytes, 0x08 0x00, because IsRequired forces the 0 out.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public Code Code
		{
			get { return this._Code; }
			set { this._Code = value; }
		}
		private Code _Code;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ErrorRes")]
	public class ErrorRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Encoded like LoginRes.Code: the Error number as a varint under key 0x08, always written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Err", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public Error Err
		{
			get { return this._Err; }
			set { this._Err = value; }
		}
		private Error _Err;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The server sends its clock in Time (DateTime ticks); the client answers empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"HeartbeatReqs")]
	public class HeartbeatReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is optional, and the DefaultValue of 0 tells protobuf-net to leave out a Time equal
		/// to 0. An unset Time and an empty body therefore serialize to the same zero bytes. Tick
		/// counts at or above 2^56 take nine varint bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long Time
		{
			get { return this._Time; }
			set { this._Time = value; }
		}
		private long _Time;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No fields; echoed by the server.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PingReqs")]
	public class PingReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Only the extension hook is declared, so the serialized body has zero bytes and the
		/// message type must come from whatever frames it.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChangeNicknameReq")]
	public class ChangeNicknameReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is the only field, written as key 0x0A, a byte-length prefix and UTF-8 bytes. For
		/// example, four characters of three UTF-8 bytes each give a length of 12.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
		}
		private string _Name;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No fields; echoed by the server when matching starts.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GoMatchingReqs")]
	public class GoMatchingReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The body is empty, so the bytes alone cannot tell this message from the other empty ones
		/// here.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No fields; echoed by the server when matching stops.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ExitMatchingReqs")]
	public class ExitMatchingReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This also serializes to nothing, the same as GoMatchingReqs.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The players matched so far.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InitTeamInfoRes")]
	public class InitTeamInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The list is created once and exposed only through a getter. protobuf-net fills it by
		/// calling Add, so reading into an instance that already holds players appends to them
		/// instead of replacing them.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlayerInfo> _Player = new global::System.Collections.Generic.List<PlayerInfo>();
		/// <summary>
		/// A repeated field: each PlayerInfo is written as its own length-delimited entry under tag
		/// 1, in list order. An empty list writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlayerInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChangeTeamInfoRes")]
	public class ChangeTeamInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The layout is the same as InitTeamInfoRes, so the same player list produces identical
		/// bytes in either message.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlayerInfo> _Player = new global::System.Collections.Generic.List<PlayerInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlayerInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The room server to connect to.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GoRoomInfoRes")]
	public class GoRoomInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The nested ServerInfo is written length-delimited under key 0x0A, and its own four
		/// fields sit inside that length.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Server", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ServerInfo Server
		{
			get { return this._Server; }
			set { this._Server = value; }
		}
		private ServerInfo _Server;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A game the player can go back into.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AgainGameRes")]
	public class AgainGameRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// RoomType is written as a varint under tag 1, and the nested ServerInfo follows under tag
		/// 2 (key 0x12).
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Room", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public RoomType Room
		{
			get { return this._Room; }
			set { this._Room = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Server", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ServerInfo Server
		{
			get { return this._Server; }
			set { this._Server = value; }
		}
		private RoomType _Room;
		private ServerInfo _Server;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FindPlayRoomReq")]
	public class FindPlayRoomReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is the only field, a varint int under tag 1.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PlayRoomId
		{
			get { return this._PlayRoomId; }
			set { this._PlayRoomId = value; }
		}
		private int _PlayRoomId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Num is the number of players in the room, Phase a playroom.PlayRoomPhase number.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FindPlayRoomRes")]
	public class FindPlayRoomRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Because IsRequired is set, YES_ENTRANCE (0) is still written explicitly, as 0x08 0x00.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public GoPlayRoomCode Code
		{
			get { return this._Code; }
			set { this._Code = value; }
		}
		/// <summary>
		/// This is a plain int count, written even when 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Num
		{
			get { return this._Num; }
			set { this._Num = value; }
		}
		/// <summary>
		/// This is declared as an int, not as an enum type, so it reaches the wire as a bare number
		/// with no enum mapping in this code.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Phase
		{
			get { return this._Phase; }
			set { this._Phase = value; }
		}
		private GoPlayRoomCode _Code;
		private int _Num;
		private int _Phase;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Tags as playroom.PlayRoomInfoRes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CreationPlayRoomReq")]
	public class CreationPlayRoomReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The three ints are written as varints under tags 1, 2 and 3, all required.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"MapId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int MapId
		{
			get { return this._MapId; }
			set { this._MapId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"TimeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int TimeId
		{
			get { return this._TimeId; }
			set { this._TimeId = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"RoundId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RoundId
		{
			get { return this._RoundId; }
			set { this._RoundId = value; }
		}
		private int _MapId;
		private int _TimeId;
		private int _RoundId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CreationGroupRoomReq")]
	public class CreationGroupRoomReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// There are no fields, so the request body is empty.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CreationGroupRoomRes")]
	public class CreationGroupRoomRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The tag numbers and types match GoGroupRoomReq and the first two tags of
		/// InvitationGroupRoomRes, so the id and token carry over with the same encoding.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GroupRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GroupRoomId
		{
			get { return this._GroupRoomId; }
			set { this._GroupRoomId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Token
		{
			get { return this._Token; }
			set { this._Token = value; }
		}
		private int _GroupRoomId;
		private string _Token;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GoGroupRoomReq")]
	public class GoGroupRoomReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The id is a varint under tag 1 and the token a string under tag 2, both always written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GroupRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GroupRoomId
		{
			get { return this._GroupRoomId; }
			set { this._GroupRoomId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Token
		{
			get { return this._Token; }
			set { this._Token = value; }
		}
		private int _GroupRoomId;
		private string _Token;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GoGroupRoomRes")]
	public class GoGroupRoomRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is repeated GroupPlayerInfo under tag 1 and is filled through Add, like the other
		/// get-only lists here. An empty team writes no bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<GroupPlayerInfo> _Player = new global::System.Collections.Generic.List<GroupPlayerInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GroupPlayerInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChangeGroupRoomRes")]
	public class ChangeGroupRoomRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The layout is the same as GoGroupRoomRes, so the two bodies are interchangeable byte for
		/// byte.
		/// </summary>
		private readonly global::System.Collections.Generic.List<GroupPlayerInfo> _Player = new global::System.Collections.Generic.List<GroupPlayerInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<GroupPlayerInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// PlayerId is the friend invited.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InvitationGroupRoomReq")]
	public class InvitationGroupRoomReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is a 64-bit varint under tag 1, the only field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private long _PlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// An invitation; PlayerId is the player who invites.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"InvitationGroupRoomRes")]
	public class InvitationGroupRoomRes : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GroupRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GroupRoomId
		{
			get { return this._GroupRoomId; }
			set { this._GroupRoomId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Token
		{
			get { return this._Token; }
			set { this._Token = value; }
		}
		/// <summary>
		/// The long sits under tag 3 (key 0x18), after the group id and token.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private int _GroupRoomId;
		private string _Token;
		private long _PlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"KickGroupRoomPlayerReqs")]
	public class KickGroupRoomPlayerReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is the only field, a 64-bit varint under tag 1, always written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private long _PlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No fields; echoed by the server.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ExitGroupRoomReqs")]
	public class ExitGroupRoomReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The serialized body is zero bytes.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Sent empty by the leader; the server answers every member with the team room server.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GroupRoomGoGameReqs")]
	public class GroupRoomGoGameReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is optional, and its DefaultValue of null means a null Server is not written, so
		/// the request the leader sends is zero bytes. When Server is set it is written
		/// length-delimited under key 0x0A.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Server", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public ServerInfo Server
		{
			get { return this._Server; }
			set { this._Server = value; }
		}
		private ServerInfo _Server;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Tags as room.ChatInfoReqs.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GroupRoomChatInfoReqs")]
	public class GroupRoomChatInfoReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Tags 1 to 3 are a varint long, a string and an enum varint, all required.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// The text is UTF-8 with a byte-length prefix under key 0x12.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Info
		{
			get { return this._Info; }
			set { this._Info = value; }
		}
		/// <summary>
		/// The ChatType number is written as a varint under key 0x18. A value of 0 would still be
		/// written, even though no ChatType member has that value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public ChatType Type
		{
			get { return this._Type; }
			set { this._Type = value; }
		}
		private long _PlayerId;
		private string _Info;
		private ChatType _Type;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GroupRoomChatLockReqs")]
	public class GroupRoomChatLockReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This is the only field, a 64-bit varint under tag 1, always written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private long _PlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}

/*
 * Declares the protobuf-net contracts for the team room protocol: result and cell enums, login and
 * heartbeat requests, game state replies about the map, players, bombs, kills and scores, chat
 * messages, and requests and replies about robots a client drives. Each class maps fields to tag
 * numbers through ProtoMember attributes, and each implements IExtensible, so fields under tags it
 * doesn't declare are kept in extensionObject instead of dropped. Several messages nest others:
 * BombBursRes holds BombInfo rows that hold PlayerItem rows, and KillInfo is shared by three kill
 * messages.
 */
using ProtoBuf;

namespace grouproom
{
	/// <summary>
	/// Login result, numbered as room.Code; YES is 0.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"Code")]
	public enum Code
	{
		
		/// <summary>
		/// YES is the only member with 0, the value an unset Code holds, so a RoomLoginRes built
		/// without setting code reads as YES; because code is required, it still goes out as the
		/// two bytes 08 00.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"YES", Value=0)]
		YES = 0,
		
		/// <summary>
		/// The wire carries only the number, so a renamed member still decodes, while changing a
		/// number makes the two sides disagree on what each result means.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"NOT_EXIST", Value=1)]
		NOT_EXIST = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"NO", Value=2)]
		NO = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"BLOCKED", Value=3)]
		BLOCKED = 3,
		
		[global::ProtoBuf.ProtoEnum(Name=@"TOKEN_UNUSUAL", Value=4)]
		TOKEN_UNUSUAL = 4,
		
		[global::ProtoBuf.ProtoEnum(Name=@"SERVER_INTERNAL_ANOMALIES", Value=5)]
		SERVER_INTERNAL_ANOMALIES = 5
	}
	
	/// <summary>
	/// As room.GridGood.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"GridGood")]
	public enum GridGood
	{
		
		/// <summary>
		/// GRID_NONE is 0, the default of any unset GridGood field, so an UpdateUnknownRes whose
		/// Good was never set reads as GRID_NONE and is written as 08 00.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_NONE", Value=0)]
		GRID_NONE = 0,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_GOOD_BOX", Value=1)]
		GRID_GOOD_BOX = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_GOOD_BOMB", Value=2)]
		GRID_GOOD_BOMB = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_BOMB_NUM", Value=3)]
		GRID_PROP_BOMB_NUM = 3,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_BOMB_RANGE", Value=4)]
		GRID_PROP_BOMB_RANGE = 4,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_SHOES", Value=5)]
		GRID_PROP_SHOES = 5,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_BLUE_DIAMOND", Value=6)]
		GRID_PROP_BLUE_DIAMOND = 6,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_RED_DIAMOND", Value=7)]
		GRID_PROP_RED_DIAMOND = 7,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_PURPLE_DIAMOND", Value=8)]
		GRID_PROP_PURPLE_DIAMOND = 8,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_SHIELD", Value=9)]
		GRID_PROP_SHIELD = 9,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_SECCOTINE", Value=10)]
		GRID_PROP_SECCOTINE = 10,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_VIOLENT", Value=11)]
		GRID_PROP_VIOLENT = 11,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_REVERSE", Value=12)]
		GRID_PROP_REVERSE = 12,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_QUESTION", Value=13)]
		GRID_PROP_QUESTION = 13,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_NEEDLE", Value=14)]
		GRID_PROP_NEEDLE = 14,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_VIOLENT_BUFF", Value=15)]
		GRID_PROP_VIOLENT_BUFF = 15,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_SHIELD_BUFF", Value=16)]
		GRID_PROP_SHIELD_BUFF = 16,
		
		/// <summary>
		/// Numbering jumps from 16 to 21: no member holds 17 to 20, so a number in that gap has no
		/// name here. GRID_PROP_REVERSE_M (21) and GRID_PROP_SECCOTINE_M (22) are separate values
		/// from GRID_PROP_REVERSE (12) and GRID_PROP_SECCOTINE (10), so a comparison against one
		/// never matches the other.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_REVERSE_M", Value=21)]
		GRID_PROP_REVERSE_M = 21,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_SECCOTINE_M", Value=22)]
		GRID_PROP_SECCOTINE_M = 22
	}
	
	/// <summary>
	/// Members start at 1, so the default 0 of an unset ChatType names no member; since
	/// ChatInfoReqs.Type is required, a message whose Type was never set goes out with 0.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ChatType")]
	public enum ChatType
	{
		
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_TEXT", Value=1)]
		TYPE_TEXT = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_VOICE", Value=2)]
		TYPE_VOICE = 2
	}
	
	/// <summary>
	/// A result row of GameEndRes. Tags 1-5 as room.AccountsInfo; tag 6 (Stars there) is not used.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AccountsInfo")]
	public class AccountsInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Each field of the row is required and so is written even when zero. Integers use
		/// TwosComplement, the plain varint: a PlayerId of 300 is the key byte 08 and then AC 02,
		/// while a negative value would take ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Score
		{
			get { return this._Score; }
			set { this._Score = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Kill
		{
			get { return this._Kill; }
			set { this._Kill = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"ContinuousKill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ContinuousKill
		{
			get { return this._ContinuousKill; }
			set { this._ContinuousKill = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Del", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Del
		{
			get { return this._Del; }
			set { this._Del = value; }
		}
		/// <summary>
		/// GroupId sits at tag 7, past the gap at 6; a row whose sender includes tag 6 still
		/// decodes here, and that field is kept in extensionObject rather than lost.
		/// </summary>
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"GroupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GroupId
		{
			get { return this._GroupId; }
			set { this._GroupId = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"Rescue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Rescue
		{
			get { return this._Rescue; }
			set { this._Rescue = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"PropNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PropNum
		{
			get { return this._PropNum; }
			set { this._PropNum = value; }
		}
		/// <summary>
		/// Tags 8 to 10 follow; a row with Rescue 0, PropNum 0 and BoxNum 0 still carries 40 00 48
		/// 00 50 00, because each is required.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"BoxNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BoxNum
		{
			get { return this._BoxNum; }
			set { this._BoxNum = value; }
		}
		/// <summary>
		/// Backing fields start at 0, so any value a caller leaves unset is written as 0.
		/// </summary>
		private long _PlayerId;
		private int _Score;
		private int _Kill;
		private int _ContinuousKill;
		private int _Del;
		private int _GroupId;
		private int _Rescue;
		private int _PropNum;
		private int _BoxNum;
		/// <summary>
		/// Stays null until protobuf-net asks for it with createIfMissing true, which happens when
		/// a field with an undeclared tag is read; that field is then kept here and written back
		/// out on serialization.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// Explicit interface member, reached only through IExtensible;
		/// Extensible.GetExtensionObject takes the field by ref so it can create the store in
		/// place.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One kill pair; FirstKillRes, ContinuousKillRes and FinalityRes each nest exactly one
	/// KillInfo as a required length-prefixed field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"KillInfo")]
	public class KillInfo : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Both ids are required longs under keys 08 and 10; ids 300 and 5 make the body 08 AC 02
		/// 10 05.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"KillPlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long KillPlayerId
		{
			get { return this._KillPlayerId; }
			set { this._KillPlayerId = value; }
		}
		private long _PlayerId;
		private long _KillPlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A row of UpdatePlayerScoreRes; Score is required, so a score of 0 is still written as 10 00.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerScoreInfo")]
	public class PlayerScoreInfo : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Score
		{
			get { return this._Score; }
			set { this._Score = value; }
		}
		private long _PlayerId;
		private int _Score;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A player-and-cell pair with both fields required; BombInfo.Player holds a list of these.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerItem")]
	public class PlayerItem : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return this._GridId; }
			set { this._GridId = value; }
		}
		private long _PlayerId;
		private int _GridId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The outcome of one bomb, as room.BombInfo.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BombInfo")]
	public class BombInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// GridId, PlayerId and Score are required and always written; Place and Player are
		/// repeated and may hold no elements at all. protobuf-net writes members in tag order, so
		/// the body runs GridId (1), Place (2), Player (3), PlayerId (4), Score (5), whatever the
		/// order of the declarations.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return this._GridId; }
			set { this._GridId = value; }
		}
		/// <summary>
		/// Getter-only list made with the object: decoding adds each Place element to it in the
		/// order read, and a sender fills it with Add because there is no setter to replace it, so
		/// it is never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(2, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		/// <summary>
		/// Same pattern for Player: each PlayerItem element is its own length-prefixed entry under
		/// key 1A.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlayerItem> _Player = new global::System.Collections.Generic.List<PlayerItem>();
		[global::ProtoBuf.ProtoMember(3, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlayerItem> Player
		{
			get { return this._Player; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Score
		{
			get { return this._Score; }
			set { this._Score = value; }
		}
		private int _GridId;
		private long _PlayerId;
		private int _Score;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Login to the team room with the token and room id from msg.ServerInfo.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoomLoginReq")]
	public class RoomLoginReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// All four fields are required and written even when empty or zero.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Name and Token are strings, UTF-8 and length-prefixed under keys 12 and 1A; a Name of
		/// two Chinese characters takes six bytes, so its prefix is 06, not 02.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Token
		{
			get { return this._Token; }
			set { this._Token = value; }
		}
		/// <summary>
		/// RoomId is a plain varint under key 20; room 5 adds the bytes 20 05.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"RoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RoomId
		{
			get { return this._RoomId; }
			set { this._RoomId = value; }
		}
		private long _PlayerId;
		private string _Name;
		private string _Token;
		private int _RoomId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoomLoginRes")]
	public class RoomLoginRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// A single required enum written as its number: 0 decodes to YES, 3 to BLOCKED.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public Code code
		{
			get { return this._code; }
			set { this._code = value; }
		}
		private Code _code;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Time is optional with default 0: protobuf-net skips a field equal to its DefaultValue, so a
	/// heartbeat with Time 0 has an empty body, and a message without the field reads as 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoomHeartbeatReqs")]
	public class RoomHeartbeatReqs : global::ProtoBuf.IExtensible
	{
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
	/// No fields: it serializes to zero bytes, and any fields found when decoding into it go to
	/// extensionObject.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetRoomPlayerInfoReq")]
	public class GetRoomPlayerInfoReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Everybody matched into the game, with the team (GroupId) of each.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetRoomPlayerInfoRes")]
	public class GetRoomPlayerInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One PlayerSmallInfo per element, written unpacked, each under key 0A; a reply with no
		/// players decodes to an empty list, never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlayerSmallInfo> _Player = new global::System.Collections.Generic.List<PlayerSmallInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlayerSmallInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Sent empty when ready; the reply carries the map, the seconds of play and the team name.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GoGameRoomReqs")]
	public class GoGameRoomReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// All three fields are optional with default 0 and left out when 0, so the request built
		/// empty has an empty body, and in the reply a MapId, Timer or GroupNameId of 0 can't be
		/// told apart from a field that was absent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"MapId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int MapId
		{
			get { return this._MapId; }
			set { this._MapId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int Timer
		{
			get { return this._Timer; }
			set { this._Timer = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"GroupNameId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int GroupNameId
		{
			get { return this._GroupNameId; }
			set { this._GroupNameId = value; }
		}
		private int _MapId;
		private int _Timer;
		private int _GroupNameId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameMapInfoRes")]
	public class GameMapInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Only a repeated Place list; a reply with no entries decodes to an empty list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Tag 2, as room.GamePlayerInfoRes.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GamePlayerInfoRes")]
	public class GamePlayerInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Decoding fills this list only from tag 2; PlayerInfo entries sent under tag 1 would end
		/// up in extensionObject.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlayerInfo> _Player = new global::System.Collections.Generic.List<PlayerInfo>();
		[global::ProtoBuf.ProtoMember(2, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlayerInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AddGamePlayerInfoRes")]
	public class AddGamePlayerInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// A single required nested PlayerInfo, written as a length-prefixed message under key 0A.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PlayerInfo Player
		{
			get { return this._Player; }
			set { this._Player = value; }
		}
		private PlayerInfo _Player;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RemovePlayerFromMapRes")]
	public class RemovePlayerFromMapRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One required PlayerId; an id of 0 is still written as 08 00.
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
	/// Four required varints under tags 1 to 4. RobotMoveReqs uses the same four tags and formats,
	/// so those fields encode alike in both: PlayerId 300, Point 1, Vector 2, GridId 40 give 08 AC
	/// 02 10 01 18 02 20 28.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerMoveReqs")]
	public class PlayerMoveReqs : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Point
		{
			get { return this._Point; }
			set { this._Point = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Vector", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Vector
		{
			get { return this._Vector; }
			set { this._Vector = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return this._GridId; }
			set { this._GridId = value; }
		}
		private long _PlayerId;
		private int _Point;
		private int _Vector;
		private int _GridId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameEndRes")]
	public class GameEndRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One AccountsInfo per element, each a length-prefixed message under key 0A; a result with
		/// no rows decodes to an empty list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<AccountsInfo> _Player = new global::System.Collections.Generic.List<AccountsInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<AccountsInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No fields, as the three that follow.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlacePropReq")]
	public class PlayerPlacePropReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Even with no members the store is kept, so fields found when decoding a body into this
		/// type are not dropped.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Zero bytes on the wire like its neighbours; unlike RobotPlaceBombReq it names no player, so
	/// the acting player is not in the body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlaceBombReq")]
	public class PlayerPlaceBombReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlaceShieldReq")]
	public class PlayerPlaceShieldReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlaceViolentReq")]
	public class PlayerPlaceViolentReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds only a repeated list of cell ids under tag 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerBombBurstReq")]
	public class PlayerBombBurstReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// List&lt;int&gt; with TwosComplement and no IsPacked, so each id gets its own key: ids 12
		/// and 300 encode as 08 0C 08 AC 02, and an empty list writes nothing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _GridId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> GridId
		{
			get { return this._GridId; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Cells that changed (a bomb placed, a box gone, a prop dropped). PlayerId is the player who caused it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpDatePlaceInfoRes")]
	public class UpDatePlaceInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Place is repeated and may be empty; PlayerId (key 10) and Score (key 18) are required
		/// and written even when 0.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Score
		{
			get { return this._Score; }
			set { this._Score = value; }
		}
		private long _PlayerId;
		private int _Score;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The outcome of bursting bombs, one BombInfo per bomb.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BombBursRes")]
	public class BombBursRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Nested three levels: each BombInfo element is length-prefixed under key 0A and holds its
		/// own Place and Player lists, so one reply reports several bombs.
		/// </summary>
		private readonly global::System.Collections.Generic.List<BombInfo> _Bomb = new global::System.Collections.Generic.List<BombInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Bomb", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<BombInfo> Bomb
		{
			get { return this._Bomb; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Sent when a player's dying time has run out.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerDelReq")]
	public class PlayerDelReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One required id; PlayerId 300 makes the body 08 AC 02.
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
	/// A player is out. SPlayerId is the killer, Place the props the player dropped.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerDelRes")]
	public class PlayerDelRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Tags run 1, 3, 4, 5: tag 2 has no member, so a field under it is kept in
		/// extensionObject, not mapped to any property.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Place uses tag 3, key 1A, and decodes to an empty list when no entries are sent.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(3, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"SPlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long SPlayerId
		{
			get { return this._SPlayerId; }
			set { this._SPlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Score
		{
			get { return this._Score; }
			set { this._Score = value; }
		}
		private long _PlayerId;
		private long _SPlayerId;
		private int _Score;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// No fields: the message type alone is the request, as for the two that follow.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerReviveReq")]
	public class PlayerReviveReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Zero bytes on the wire; its robot counterpart RobotReviveReq adds a required PlayerId.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty like PlayerReviveReq; RobotUseNeedleReq is the form that names a robot.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerUseNeedleReq")]
	public class PlayerUseNeedleReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Empty body; nothing in it picks which players' scores are asked for.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetUpdatePlayerScoreReq")]
	public class GetUpdatePlayerScoreReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A trapped player was freed.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RemovePlayerHelpRes")]
	public class RemovePlayerHelpRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One required PlayerId under key 08.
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
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FirstKillRes")]
	public class FirstKillRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Players holds a single KillInfo, not a list, written as a required nested message under
		/// key 0A.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Players", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public KillInfo Players
		{
			get { return this._Players; }
			set { this._Players = value; }
		}
		private KillInfo _Players;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Num is the length of the kill streak.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ContinuousKillRes")]
	public class ContinuousKillRes : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Players", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public KillInfo Players
		{
			get { return this._Players; }
			set { this._Players = value; }
		}
		/// <summary>
		/// Num follows as a plain varint under key 10; a streak of 3 adds the bytes 10 03.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Num
		{
			get { return this._Num; }
			set { this._Num = value; }
		}
		private KillInfo _Players;
		private int _Num;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A streak ended by a kill; Num is the streak that was ended.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FinalityRes")]
	public class FinalityRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Same tags and types as ContinuousKillRes, so for equal values the two bodies are byte
		/// for byte alike; only the message type tells them apart.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Players", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public KillInfo Players
		{
			get { return this._Players; }
			set { this._Players = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Num
		{
			get { return this._Num; }
			set { this._Num = value; }
		}
		private KillInfo _Players;
		private int _Num;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpdatePlayerScoreRes")]
	public class UpdatePlayerScoreRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One PlayerScoreInfo per element, each length-prefixed: a row with PlayerId 300 and Score
		/// 5 is 0A 05 08 AC 02 10 05, the 05 after 0A being the length of the five inner bytes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlayerScoreInfo> _PlayerScore = new global::System.Collections.Generic.List<PlayerScoreInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"PlayerScore", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlayerScoreInfo> PlayerScore
		{
			get { return this._PlayerScore; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The server reports an internal error. Nobody reads a field of it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameErrorRes")]
	public class GameErrorRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// With no members, every field the server puts in this message ends up here.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpDatePlayerBaseInfoRes")]
	public class UpDatePlayerBaseInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One required PlayerBaseInfo under key 0A; SelectRobotRes lists the same type.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PlayerBaseInfo Player
		{
			get { return this._Player; }
			set { this._Player = value; }
		}
		private PlayerBaseInfo _Player;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Bombs the player has left.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpdatePlayerRemainderBombNumRes")]
	public class UpdatePlayerRemainderBombNumRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// BombNum takes tag 1 and PlayerId tag 2, the other way round from messages such as
		/// PlayerDelReq where PlayerId is tag 1, so the id fields don't line up across these types.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombNum
		{
			get { return this._BombNum; }
			set { this._BombNum = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private int _BombNum;
		private long _PlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerAddBuffRes")]
	public class PlayerAddBuffRes : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// BuffId is a plain int under key 10, not an enum, so decoding takes any number without
		/// naming it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"BuffId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BuffId
		{
			get { return this._BuffId; }
			set { this._BuffId = value; }
		}
		private long _PlayerId;
		private int _BuffId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The cell the server puts the player on.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpdatePlayerRes")]
	public class UpdatePlayerRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Only a required GridId under key 08; the message carries no player id.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return this._GridId; }
			set { this._GridId = value; }
		}
		private int _GridId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// What a "?" prop turned into.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpdateUnknownRes")]
	public class UpdateUnknownRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Good is encoded as its enum number: GRID_PROP_SHOES arrives as 08 05. PlayerId follows
		/// at tag 2, key 10.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Good", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public GridGood Good
		{
			get { return this._Good; }
			set { this._Good = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private GridGood _Good;
		private long _PlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpdateKillPropRes")]
	public class UpdateKillPropRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// SkillProp is a required nested PropInfo under key 0A; PlayerId follows under key 10.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"SkillProp", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PropInfo SkillProp
		{
			get { return this._SkillProp; }
			set { this._SkillProp = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private PropInfo _SkillProp;
		private long _PlayerId;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Sent empty; the reply carries the seconds left in Timer.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpdateTimerReqs")]
	public class UpdateTimerReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Optional with default 0, like the fields of GoGameRoomReqs: the empty request has an
		/// empty body, and a reply with 0 seconds left carries no Timer field but still decodes to
		/// 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int Timer
		{
			get { return this._Timer; }
			set { this._Timer = value; }
		}
		private int _Timer;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A chat line or voice url, relayed to every player in the room.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatInfoReqs")]
	public class ChatInfoReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// All three fields are required; PlayerId comes first under key 08.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Info is UTF-8 and length-prefixed under key 12, so the byte length sets the prefix: a
		/// line of two Chinese characters is 12 06 followed by six bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Info
		{
			get { return this._Info; }
			set { this._Info = value; }
		}
		/// <summary>
		/// Type is required, so TYPE_TEXT goes out as 18 01 and TYPE_VOICE as 18 02; left unset it
		/// goes out as 18 00, a number ChatType doesn't name.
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
	
	/// <summary>
	/// A player muted chat; relayed to every player in the room.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ChatLockReqs")]
	public class ChatLockReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// A single required PlayerId under key 08; the message holds no on or off flag.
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
	/// The robots this client offers to drive.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SelectRobotReq")]
	public class SelectRobotReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Repeated longs written unpacked under key 08: offering 5 and 7 gives 08 05 08 07, and an
		/// empty offer writes nothing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<long> _PlayerId = new global::System.Collections.Generic.List<long>();
		[global::ProtoBuf.ProtoMember(1, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<long> PlayerId
		{
			get { return this._PlayerId; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The robots this client drives from now on.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SelectRobotRes")]
	public class SelectRobotRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Each PlayerBaseInfo element is length-prefixed under key 0A; the same type is the
		/// payload of UpDatePlayerBaseInfoRes.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlayerBaseInfo> _Player = new global::System.Collections.Generic.List<PlayerBaseInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlayerBaseInfo> Player
		{
			get { return this._Player; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Robots this client stops driving.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FreeRobotReq")]
	public class FreeRobotReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Same layout as SelectRobotReq, repeated longs under tag 1, though the property is named
		/// PlayerIds.
		/// </summary>
		private readonly global::System.Collections.Generic.List<long> _PlayerIds = new global::System.Collections.Generic.List<long>();
		[global::ProtoBuf.ProtoMember(1, Name = @"PlayerIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<long> PlayerIds
		{
			get { return this._PlayerIds; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Asks this client to drive Num of the robots listed.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"VoteRobotRes")]
	public class VoteRobotRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Num is sent on its own, not derived from the list: with Num 2 and ids 5, 7, 9 the body
		/// is 08 02 10 05 10 07 10 09.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Num
		{
			get { return this._Num; }
			set { this._Num = value; }
		}
		private readonly global::System.Collections.Generic.List<long> _PlayerId = new global::System.Collections.Generic.List<long>();
		[global::ProtoBuf.ProtoMember(2, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<long> PlayerId
		{
			get { return this._PlayerId; }
		}
		private int _Num;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"LiberateRobotRes")]
	public class LiberateRobotRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One required PlayerId under key 08; RemoveRobotRes has the identical layout.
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
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RemoveRobotRes")]
	public class RemoveRobotRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Same single-field layout as LiberateRobotRes, so the bodies alone can't say which of the
		/// two was sent.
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
	/// A robot move, tags 1-4 as PlayerMoveReqs. The relay sets Lawful false when the move was refused.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RobotMoveReqs")]
	public class RobotMoveReqs : global::ProtoBuf.IExtensible
	{
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Point
		{
			get { return this._Point; }
			set { this._Point = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Vector", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Vector
		{
			get { return this._Vector; }
			set { this._Vector = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return this._GridId; }
			set { this._GridId = value; }
		}
		/// <summary>
		/// Lawful is a required bool written as a varint under key 28, so false is still sent as 28
		/// 00.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Lawful", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool Lawful
		{
			get { return this._Lawful; }
			set { this._Lawful = value; }
		}
		/// <summary>
		/// Frame is a varint under key 30 with no counterpart in PlayerMoveReqs.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"Frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Frame
		{
			get { return this._Frame; }
			set { this._Frame = value; }
		}
		private long _PlayerId;
		private int _Point;
		private int _Vector;
		private int _GridId;
		private bool _Lawful;
		private int _Frame;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A robot action; PlayerId is the robot, as for the five that follow.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RobotPlaceBombReq")]
	public class RobotPlaceBombReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// One required PlayerId under key 08; the next five robot requests share this exact
		/// layout, so the body alone doesn't say which action it is.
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
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RobotPlacePropReq")]
	public class RobotPlacePropReq : global::ProtoBuf.IExtensible
	{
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
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RobotPlaceShieldReq")]
	public class RobotPlaceShieldReq : global::ProtoBuf.IExtensible
	{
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
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RobotPlaceViolentReq")]
	public class RobotPlaceViolentReq : global::ProtoBuf.IExtensible
	{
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
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RobotReviveReq")]
	public class RobotReviveReq : global::ProtoBuf.IExtensible
	{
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
	/// Mirrors PlayerUseNeedleReq, adding the PlayerId that the empty player version lacks.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RobotUseNeedleReq")]
	public class RobotUseNeedleReq : global::ProtoBuf.IExtensible
	{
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

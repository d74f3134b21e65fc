/*
 * Declares the protobuf-net contracts for the messages of a play room: enums for login results,
 * cell contents, game errors, chat kinds and room phases, and classes that carry them as numbered
 * fields. Each class only holds data. The number in each ProtoMember fixes where a value sits on
 * the wire, not the property name or its place in the class, so renumbering a field breaks any
 * peer still on the old layout. Map, update and death messages nest lists of PlaceInfo, kill
 * messages a KillInfo, and the round end AccountsInfo rows. Every class keeps an extension object,
 * so fields it has no member for are held on read and written back out.
 */
using ProtoBuf;

namespace playroom
{
	/// <summary>
	/// Login result. The numbers of the names it shares with room.Code are the same; SUCCEED is 0.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"Code")]
	public enum Code
	{
		
		/// <summary>
		/// Zero is also default(Code), so a result that is never assigned reads as SUCCEED. The
		/// numbers skip 1, so a 1 read off the wire matches no member here.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"SUCCEED", Value=0)]
		SUCCEED = 0,
		
		[global::ProtoBuf.ProtoEnum(Name=@"FAILURE", Value=2)]
		FAILURE = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"BLOCKED", Value=3)]
		BLOCKED = 3,
		
		[global::ProtoBuf.ProtoEnum(Name=@"TOKEN_UNUSUAL", Value=4)]
		TOKEN_UNUSUAL = 4,
		
		[global::ProtoBuf.ProtoEnum(Name=@"SERVER_INTERNAL_ANOMALIES", Value=5)]
		SERVER_INTERNAL_ANOMALIES = 5,
		
		[global::ProtoBuf.ProtoEnum(Name=@"FULL", Value=6)]
		FULL = 6
	}
	
	/// <summary>
	/// As room.GridGood, plus the stone that the room map grows.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"GridGood")]
	public enum GridGood
	{
		
		/// <summary>
		/// Zero is both the empty cell and default(GridGood), so any GridGood field left unset
		/// reads as an empty cell, such as Good on a new UpdateUnknownRes.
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
		/// The numbers jump from 16 to 21, and 17 to 20 match no member. A table indexed by
		/// GridGood, or a loop from 0 up to the largest member, has to allow for those four unnamed
		/// slots.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_REVERSE_M", Value=21)]
		GRID_PROP_REVERSE_M = 21,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_SECCOTINE_M", Value=22)]
		GRID_PROP_SECCOTINE_M = 22,
		
		/// <summary>
		/// At 23, the largest number, a plain array indexed by GridGood needs 24 entries.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_STONE", Value=23)]
		GRID_PROP_STONE = 23
	}
	
	/// <summary>
	/// Numbering starts at 1, so default(GameError) is 0 and names no member. A GameErrorRes whose
	/// Err was never set holds that unnamed 0.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"GameError")]
	public enum GameError
	{
		
		[global::ProtoBuf.ProtoEnum(Name=@"MOVE_GRID_NOTHING", Value=1)]
		MOVE_GRID_NOTHING = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"MOVE_GRID_NOMOVE", Value=2)]
		MOVE_GRID_NOMOVE = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"NO_ADD_BOMB", Value=3)]
		NO_ADD_BOMB = 3,
		
		[global::ProtoBuf.ProtoEnum(Name=@"LOAD_SKIN_ERROR", Value=4)]
		LOAD_SKIN_ERROR = 4,
		
		[global::ProtoBuf.ProtoEnum(Name=@"SERVER_INTERNAL", Value=5)]
		SERVER_INTERNAL = 5
	}
	
	/// <summary>
	/// Like GameError, this enum has no 0 member. Type on a new ChatInfoReqs is 0 and names none of
	/// the three kinds until it is assigned.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"ChatType")]
	public enum ChatType
	{
		
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_TEXT", Value=1)]
		TYPE_TEXT = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_VOICE", Value=2)]
		TYPE_VOICE = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"TYPE_FACE", Value=3)]
		TYPE_FACE = 3
	}
	
	/// <summary>
	/// The numbers equal LocalMsg.PlayRoomPhase: msg.FindPlayRoomRes carries the phase as a plain int.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"PlayRoomPhase")]
	public enum PlayRoomPhase
	{
		
		/// <summary>
		/// Phases are numbered 1 to 4 with no 0, so the Phase of a new PlayRoomRoundEndRes names no
		/// phase until it is set.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"PREPARE_PHASE", Value=1)]
		PREPARE_PHASE = 1,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GAME_PHASE", Value=2)]
		GAME_PHASE = 2,
		
		[global::ProtoBuf.ProtoEnum(Name=@"GAME_CLEARING_PHASE", Value=3)]
		GAME_CLEARING_PHASE = 3,
		
		[global::ProtoBuf.ProtoEnum(Name=@"END_PHASE", Value=4)]
		END_PHASE = 4
	}
	
	/// <summary>
	/// A player waiting in the room; IsHouseholder marks the owner.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BPlayerInfo")]
	public class BPlayerInfo : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Field 1 is a plain varint with tag byte 0x08, so an id of 300 goes out as 0x08 0xAC
		/// 0x02. IsRequired makes protobuf-net write it even when the id is 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Field 2 is written as a length-prefixed UTF-8 string under tag byte 0x12. A name of n
		/// UTF-8 bytes takes n plus at least two bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string PlayerName
		{
			get { return this._PlayerName; }
			set { this._PlayerName = value; }
		}
		/// <summary>
		/// Sent as a varint 0 or 1 under field 3. Because it is required, false is still written,
		/// so a reader gets the flag stated for every player instead of inferring it from absence.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"IsHouseholder", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool IsHouseholder
		{
			get { return this._IsHouseholder; }
			set { this._IsHouseholder = value; }
		}
		private long _PlayerId;
		private string _PlayerName;
		private bool _IsHouseholder;
		/// <summary>
		/// Holds fields read from the wire that this class has no member for. It starts null, and
		/// Extensible.GetExtensionObject creates it only when createIfMissing is true, so a message
		/// with no unknown fields carries no extra object. Every class below repeats this pattern.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// Implemented explicitly, so it is reached only through an IExtensible reference, which is
		/// how protobuf-net calls it while reading and writing. Code holding a BPlayerInfo cannot
		/// call it directly.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The cells that make up the map of the round.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayRoomGameMapInfoRes")]
	public class PlayRoomGameMapInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Readonly and created inline, so Place is never null and has no setter. protobuf-net
		/// fills it by calling Add on this list, so reading into an instance that already holds
		/// cells appends to them rather than replacing them.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		/// <summary>
		/// Repeated field 1: each PlaceInfo is its own length-prefixed entry under tag byte 0x0A,
		/// in list order. An empty list writes nothing at all.
		/// </summary>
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
	/// A movement update, as room.PlayerMoveReqs.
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
		/// <summary>
		/// Point, Vector and GridId are 32-bit ints in plain varint form. A negative value is
		/// sign-extended to 64 bits first, so -1 takes ten bytes (nine 0xFF then 0x01) where 1
		/// takes one.
		/// </summary>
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
		/// <summary>
		/// All four fields are required, so every move carries the full set even when a value is 0.
		/// Field 4 has tag byte 0x20.
		/// </summary>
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
	
	/// <summary>
	/// No fields: a player asks to come back in; the server relays it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerAnewReqs")]
	public class PlayerAnewReqs : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// With no members, a written PlayerAnewReqs is zero bytes long unless extension fields
		/// were kept from an earlier read.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// End of a round (GAME_CLEARING_PHASE) or of the last one (END_PHASE), with one row per player.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayRoomRoundEndRes")]
	public class PlayRoomRoundEndRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The enum goes out as the number in its ProtoEnum, so END_PHASE is written as 0x08 0x04.
		/// Changing a C# name leaves the wire alone, but changing a Value does not.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public PlayRoomPhase Phase
		{
			get { return this._Phase; }
			set { this._Phase = value; }
		}
		/// <summary>
		/// One AccountsInfo per entry, appended in the order the rows were written. Nothing here
		/// sorts the rows or checks that a player appears only once.
		/// </summary>
		private readonly global::System.Collections.Generic.List<AccountsInfo> _Player = new global::System.Collections.Generic.List<AccountsInfo>();
		[global::ProtoBuf.ProtoMember(2, Name = @"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<AccountsInfo> Player
		{
			get { return this._Player; }
		}
		private PlayRoomPhase _Phase;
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
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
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
	/// The cells of the bombs to burst.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerBombBurstReq")]
	public class PlayerBombBurstReq : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Repeated int without packing, so each cell id carries its own tag: cells 5 and 12 encode
		/// as 0x08 0x05 0x08 0x0C. Order and duplicates are kept as added, so a cell listed twice
		/// is sent twice.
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
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		/// <summary>
		/// Field 2. protobuf-net writes fields in number order, so the Place entries come first on
		/// the wire, but a protobuf reader accepts fields in any order.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
	/// The outcome of bursting bombs, one BombInfo per bomb.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BombBursRes")]
	public class BombBursRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Each BombInfo is one length-prefixed entry under field 1. The list is never null, and
		/// when it is empty it writes nothing, so a reply with no bombs is zero bytes.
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
		/// Required long under field 1. Like every id here it is a plain varint, so any negative id
		/// costs ten bytes.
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
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Required int under field 2, written even when 0, as is Score under field 5.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Timer
		{
			get { return this._Timer; }
			set { this._Timer = value; }
		}
		/// <summary>
		/// Field 3 sits between required scalars but is itself optional. An empty list writes no
		/// bytes, and the reader ends up with an empty list, not a null one.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(3, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		/// <summary>
		/// Required, so a killer id of 0 is still written, and a reader cannot tell an unset
		/// SPlayerId from a real 0.
		/// </summary>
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
		private int _Timer;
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
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerUseNeedleReq")]
	public class PlayerUseNeedleReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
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
		/// Required long under field 1, the only field.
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
	/// Carries only the KillInfo, whereas ContinuousKillRes and FinalityRes add Num as field 2.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FirstKillRes")]
	public class FirstKillRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Required nested KillInfo under field 1, written length-prefixed. A new instance holds
		/// null here until it is assigned.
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
		/// Required int under field 2, taken as sent; nothing here checks that the streak is above
		/// zero.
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
		/// Same layout as ContinuousKillRes, with KillInfo at 1 and an int at 2, so the bytes of
		/// one decode as the other. Only the class the reader picks tells them apart.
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
		/// Repeated PlayerScoreInfo under field 1. The list is readonly and never null, and reading
		/// into an instance already in use appends to it.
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
	/// The server reports an error.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameErrorRes")]
	public class GameErrorRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Required, so Err is always written. On a new instance it is 0, which matches no
		/// GameError member, so assign it before sending.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Err", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public GameError Err
		{
			get { return this._Err; }
			set { this._Err = value; }
		}
		private GameError _Err;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpDatePlayerBaseInfoRes")]
	public class UpDatePlayerBaseInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Required nested PlayerBaseInfo, null on a new instance until it is assigned.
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
		/// Required int under field 1, written even at 0. The type allows negative values, which
		/// cost ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombNum
		{
			get { return this._BombNum; }
			set { this._BombNum = value; }
		}
		private int _BombNum;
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
		/// A plain int rather than GridGood, so any number passes through without an enum check.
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
		/// Here GridId is field 1 and PlayerId field 2, whereas PlayerMoveReqs puts PlayerId at 1
		/// and GridId at 4, so the two messages cannot share decoding.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return this._GridId; }
			set { this._GridId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		private int _GridId;
		private long _PlayerId;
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
		/// Required, so even GRID_NONE is written, as 0x08 0x00, and a reader always gets an
		/// explicit value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Good", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public GridGood Good
		{
			get { return this._Good; }
			set { this._Good = value; }
		}
		private GridGood _Good;
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpdateKillPropRes")]
	public class UpdateKillPropRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Required nested PropInfo under field 1, null on a new instance until it is assigned.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"SkillProp", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PropInfo SkillProp
		{
			get { return this._SkillProp; }
			set { this._SkillProp = value; }
		}
		private PropInfo _SkillProp;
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
		/// Optional with DefaultValue 0, so protobuf-net leaves the field out whenever Timer is 0.
		/// An unset request encodes to zero bytes, and a reply of 0 seconds also arrives empty and
		/// reads back as 0.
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
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Required string under field 2, a UTF-8 body with nothing here limiting its length.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Info
		{
			get { return this._Info; }
			set { this._Info = value; }
		}
		/// <summary>
		/// Field 3, written as the ChatType number; TYPE_VOICE goes out as 0x18 0x02.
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
		/// Required long under field 1. The message carries only the player id, with no on or off
		/// flag.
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
	/// Cells that are about to turn to stone.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"EarlyPlaceInfoRes")]
	public class EarlyPlaceInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Cell ids as plain ints with one tag per entry, in the same form as
		/// PlayerBombBurstReq.GridId. An empty list writes nothing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _PlaceId = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(1, Name = @"PlaceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> PlaceId
		{
			get { return this._PlaceId; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}

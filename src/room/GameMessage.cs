/*
 * Protocol Buffers message contracts, serialized with protobuf-net, for the traffic of a game
 * room: placed cells, bursting bombs, kills, scores, timers and chat. Each class keeps its values
 * in private backing fields behind properties, and each property's ProtoMember tag fixes the wire
 * layout, not its name or declaration order. So a property can be renamed harmlessly, but changing
 * a tag number breaks every peer. Repeated fields are read-only lists created with the object, and
 * the deserializer fills them in place. Every class implements IExtensible, so fields with tags a
 * class does not declare are kept and written back out when the message is serialized again.
 */
using ProtoBuf;

namespace room
{
	/// <summary>
	/// Cells that changed (a bomb placed, a box gone, a prop dropped). PlayerId is the player who caused it.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"UpDatePlaceInfoRes")]
	public class UpDatePlaceInfoRes : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Created at construction and never replaced (readonly, no setter), so Place is never
		/// null. A message with no cells writes nothing for tag 1 and decodes to an empty list.
		/// Deserializing into an existing instance appends to whatever the list already holds.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(1, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		/// <summary>
		/// IsRequired makes the value go out even when it is 0. TwosComplement is a plain varint,
		/// so PlayerId 5 writes the key byte 0x10 (tag 2, wire type 0) and then 0x05. A negative id
		/// costs ten bytes, because no zigzag encoding is applied.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		/// <summary>
		/// Because the field is required, a Score of 0 is still sent as 0x18 0x00, so zero and
		/// absence never look the same on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Score
		{
			get { return this._Score; }
			set { this._Score = value; }
		}
		/// <summary>
		/// The backing fields sit after the properties, but protobuf-net reads the attributes on
		/// the properties, so where the fields are placed has no effect on the wire.
		/// </summary>
		private long _PlayerId;
		private int _Score;
		/// <summary>
		/// Holds fields whose tags this class does not declare. It stays null until an unknown
		/// field arrives or GetExtensionObject is called with createIfMissing true.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// The explicit implementation keeps this hook off the public surface. The ref lets the
		/// library store a newly created extension in this instance's own field. Every class below
		/// repeats the same field and method pair.
		/// </summary>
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
		/// One entry per bomb, in the order they were added. An empty list puts no bytes on the
		/// wire for tag 1, so an empty BombBursRes with no extension data encodes to zero bytes.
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
		/// This is the only field, and it is required, so even an id of 0 is written and a
		/// PlayerDelReq body is never empty.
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
		/// Tags 1 to 5 mix scalars and a list. The deserializer matches by tag, so the order in
		/// which fields arrive on the wire does not matter.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return this._PlayerId; }
			set { this._PlayerId = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Timer
		{
			get { return this._Timer; }
			set { this._Timer = value; }
		}
		/// <summary>
		/// Follows the same in-place list rule as UpDatePlaceInfoRes.Place: never null, and empty
		/// when the message lists no props.
		/// </summary>
		private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
		[global::ProtoBuf.ProtoMember(3, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<PlaceInfo> Place
		{
			get { return this._Place; }
		}
		/// <summary>
		/// SPlayerId uses tag 4 and PlayerId uses tag 1. Swapping these numbers would silently swap
		/// the two ids for any peer built with the other numbering.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"SPlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long SPlayerId
		{
			get { return this._SPlayerId; }
			set { this._SPlayerId = value; }
		}
		/// <summary>
		/// Key byte 0x28 (tag 5, wire type 0), followed by the varint score, sent even when it is
		/// 0.
		/// </summary>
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
		/// <summary>
		/// Without members this message encodes to zero bytes unless unknown fields were kept.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Like PlayerReviveReq, this request has no fields and serializes to an empty body.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerUseNeedleReq")]
	public class PlayerUseNeedleReq : global::ProtoBuf.IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Also has no fields, so it is zero bytes on the wire.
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
		/// Players is a single KillInfo, not a list, despite the plural name. As a nested message
		/// with DataFormat.Default it goes out length-delimited under key 0x0A (tag 1, wire type
		/// 2).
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
		/// A streak of 3 encodes as 0x10 0x03. Since the field is required, a 0 is still sent.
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
		/// The field layout is identical to ContinuousKillRes (KillInfo at tag 1, int at tag 2), so
		/// the bytes alone do not say which of the two was sent.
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
		/// A never-null list like the others. Each PlayerScoreInfo is written as its own
		/// length-delimited entry under tag 1, one per element, since nested messages are never
		/// packed.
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
		/// Err goes out as a varint under key 0x08. It is required, so even a zero value is sent.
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
		/// A nested PlayerBaseInfo message, written length-delimited under key 0x0A.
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
		/// Required, so a count of 0 still produces 0x08 0x00 rather than an empty body.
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
		/// BuffId sits at tag 2 beside PlayerId at tag 1, so one message carries exactly one buff
		/// for one player, and several buffs need several messages.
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
		/// GridId is a single required int varint under key 0x08, so cell 0 is encoded rather than
		/// dropped.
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
		/// Good is written as a varint under key 0x08.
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
		/// SkillProp is a nested PropInfo message rather than a scalar, written length-delimited
		/// under key 0x0A.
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
		/// This is the only optional member in the file. With IsRequired false and a default of 0,
		/// a Timer of 0 is not written, so the empty request encodes to zero bytes. A reply with
		/// Timer 30 writes 0x08 0x1E. A missing Timer reads back as 0.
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
		/// Info is a UTF-8 string, length-prefixed under key 0x12. For example, "hi" becomes 0x12
		/// 0x02 0x68 0x69.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Info
		{
			get { return this._Info; }
			set { this._Info = value; }
		}
		/// <summary>
		/// Type goes out as a varint under key 0x18. All three chat fields are required, so each is
		/// always present in the encoded message.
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
		/// Only the id travels, under key 0x08, and it is sent even when it is 0.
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

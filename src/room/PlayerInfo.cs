/*
 * Declares protobuf-net message contracts for the room namespace. The classes are plain data
 * holders whose public properties wrap private backing fields and carry a tag number, a required
 * or optional flag and a wire format. Several messages nest others: PlayerInfo embeds a PropInfo,
 * BombInfo carries lists of PlaceInfo and PlayerItem, GameMapInfoRes lists PlaceInfo,
 * GamePlayerInfoRes and AddGamePlayerInfoRes carry PlayerInfo, and GameEndRes lists AccountsInfo.
 * No class holds logic beyond accessors and the IExtensible hook, so there is no shared state and
 * no call order to keep. The bytes on the wire are fixed by the tag numbers and formats declared
 * here.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace room
{
    /// <summary>
    /// Full per-player record using tags 1 to 3 and 5 to 17, with 4 unassigned. A new member must
    /// take a number not already listed, or existing readers will decode it as the wrong field.
    /// Every member except DelTimer is marked required, so its value is written even when it is
    /// zero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerInfo")]
    public class PlayerInfo : global::ProtoBuf.IExtensible
    {
		
		/// <summary>
		/// TwosComplement is the plain varint form. A positive id such as 300 costs two bytes (AC
		/// 02), but a negative id takes the full ten bytes because no zig-zag step shrinks it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
            get { return this._PlayerId; }
            set { this._PlayerId = value; }
		}

		/// <summary>
		/// Default format for a string means a length prefix followed by UTF-8 bytes. An empty name
		/// still writes its key and a zero length.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string PlayerName {
            get { return this._PlayerName; }
            set { this._PlayerName = value; }
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Image
		{
            get { return this._Image; }
            set { this._Image = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
            get { return this._GridId; }
            set { this._GridId = value; }
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombNum
		{
            get { return this._BombNum; }
            set { this._BombNum = value; }
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Power
		{
            get { return this._Power; }
            set { this._Power = value; }
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"Shoes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Shoes
		{
            get { return this._Shoes; }
            set { this._Shoes = value; }
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"Speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Speed
		{
            get { return this._Speed; }
            set { this._Speed = value; }
		}

		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"BombSkin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombSkin
		{
            get { return this._BombSkin; }
            set { this._BombSkin = value; }
		}

		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"PlayerEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PlayerEffect
		{
            get { return this._PlayerEffect; }
            set { this._PlayerEffect = value; }
		}

		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"BombEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombEffect
		{
            get { return this._BombEffect; }
            set { this._BombEffect = value; }
		}
		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"Needle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Needle
		{
            get { return this._Needle; }
            set { this._Needle = value; }
		}
		/// <summary>
		/// Tags 16 and above need a two-byte key: (16 &lt;&lt; 3) | 0 = 128, which no longer fits
		/// in one varint byte. Violent and Shield therefore each cost one byte more on the wire
		/// than fields numbered 1 to 15.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"Violent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Violent
		{
            get { return this._Violent; }
            set { this._Violent = value; }
		}
		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"Shield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Shield
		{
            get { return this._Shield; }
            set { this._Shield = value; }
		}
		/// <summary>
		/// Written as a length-delimited sub-message with key (14 &lt;&lt; 3) | 2 = 114. Its place
		/// after tags 16 and 17 in the source has no effect, because the number, not the
		/// declaration order, identifies the field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"SkillProp", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public PropInfo SkillProp
		{
            get { return this._SkillProp; }
            set { this._SkillProp = value; }
		}
		/// <summary>
		/// Optional with a default of 0, so protobuf-net leaves it off the wire when it equals 0. A
		/// reader that finds it absent keeps the backing field at its initial 0, which means 0 and
		/// "not sent" cannot be told apart.
		/// </summary>
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"DelTimer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int DelTimer
		{
            get { return this._DelTimer; }
            set { this._DelTimer = value; }
		}
		/// <summary>
		/// protobuf-net reaches these fields only through the attributed properties above, so any
		/// check added to a setter also runs during deserialization.
		/// </summary>
		private long _PlayerId;
		/// <summary>
		/// Starts null, as does _SkillProp below, while the int fields start at 0. A freshly
		/// constructed PlayerInfo therefore has no name and no prop until they are assigned.
		/// </summary>
		private string _PlayerName;
		private int _Image;
		private int _GridId;
        private int _BombNum;
        private int _Power;
        private int _Shoes;
        private int _Speed;
        private int _BombSkin;
        private int _PlayerEffect;
        private int _BombEffect;
		private int _Needle;
		private int _Violent;
		private int _Shield;
		/// <summary>
		/// Stays null unless assigned or filled by a decoded field 14. When that field is present,
		/// the deserializer builds the PropInfo from its sub-message.
		/// </summary>
		private PropInfo _SkillProp;
		private int _DelTimer;

		/// <summary>
		/// Created on demand by the hook below. It stores any field the reader meets whose tag this
		/// contract does not declare, for example a tag 4 sent by a peer, so that field survives a
		/// read-then-write round trip.
		/// </summary>
		private IExtension extensionObject;
        /// <summary>
        /// Explicit interface member used by protobuf-net. With createIfMissing false it returns
        /// the current slot, which may be null; with true it allocates the slot first. Code that
        /// only reads therefore never forces an allocation.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
        /// <summary>
        /// A subset of PlayerInfo's stat fields keyed by PlayerId, renumbered 1 to 8 with every
        /// member required. The tags differ from PlayerInfo's (BombNum is 2 here but 6 there), so
        /// bytes of one message cannot be decoded as the other.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerBaseInfo")]
        public class PlayerBaseInfo : global::ProtoBuf.IExtensible
        {
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long PlayerId
            {
                get { return this._PlayerId; }
                set { this._PlayerId = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int BombNum
            {
                get { return this._BombNum; }
                set { this._BombNum = value; }
            }

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Power
            {
                get { return this._Power; }
                set { this._Power = value; }
            }

            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Shoes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Shoes
            {
                get { return this._Shoes; }
                set { this._Shoes = value; }
            }

            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"Speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Speed
            {
                get { return this._Speed; }
                set { this._Speed = value; }
            }

            /// <summary>
            /// Needle, Violent and Shield sit at tags 6 to 8 here, and all keys in this message fit
            /// in one byte, unlike their tags 13, 16 and 17 in PlayerInfo.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"Needle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Needle
            {
                get { return this._Needle; }
                set { this._Needle = value; }
            }
            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"Violent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Violent
            {
                get { return this._Violent; }
                set { this._Violent = value; }
            }
            [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"Shield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Shield
            {
                get { return this._Shield; }
                set { this._Shield = value; }
            }
            private long _PlayerId;
            private int _BombNum;
            private int _Power;
            private int _Shoes;
            private int _Speed;
            private int _Needle;
            private int _Violent;
            private int _Shield;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// One grid cell, using tags 1 and 3 to 7 with 2 unassigned. GridId, Good and Score are
        /// written every time; PlayerId, Timer and Power are optional with default 0 and are left
        /// off the wire when zero.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlaceInfo")]
        public class PlaceInfo : global::ProtoBuf.IExtensible
        {
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int GridId
            {
                get { return this._GridId; }
                set { this._GridId = value; }
            }

            /// <summary>
            /// Encoded as a varint per its TwosComplement format, under tag 3. The values it can
            /// hold are those of GridGood.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Good", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public GridGood Good
            {
                get { return this._Good; }
                set { this._Good = value; }
            }

            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Score
            {
                get { return this._Score; }
                set { this._Score = value; }
            }

            /// <summary>
            /// A PlayerId of 0 is omitted when writing and reads back as 0, so a cell with PlayerId
            /// 0 spends no bytes on this field. A cell with PlayerId 12 spends two: key 28 and
            /// value 0C.
            /// </summary>
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long PlayerId
            {
                get { return this._PlayerId; }
                set { this._PlayerId = value; }
            }

            /// <summary>
            /// The attribute order differs from PlayerInfo.DelTimer's, but this has no effect; only
            /// the ProtoMember number and flags shape the encoding.
            /// </summary>
            [global::System.ComponentModel.DefaultValue(default(int))]
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Timer
            {
                get { return this._Timer; }
                set { this._Timer = value; }
            }

            [global::System.ComponentModel.DefaultValue(default(int))]
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Power
            {
                get { return this._Power; }
                set { this._Power = value; }
            }
            /// <summary>
            /// These fields start at 0, so a new PlaceInfo with only GridId set still writes Good
            /// and Score as zeros and skips the three optional fields.
            /// </summary>
            private int _GridId;
            private GridGood _Good;
            private int _Score;
            private long _PlayerId;
            private int _Timer;
            private int _Power;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// Pairs an unsigned id with a signed count and is embedded in PlayerInfo as SkillProp.
        /// PropId is uint, so a value such as 3000000000 still fits and costs at most five varint
        /// bytes. PropNum is a signed int, so a negative count costs ten.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PropInfo")]
        public class PropInfo : global::ProtoBuf.IExtensible
        {
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"PropId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint PropId
            {
                get { return this._PropId; }
                set { this._PropId = value; }
            }

            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"PropNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int PropNum
            {
                get { return this._PropNum; }
                set { this._PropNum = value; }
            }
            private uint _PropId;
            private int _PropNum;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// Per-player result row, carried in a list by GameEndRes. All six fields are required, so
        /// a row is written in full even when its counters are zero: with PlayerId 7 and everything
        /// else 0 it still emits six key/value pairs of two bytes each, 12 bytes in total.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AccountsInfo")]
        public class AccountsInfo : global::ProtoBuf.IExtensible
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

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Kill
            {
                get { return this._Kill; }
                set { this._Kill = value; }
            }

            /// <summary>
            /// A plain required int like the others. Nothing here relates its value to Kill; any
            /// bound between the two is kept by the code that fills the row.
            /// </summary>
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

            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"Stars", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int Stars
            {
                get { return this._Stars; }
                set { this._Stars = value; }
            }
            private long _PlayerId;
            private int _Score;
            private int _Kill;
            private int _ContinuousKill;
            private int _Del;
            private int _Stars;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Links two player ids through required fields 1 and 2, both long varints. Both are
        /// written even when zero, so a default instance costs four bytes.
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
        /// A minimal id-and-score pair. Score is a signed varint, so a negative score costs ten
        /// bytes where a small positive one costs one.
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
        /// Pairs a player id with a grid id and is used as an element of BombInfo.Player. Each
        /// element is written as its own length-delimited sub-message.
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
        /// Mixes required scalars at tags 1, 4 and 5 with two repeated sub-message lists at tags 2
        /// and 3. protobuf-net accepts the fields in any order on read, so the interleaving of tags
        /// in the source carries no meaning.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BombInfo")]
        public class BombInfo : global::ProtoBuf.IExtensible
        {
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int GridId
            {
                get { return this._GridId; }
                set { this._GridId = value; }
            }

            /// <summary>
            /// The list is created with the object and never replaced, which is why the property
            /// has no setter. protobuf-net adds decoded items to this existing list, so
            /// deserializing into an instance that already holds items appends to them rather than
            /// replacing them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<PlaceInfo> _Place = new global::System.Collections.Generic.List<PlaceInfo>();
            /// <summary>
            /// Each PlaceInfo goes out as a separate tag-2 entry with its own length prefix. An
            /// empty list writes nothing, and a reader that sees no tag 2 leaves the list empty,
            /// not null.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, Name = @"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<PlaceInfo> Place
            {
                get { return this._Place; }
            }

            /// <summary>
            /// Follows the same rules as _Place: fixed instance, no setter, items appended on read,
            /// and nothing checked for duplicates or order.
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
            /// <summary>
            /// _GridId, _PlayerId and _Score start at 0 and are always written because their
            /// members are required. The two lists are held in the readonly fields above rather
            /// than here.
            /// </summary>
            private int _GridId;
            private long _PlayerId;
            private int _Score;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// Four required fields. Name and Token are length-prefixed UTF-8 strings and are carried
        /// unchanged; nothing in this class checks their length or content. RoomId is an int
        /// varint.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoomLoginReq")]
        public class RoomLoginReq : global::ProtoBuf.IExtensible
        {
            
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

            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Token
            {
                get { return this._Token; }
                set { this._Token = value; }
            }

            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"RoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int RoomId
            {
                get { return this._RoomId; }
                set { this._RoomId = value; }
            }
            /// <summary>
            /// _Name and _Token start null until assigned, while _PlayerId and _RoomId start at 0.
            /// </summary>
            private long _PlayerId;
            private string _Name;
            private string _Token;
            private int _RoomId;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// Single-field reply whose property is spelled code in lowercase. The wire uses only tag
        /// 1, so renaming the property leaves the bytes unchanged, but changing the number would
        /// break peers.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RoomLoginRes")]
        public class RoomLoginRes : global::ProtoBuf.IExtensible
        {
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::room.Code code
            {
                get { return this._code; }
                set { this._code = value; }
            }
            private global::room.Code _code;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// Time is optional with default 0. A heartbeat with Time 0 serializes to zero bytes; any
        /// other value costs a key byte (08) plus the varint of the value.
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
        /// MapId and Timer are both optional with default 0. For example, MapId 3 with Timer 0
        /// encodes to just the two bytes 08 03, and a reader gets Timer 0 back either way.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GoGameRoomReqs")]
        public class GoGameRoomReqs : global::ProtoBuf.IExtensible
        {
            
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
            private int _MapId;
            private int _Timer;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// Holds only a repeated PlaceInfo list, under tag 1 here, whereas BombInfo puts the same
        /// element type under tag 2. Code that converts between the two messages must map the lists
        /// by property, not by tag.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameMapInfoRes")]
        public class GameMapInfoRes : global::ProtoBuf.IExtensible
        {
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
        /// Its only member uses tag 2, leaving tag 1 unassigned. A sender must write the players
        /// under tag 2; a tag-1 entry would be stored in the extension object instead of this list.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GamePlayerInfoRes")]
        public class GamePlayerInfoRes : global::ProtoBuf.IExtensible
        {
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
    
        /// <summary>
        /// Wraps a single PlayerInfo as a required sub-message at tag 1. The property starts null
        /// and receives a new PlayerInfo when the reader finds that field.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AddGamePlayerInfoRes")]
        public class AddGamePlayerInfoRes : global::ProtoBuf.IExtensible
        {
            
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
    
        /// <summary>
        /// Carries one required long varint at tag 1. A default instance still writes the two bytes
        /// 08 00.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RemovePlayerFromMapRes")]
        public class RemovePlayerFromMapRes : global::ProtoBuf.IExtensible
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
        /// Four required fields, all varints. A negative Point, Vector or GridId costs ten bytes,
        /// while values from 0 to 127 cost one byte each.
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

        /// <summary>
        /// Holds a repeated AccountsInfo list at tag 1. Each row is a nested message whose six
        /// required fields are always written, so the message grows with the number of rows even
        /// when the rows are all zeros.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GameEndRes")]
        public class GameEndRes : global::ProtoBuf.IExtensible
        {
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
          /// Declares no members, so a fresh instance serializes to zero bytes. Any field a peer
          /// sends is kept only in the extension object.
          /// </summary>
          [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlacePropReq")]
        public class PlayerPlacePropReq : global::ProtoBuf.IExtensible
        {
          private IExtension extensionObject;
          IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Has the same empty shape as PlayerPlacePropReq: zero bytes on write, and unknown
        /// incoming fields are parked in the extension slot.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlaceBombReq")]
        public class PlayerPlaceBombReq : global::ProtoBuf.IExtensible
        {
          private IExtension extensionObject;
          IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// Another member-less message. An instance reads and writes as empty unless the extension
        /// slot holds fields received earlier.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlaceShieldReq")]
        public class PlayerPlaceShieldReq : global::ProtoBuf.IExtensible
        {
          private IExtension extensionObject;
          IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        
        /// <summary>
        /// Empty like the three messages above it, so distinguishing it from them depends on the
        /// message type chosen by the sender, not on its bytes.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerPlaceViolentReq")]
        public class PlayerPlaceViolentReq : global::ProtoBuf.IExtensible
        {
          private IExtension extensionObject;
          IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// The ProtoMember does not set IsPacked, so each id is written with its own key. Grid ids
        /// 5, 6 and 7 become 08 05 08 06 08 07, six bytes, where the packed form 0A 03 05 06 07
        /// would take five.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayerBombBurstReq")]
        public class PlayerBombBurstReq : global::ProtoBuf.IExtensible
        {
            
            /// <summary>
            /// Keeps ids in the order given, and duplicates are kept as well. Nothing here checks
            /// that the ids are distinct or that they match cells in any map.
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
}

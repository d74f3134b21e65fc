#pragma warning disable CS1591, CS0612, CS3021

namespace playroom
{

  /// <summary>
  /// Holds the full per-player record. Its tags run 1 to 3 and then 5 to 24, and nothing here uses
  /// tag 4. If a payload does carry tag 4, protobuf-net stores it in the extension object rather
  /// than in any property. Names that also appear in PlayerBaseInfo, AccountsInfo or
  /// PlayerScoreInfo do not share tag numbers with them, so each type's bytes decode correctly only
  /// as that type.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerInfo")]
  public class PlayerInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the instance through this parameterless constructor and then assigns
    /// each decoded field through its setter. A field that is absent from the payload therefore
    /// keeps whatever value it has after construction.
    /// </summary>
    public PlayerInfo() {}

      /// <summary>
      /// The backing fields have no initializers, so any member not found in the payload stays at
      /// its type default: 0 for numbers and null for the string and the nested PropInfo.
      /// </summary>
      private long _PlayerId;
      /// <summary>
      /// IsRequired makes protobuf-net write this member even when its value is 0, whereas the
      /// optional members in this file are skipped at 0. TwosComplement is a plain varint: an id of
      /// 300 is written as the key byte 0x08 followed by 0xAC 0x02. Any negative id takes ten bytes
      /// because it is sign-extended to 64 bits.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      private string _PlayerName;
      /// <summary>
      /// Written with wire type 2: a key byte, a varint length, then the UTF-8 bytes. A
      /// three-letter ASCII name therefore costs five bytes in all, and non-ASCII characters take
      /// two to four bytes each.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string PlayerName
      {
          get { return _PlayerName; }
          set { _PlayerName = value; }
      }

      private int _Image;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Image
      {
          get { return _Image; }
          set { _Image = value; }
      }

      /// <summary>
      /// Tag 5 comes directly after tag 3 in this class. Tag numbers only have to be unique within
      /// one message, not contiguous, and the gap costs nothing on the wire.
      /// </summary>
      private int _GridId;
      [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int GridId
      {
          get { return _GridId; }
          set { _GridId = value; }
      }

      private int _BombNum;
      [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int BombNum
      {
          get { return _BombNum; }
          set { _BombNum = value; }
      }

      private int _Power;
      /// <summary>
      /// Power is tag 7 here, tag 3 in PlayerBaseInfo, and tag 7 again in PlaceInfo, where it is
      /// optional. The shared name does not imply a shared wire position or the same presence
      /// rules.
      /// </summary>
      [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Power
      {
          get { return _Power; }
          set { _Power = value; }
      }

      private int _Shoes;
      [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Shoes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Shoes
      {
          get { return _Shoes; }
          set { _Shoes = value; }
      }

      private int _Speed;
      [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"Speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Speed
      {
          get { return _Speed; }
          set { _Speed = value; }
      }

      private int _BombSkin;
      [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"BombSkin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int BombSkin
      {
          get { return _BombSkin; }
          set { _BombSkin = value; }
      }

      private int _PlayerEffect;
      [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"PlayerEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int PlayerEffect
      {
          get { return _PlayerEffect; }
          set { _PlayerEffect = value; }
      }

      private int _BombEffect;
      [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"BombEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int BombEffect
      {
          get { return _BombEffect; }
          set { _BombEffect = value; }
      }

      private int _Needle;
      [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"Needle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Needle
      {
          get { return _Needle; }
          set { _Needle = value; }
      }

      private int _Violent;
      /// <summary>
      /// Tags from 16 upward need a two-byte key. Tag 16 with the varint wire type gives 16
      /// &lt;&lt; 3 = 128, which is written as 0x80 0x01, while tags up to 15 fit in one byte.
      /// Every member from here through AllAnew pays that extra byte each time it is written.
      /// </summary>
      [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"Violent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Violent
      {
          get { return _Violent; }
          set { _Violent = value; }
      }

      private int _Shield;
      [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"Shield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Shield
      {
          get { return _Shield; }
          set { _Shield = value; }
      }

      private int _Integral;
      [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name=@"Integral", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Integral
      {
          get { return _Integral; }
          set { _Integral = value; }
      }

      private int _Kill;
      [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name=@"Kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Kill
      {
          get { return _Kill; }
          set { _Kill = value; }
      }

      private int _Del;
      [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name=@"Del", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Del
      {
          get { return _Del; }
          set { _Del = value; }
      }

      private int _AllKill;
      [global::ProtoBuf.ProtoMember(21, IsRequired = true, Name=@"AllKill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int AllKill
      {
          get { return _AllKill; }
          set { _AllKill = value; }
      }

      private int _AllDel;
      [global::ProtoBuf.ProtoMember(22, IsRequired = true, Name=@"AllDel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int AllDel
      {
          get { return _AllDel; }
          set { _AllDel = value; }
      }

      private int _Anew;
      [global::ProtoBuf.ProtoMember(23, IsRequired = true, Name=@"Anew", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Anew
      {
          get { return _Anew; }
          set { _Anew = value; }
      }

      private int _AllAnew;
      [global::ProtoBuf.ProtoMember(24, IsRequired = true, Name=@"AllAnew", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int AllAnew
      {
          get { return _AllAnew; }
          set { _AllAnew = value; }
      }

      /// <summary>
      /// Declaration order has no bearing on the wire. This member is matched by tag 14 even though
      /// it sits after tag 24 in the source, and moving it within the class leaves the bytes
      /// unchanged.
      /// </summary>
      private playroom.PropInfo _SkillProp;
      [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"SkillProp", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public playroom.PropInfo SkillProp
      {
          get { return _SkillProp; }
          set { _SkillProp = value; }
      }

      /// <summary>
      /// This is the only optional member of PlayerInfo. With DefaultValue 0, protobuf-net leaves
      /// the field out when DelTimer is 0, and a payload without the field leaves the property at
      /// 0. An explicit 0 and an absent field therefore read back the same.
      /// </summary>
      private int _DelTimer = default(int);
      [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"DelTimer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int DelTimer
      {
          get { return _DelTimer; }
          set { _DelTimer = value; }
      }

    /// <summary>
    /// Holds fields read from the wire whose tags this class does not declare, so they are written
    /// back out if the same instance is serialized again. It stays null until the library asks for
    /// it with createIfMissing set to true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Implemented explicitly, so it is reachable only through the IExtensible interface.
    /// Extensible.GetExtensionObject creates the store on demand when createIfMissing is true;
    /// otherwise it returns whatever is in the field, which may be null. Each class below repeats
    /// this same pair.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Carries a subset of PlayerInfo's counters under its own numbering. Power is tag 3 here, but
  /// tag 3 is Image in PlayerInfo, so bytes written for one of these types and parsed as the other
  /// would put values into the wrong members.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerBaseInfo")]
  public class PlayerBaseInfo : global::ProtoBuf.IExtensible
  {
    public PlayerBaseInfo() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      private int _BombNum;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int BombNum
      {
          get { return _BombNum; }
          set { _BombNum = value; }
      }

      private int _Power;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Power
      {
          get { return _Power; }
          set { _Power = value; }
      }

      private int _Shoes;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Shoes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Shoes
      {
          get { return _Shoes; }
          set { _Shoes = value; }
      }

      private int _Speed;
      [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Speed
      {
          get { return _Speed; }
          set { _Speed = value; }
      }

      private int _Needle;
      [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"Needle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Needle
      {
          get { return _Needle; }
          set { _Needle = value; }
      }

      private int _Violent;
      [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Violent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Violent
      {
          get { return _Violent; }
          set { _Violent = value; }
      }

      private int _Shield;
      [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Shield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Shield
      {
          get { return _Shield; }
          set { _Shield = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Only GridId and Good are required. The other three members are optional with default 0, so for
  /// a cell where they are all 0 the payload holds only tags 1 and 3. Tags 2 and 4 are unused.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlaceInfo")]
  public class PlaceInfo : global::ProtoBuf.IExtensible
  {
    public PlaceInfo() {}

      private int _GridId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int GridId
      {
          get { return _GridId; }
          set { _GridId = value; }
      }

      private GridGood _Good;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Good", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public GridGood Good
      {
          get { return _Good; }
          set { _Good = value; }
      }

      /// <summary>
      /// PlayerId is optional here, unlike every other message in this file that has a PlayerId. A
      /// PlaceInfo therefore never sends an id of 0, and a reader gets 0 when the field is absent.
      /// </summary>
      private long _PlayerId = default(long);
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(long))]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      /// <summary>
      /// A Timer or Power of 0 is likewise omitted, and a reader sees 0 either way. For these
      /// fields, 0 cannot be told apart from not being sent.
      /// </summary>
      private int _Timer = default(int);
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int Timer
      {
          get { return _Timer; }
          set { _Timer = value; }
      }

      private int _Power = default(int);
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int Power
      {
          get { return _Power; }
          set { _Power = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// A two-field pair embedded as PlayerInfo.SkillProp. Both fields are required, so even an
  /// all-zero pair encodes as four bytes: 08 00 10 00.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PropInfo")]
  public class PropInfo : global::ProtoBuf.IExtensible
  {
    public PropInfo() {}

      private uint _PropId;
      /// <summary>
      /// A uint written with TwosComplement is an unsigned varint with no negative case. Values
      /// under 128 take one byte, and the maximum, 4294967295, takes five.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PropId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public uint PropId
      {
          get { return _PropId; }
          set { _PropId = value; }
      }

      private int _PropNum;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PropNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int PropNum
      {
          get { return _PropNum; }
          set { _PropNum = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Every member is required, so an all-zero tally still serializes as five key and value pairs of
  /// two bytes each, ten bytes in total. Anew is tag 4 here, not the tag 23 it has in PlayerInfo.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AccountsInfo")]
  public class AccountsInfo : global::ProtoBuf.IExtensible
  {
    public AccountsInfo() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      private int _Kill;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Kill
      {
          get { return _Kill; }
          set { _Kill = value; }
      }

      private int _Del;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Del", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Del
      {
          get { return _Del; }
          set { _Del = value; }
      }

      private int _Anew;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Anew", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Anew
      {
          get { return _Anew; }
          set { _Anew = value; }
      }

      private int _Score;
      [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Score
      {
          get { return _Score; }
          set { _Score = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Two required ids under tags 1 and 2. With both set to 1, the payload is the four bytes 08 01
  /// 10 01.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KillInfo")]
  public class KillInfo : global::ProtoBuf.IExtensible
  {
    public KillInfo() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      private long _KillPlayerId;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"KillPlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long KillPlayerId
      {
          get { return _KillPlayerId; }
          set { _KillPlayerId = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Anew and AllAnew are tags 2 and 3 here but 23 and 24 in PlayerInfo, and Score is tag 4 here
  /// but 5 in AccountsInfo. Moving values between these types has to go property by property, not
  /// through their bytes.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerScoreInfo")]
  public class PlayerScoreInfo : global::ProtoBuf.IExtensible
  {
    public PlayerScoreInfo() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      private int _Anew;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Anew", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Anew
      {
          get { return _Anew; }
          set { _Anew = value; }
      }

      private int _AllAnew;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"AllAnew", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int AllAnew
      {
          get { return _AllAnew; }
          set { _AllAnew = value; }
      }

      private int _Score;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Score
      {
          get { return _Score; }
          set { _Score = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Element type of BombInfo.Player. Each element is written as a separate length-delimited record
  /// holding two required varints, so a PlayerId of 1 on GridId 2 gives the inner bytes 08 01 10
  /// 02.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerItem")]
  public class PlayerItem : global::ProtoBuf.IExtensible
  {
    public PlayerItem() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      private int _GridId;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int GridId
      {
          get { return _GridId; }
          set { _GridId = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// The order of members in the source differs from their tags: GridId is 1, Place is 2, Player is
  /// 3 and PlayerId is 4. Only the tags matter when reading or writing.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BombInfo")]
  public class BombInfo : global::ProtoBuf.IExtensible
  {
    public BombInfo() {}

      private int _GridId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int GridId
      {
          get { return _GridId; }
          set { _GridId = value; }
      }
    
      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

      /// <summary>
      /// The list is created with the instance and has no setter, so protobuf-net adds decoded
      /// elements to this same list. Deserializing into an instance that already holds items
      /// appends to them rather than replacing them. Each element is written as its own tag-2
      /// record, and an empty list writes nothing, so an empty list and an absent field read back
      /// alike.
      /// </summary>
      private readonly global::System.Collections.Generic.List<playroom.PlaceInfo> _Place = new global::System.Collections.Generic.List<playroom.PlaceInfo>();
      [global::ProtoBuf.ProtoMember(2, Name=@"Place", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<playroom.PlaceInfo> Place
      {
          get { return _Place; }
      }
    
      /// <summary>
      /// Follows the same getter-only pattern as Place, under tag 3. Reading the same payload twice
      /// into one instance leaves every PlayerItem in the list twice.
      /// </summary>
      private readonly global::System.Collections.Generic.List<playroom.PlayerItem> _Player = new global::System.Collections.Generic.List<playroom.PlayerItem>();
      [global::ProtoBuf.ProtoMember(3, Name=@"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<playroom.PlayerItem> Player
      {
          get { return _Player; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// All four members are required. PlayerId and RoomId are plain varints under tags 1 and 4, and
  /// Name and Token are length-prefixed UTF-8 strings under tags 2 and 3. The class stores Token as
  /// given, with no transformation.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayRoomLoginReq")]
  public class PlayRoomLoginReq : global::ProtoBuf.IExtensible
  {
    public PlayRoomLoginReq() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }
    
      private string _Name;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string Name
      {
          get { return _Name; }
          set { _Name = value; }
      }
    
      private string _Token;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Token", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string Token
      {
          get { return _Token; }
          set { _Token = value; }
      }
    
      private int _RoomId;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"RoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int RoomId
      {
          get { return _RoomId; }
          set { _RoomId = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Carries only Code under tag 1. Because it is required, the value is written even when it
  /// equals the zero value of its type.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayRoomLoginRes")]
  public class PlayRoomLoginRes : global::ProtoBuf.IExtensible
  {
    public PlayRoomLoginRes() {}

      private Code _Code;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public Code Code
      {
          get { return _Code; }
          set { _Code = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Time is optional with default 0, so a heartbeat with Time 0 serializes to an empty payload. A
  /// Time of 1000 gives three bytes: the key 0x08, then 0xE8 0x07.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayRoomHeartbeatReqs")]
  public class PlayRoomHeartbeatReqs : global::ProtoBuf.IExtensible
  {
    public PlayRoomHeartbeatReqs() {}

      private long _Time = default(long);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(long))]
      public long Time
      {
          get { return _Time; }
          set { _Time = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// With no declared fields, this message serializes to zero bytes unless its extension object
  /// holds unknown fields captured during an earlier read.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnterPlayRoomReq")]
  public class EnterPlayRoomReq : global::ProtoBuf.IExtensible
  {
    public EnterPlayRoomReq() {}

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// All seven members are required and are written even when 0, so the payload is never shorter
  /// than fourteen bytes. Its Timer is tag 7 and required, while PlaceInfo.Timer is tag 6 and
  /// optional.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayRoomInfoRes")]
  public class PlayRoomInfoRes : global::ProtoBuf.IExtensible
  {
    public PlayRoomInfoRes() {}

      private int _MapId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"MapId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int MapId
      {
          get { return _MapId; }
          set { _MapId = value; }
      }

      private int _TimeId;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"TimeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int TimeId
      {
          get { return _TimeId; }
          set { _TimeId = value; }
      }
    
      private int _RoundId;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"RoundId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int RoundId
      {
          get { return _RoundId; }
          set { _RoundId = value; }
      }
    
      private int _PlayRoomId;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"PlayRoomId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int PlayRoomId
      {
          get { return _PlayRoomId; }
          set { _PlayRoomId = value; }
      }
    
      private PlayRoomPhase _Phase;
      [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public PlayRoomPhase Phase
      {
          get { return _Phase; }
          set { _Phase = value; }
      }
    
      private int _RoundNum;
      [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"RoundNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int RoundNum
      {
          get { return _RoundNum; }
          set { _RoundNum = value; }
      }
    
      private int _Timer;
      [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int Timer
      {
          get { return _Timer; }
          set { _Timer = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wraps a single repeated field of BPlayerInfo under tag 1. The list is handled like
  /// BombInfo.Place: it is filled by appending and omitted when empty.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdatePreparePlayerListRes")]
  public class UpdatePreparePlayerListRes : global::ProtoBuf.IExtensible
  {
    public UpdatePreparePlayerListRes() {}

      private readonly global::System.Collections.Generic.List<playroom.BPlayerInfo> _PlayerInfo = new global::System.Collections.Generic.List<playroom.BPlayerInfo>();
      [global::ProtoBuf.ProtoMember(1, Name=@"PlayerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<playroom.BPlayerInfo> PlayerInfo
      {
          get { return _PlayerInfo; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Carries one required id, so even a PlayerId of 0 is written, giving 08 00.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KickPlayerReqs")]
  public class KickPlayerReqs : global::ProtoBuf.IExtensible
  {
    public KickPlayerReqs() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Has the same empty shape as EnterPlayRoomReq, and the two produce identical bytes. Which one
  /// was sent cannot be read from the payload alone.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BeginPlayRoomReq")]
  public class BeginPlayRoomReq : global::ProtoBuf.IExtensible
  {
    public BeginPlayRoomReq() {}

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// The only member uses tag 2; tag 1 is unused. An empty Player list makes the whole message zero
  /// bytes long.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayRoomGamePlayerInfoRes")]
  public class PlayRoomGamePlayerInfoRes : global::ProtoBuf.IExtensible
  {
    public PlayRoomGamePlayerInfoRes() {}

      private readonly global::System.Collections.Generic.List<playroom.PlayerInfo> _Player = new global::System.Collections.Generic.List<playroom.PlayerInfo>();
      [global::ProtoBuf.ProtoMember(2, Name=@"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public global::System.Collections.Generic.List<playroom.PlayerInfo> Player
      {
          get { return _Player; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wraps one PlayerInfo under tag 1 as a nested length-delimited message.
  /// PlayRoomGamePlayerInfoRes carries the same type as a list under tag 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AddGamePlayerInfoRes")]
  public class AddGamePlayerInfoRes : global::ProtoBuf.IExtensible
  {
    public AddGamePlayerInfoRes() {}

      private PlayerInfo _Player;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Player", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public PlayerInfo Player
      {
          get { return _Player; }
          set { _Player = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Has the same single-id shape and tag as KickPlayerReqs, so the two produce identical bytes for
  /// the same PlayerId.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RemovePlayerFromMapRes")]
  public class RemovePlayerFromMapRes : global::ProtoBuf.IExtensible
  {
    public RemovePlayerFromMapRes() {}

      private long _PlayerId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long PlayerId
      {
          get { return _PlayerId; }
          set { _PlayerId = value; }
      }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
 
}

#pragma warning restore CS1591, CS0612, CS3021

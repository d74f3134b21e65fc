/*
 * Defines protobuf-net contracts for grouproom player data: a full record with position, stats,
 * cosmetics and skill prop, a stats-only record, and a name-and-group record. Each class keeps its
 * values in private fields behind plain properties. The number in each ProtoMember attribute is
 * the wire tag, so the tags must match the peer's schema, while the declaration order does not
 * matter. Every class implements IExtensible and keeps fields it does not recognise in
 * extensionObject, so they are kept when a message is read and written again.
 */
namespace grouproom {

    /// <summary>
    /// 玩家状态（含有位置信息）
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerInfo")]
    public partial class PlayerInfo : global::ProtoBuf.IExtensible
    {
		/// <summary>
		/// Long written as a plain varint (TwosComplement), so a negative id takes ten bytes on the
		/// wire.
		/// </summary>
		private long _PlayerId;
		private string _PlayerName;
		private int _Image;
		private int _GridId;
		private int _GroupId;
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
		/// Written as a nested length-delimited PropInfo message under tag 14.
		/// </summary>
		private PropInfo _SkillProp;
		private int _DelTimer;
		/// <summary>
		/// Store for unrecognised fields, created lazily through GetExtensionObject.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// 玩家Id
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return _PlayerId; }
			set { _PlayerId = value; }
		}
		/// <summary>
		/// 玩家名字
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string PlayerName
		{
			get { return _PlayerName; }
			set { _PlayerName = value; }
		}
		/// <summary>
		/// 玩家头像
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Image", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Image
		{
			get { return _Image; }
			set { _Image = value; }
		}
		/// <summary>
		/// 格子id
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return _GridId; }
			set { _GridId = value; }
		}
		/// <summary>
		/// 分组信息组队信息（仅显示用）
		/// </summary>
		[global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"GroupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GroupId
		{
			get { return _GroupId; }
			set { _GroupId = value; }
		}
		/// <summary>
		/// Tags in this class run 1 to 3 and 5 to 18, and GroupId's 15 sits between GridId's 5 and
		/// this 6. Only the numbers matter to the peer, so renumbering breaks compatibility.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombNum
		{
			get { return _BombNum; }
			set { _BombNum = value; }
		}
		/// <summary>
		/// With IsRequired true, protobuf-net writes the field even when it holds 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Power
		{
			get { return _Power; }
			set { _Power = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Shoes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Shoes
		{
			get { return _Shoes; }
			set { _Shoes = value; }
		}
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"Speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Speed
		{
			get { return _Speed; }
			set { _Speed = value; }
		}
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"BombSkin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombSkin
		{
			get { return _BombSkin; }
			set { _BombSkin = value; }
		}
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"PlayerEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PlayerEffect
		{
			get { return _PlayerEffect; }
			set { _PlayerEffect = value; }
		}
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"BombEffect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombEffect
		{
			get { return _BombEffect; }
			set { _BombEffect = value; }
		}
		/// <summary>
		/// 针的数量
		/// </summary>
		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"Needle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Needle
		{
			get { return _Needle; }
			set { _Needle = value; }
		}
		/// <summary>
		/// Violent and Shield take tags 16 and 17, after SkillProp's 14 and GroupId's 15.
		/// </summary>
		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"Violent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Violent
		{
			get { return _Violent; }
			set { _Violent = value; }
		}
		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"Shield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Shield
		{
			get { return _Shield; }
			set { _Shield = value; }
		}
		/// <summary>
		/// 主角技能
		/// </summary>
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"SkillProp", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::grouproom.PropInfo SkillProp
		{
			get { return _SkillProp; }
			set { _SkillProp = value; }
		}
		/// <summary>
		/// 玩家长时间没有移动需要倒计时淘汰
		/// </summary>
		[global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"DelTimer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int DelTimer
		{
			// Optional with DefaultValue 0, so protobuf-net leaves it off the wire when it is 0,
			// and a reader that finds no tag 18 sees 0.
			get { return _DelTimer; }
			set { _DelTimer = value; }
		}
		/// <summary>
		/// Explicit IExtensible member that gives protobuf-net the lazily created extension store;
		/// with createIfMissing false it returns null when nothing unrecognised was read.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

    /// <summary>
    /// 玩家状态
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerBaseInfo")]
    public partial class PlayerBaseInfo : global::ProtoBuf.IExtensible
    {
		private long _PlayerId;
		/// <summary>
		/// Same field names as PlayerInfo but different tags, for example BombNum is 2 here and 6
		/// there, so neither message can be decoded as the other.
		/// </summary>
		private int _BombNum;
		private int _Power;
		private int _Shoes;
		private int _Speed;
		private int _Needle;
		private int _Violent;
		private int _Shield;
		/// <summary>
		/// Store for unrecognised fields, filled by protobuf-net while reading.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// 玩家Id
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return _PlayerId; }
			set { _PlayerId = value; }
		}
		/// <summary>
		/// 炸弹的数量
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"BombNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int BombNum
		{
			get { return _BombNum; }
			set { _BombNum = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Power
		{
			get { return _Power; }
			set { _Power = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Shoes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Shoes
		{
			get { return _Shoes; }
			set { _Shoes = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"Speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Speed
		{
			get { return _Speed; }
			set { _Speed = value; }
		}
		/// <summary>
		/// 针的数量
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"Needle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Needle
		{
			get { return _Needle; }
			set { _Needle = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"Violent", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Violent
		{
			get { return _Violent; }
			set { _Violent = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Shield", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Shield
		{
			get { return _Shield; }
			set { _Shield = value; }
		}
		/// <summary>
		/// Hands protobuf-net the extension store, creating it only on request.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

    /// <summary>
    /// 玩家装态（小）
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerSmallInfo")]
    public partial class PlayerSmallInfo : global::ProtoBuf.IExtensible
    {
		private long _PlayerId;
		private string _PlayerName;
		/// <summary>
		/// GroupId uses tag 3 here but 15 in PlayerInfo.
		/// </summary>
		private int _GroupId;
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// 玩家Id
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long PlayerId
		{
			get { return _PlayerId; }
			set { _PlayerId = value; }
		}
		/// <summary>
		/// 玩家名字
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string PlayerName
		{
			get { return _PlayerName; }
			set { _PlayerName = value; }
		}
		/// <summary>
		/// 分组信息组队信息（仅显示用）
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"GroupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GroupId
		{
			get { return _GroupId; }
			set { _GroupId = value; }
		}
		/// <summary>
		/// Hands protobuf-net the extension store, creating it only on request.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}

/*
 * Defines two grouproom protobuf-net contracts: PlaceInfo for the state of one map grid cell, and
 * PropInfo for a held item and its count, which PlayerInfo nests as its skill prop. PlaceInfo
 * always writes its key, resource and score. Its player, timer and power fields are optional with
 * default 0 and are left off the wire when 0.
 */
namespace grouproom {

    /// <summary>
    /// 格子信息
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlaceInfo")]
    public partial class PlaceInfo : global::ProtoBuf.IExtensible
    {
		/// <summary>
		/// Tags in this class go 1, then 3 to 7; tag 2 is not used here.
		/// </summary>
		private int _GridId;
		/// <summary>
		/// GridGood enum value, sent as its underlying integer in a varint.
		/// </summary>
		private global::grouproom.GridGood _Good;
		private int _Score;
		/// <summary>
		/// The optional fields decode to 0 when absent, so a reader cannot tell an explicit 0 from
		/// an unset field.
		/// </summary>
		private long _PlayerId;
		private int _Timer;
		private int _Power;
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// 格子检索KEY
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"GridId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int GridId
		{
			get { return _GridId; }
			set { _GridId = value; }
		}
		/// <summary>
		/// 格子上的资源
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"Good", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::grouproom.GridGood Good
		{
			get { return _Good; }
			set { _Good = value; }
		}
		/// <summary>
		/// 格子的分数
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"Score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int Score
		{
			get { return _Score; }
			set { _Score = value; }
		}
		/// <summary>
		/// 加速的归属玩家
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"PlayerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long PlayerId
		{
			get { return _PlayerId; }
			set { _PlayerId = value; }
		}
		/// <summary>
		/// 层颜色判断借用 加速的持续时间
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"Timer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int Timer
		{
			get { return _Timer; }
			set { _Timer = value; }
		}
		/// <summary>
		/// 层数判断 1等级  爆炸时临时赋值2同等级  3直接摧毁提高 层数判定 等级
		/// </summary>
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"Power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int Power
		{
			get { return _Power; }
			set { _Power = value; }
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

    /// <summary>
    /// 持有的道具
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PropInfo")]
    public partial class PropInfo : global::ProtoBuf.IExtensible
    {
		/// <summary>
		/// Unsigned value written as a plain varint, so any uint id fits in at most five bytes.
		/// </summary>
		private uint _PropId;
		private int _PropNum;
		/// <summary>
		/// Store for unrecognised fields, created lazily.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// 道具Id
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"PropId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public uint PropId
		{
			get { return _PropId; }
			set { _PropId = value; }
		}
		/// <summary>
		/// 拥有道具的数量
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"PropNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int PropNum
		{
			get { return _PropNum; }
			set { _PropNum = value; }
		}
		/// <summary>
		/// Hands protobuf-net the extension store, creating it only on request.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}

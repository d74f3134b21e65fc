/*
 * Declares the enums that the room protocol messages use for chat kind, result code, game error
 * and grid contents, marked for protobuf-net. On each member, the ProtoEnum attribute fixes the
 * name and number used in the protobuf schema, and that number equals the C# constant. A value
 * decoded from the wire therefore compares directly against these members. The types here hold no
 * state and call nothing.
 */
using ProtoBuf;

namespace room
{
	/// <summary>
	/// Members start at 1. Zero, which is the default value of any C# enum, has no named member
	/// here.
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
	/// YES is 0, so it is also the value of a fresh or unset Code field in C#. The other members
	/// number the outcomes that are not YES, from 1 to 5.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"Code")]
	public enum Code
	{
			
		[global::ProtoBuf.ProtoEnum(Name=@"YES", Value=0)]
		YES = 0,
			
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
	/// The numbers run from 1 to 5 with no zero member, the same way ChatType does.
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
	/// GRID_NONE is 0 and stands for an empty cell. The other members number what a grid cell can
	/// hold.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"GridGood")]
	public enum GridGood
	{
			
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
		/// The two _M members jump to 21 and 22, so 17 to 20 are unnamed. A 17 cast to GridGood
		/// still gives a value, but it matches no member, and Enum.IsDefined returns false for it.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_REVERSE_M", Value=21)]
		GRID_PROP_REVERSE_M = 21,
			
		[global::ProtoBuf.ProtoEnum(Name=@"GRID_PROP_SECCOTINE_M", Value=22)]
		GRID_PROP_SECCOTINE_M = 22
	}
	
}

/*
 * Defines fixed-layout messages, each tagged with a protocol number passed to its base
 * constructor. Each C2S class's fill first runs base.fill and then appends its public fields to
 * buffer through MsgPacketUtil.write. Each S2C class's fill reads its fields from a MsgPacket in
 * wire order. Lists are encoded as a short count followed by that many records, each decoded by an
 * ScSubData subclass. The write and read orders are the whole contract, so moving or retyping a
 * field changes the encoding.
 */
using System.Collections.Generic;

/// <summary>
/// 协议号10002
/// </summary>
public class C2S10002 : CsBase
{
	/// <summary>
	/// Sent in the order of the write calls in fill, not the order of these declarations.
	/// </summary>
	public string platform;
	public string openid;
	public string username;
	public byte sex;
	public byte age;

	public C2S10002() : base(10002)
	{
	}

	public override void fill()
	{
		// Called first so that the fields below follow whatever base.fill puts in buffer.
		base.fill();

		// Each field's static type picks the MsgPacketUtil.write overload, so sex and age use the
		// byte overload and the three strings use the string one.
		MsgPacketUtil.write(buffer, platform);
		MsgPacketUtil.write(buffer, openid);
		MsgPacketUtil.write(buffer, username);
		MsgPacketUtil.write(buffer, sex);
		MsgPacketUtil.write(buffer, age);
	}

	public override string ToString()
	{
		return "platform : " + platform + ",openid : " + openid + ",username : " + username + ",sex : " + sex + ",age : " + age;
	}
}

/// <summary>
/// 协议号10010
/// </summary>
public class C2S10010 : CsBase
{
	public uint userId;
	public uint countryId;
	public uint provinceId;

	public C2S10010() : base(10010)
	{
	}

	public override void fill()
	{
		base.fill();

		// All three fields are uint, so each uses the uint overload of MsgPacketUtil.write.
		MsgPacketUtil.write(buffer, userId);
		MsgPacketUtil.write(buffer, countryId);
		MsgPacketUtil.write(buffer, provinceId);
	}
}

/// <summary>
/// 协议号10011
/// </summary>
public class C2S10011 : CsBase
{

	public C2S10011() : base(10011)
	{
	}

	public override void fill()
	{
		// With no fields, the message consists only of what base.fill writes.
		base.fill();

	}
}

/// <summary>
/// 协议号10100
/// </summary>
public class C2S10100 : CsBase
{

	public C2S10100() : base(10100)
	{
	}

	public override void fill()
	{
		base.fill();

	}

	public override string ToString()
	{
		return "C2S10100";
	}
}

/// <summary>
/// 协议号25002
/// </summary>
public class C2S25002 : CsBase
{

	public C2S25002() : base(25002)
	{
	}

	public override void fill()
	{
		// Like C2S10011, the classes C2S10100, C2S25002 to C2S25008, C2S27002 and C2S27003 add
		// nothing after base.fill.
		base.fill();

	}

	public override string ToString()
	{
		return "C2S25002";
	}
}
/// <summary>
/// 协议号25004
/// </summary>
public class C2S25004 : CsBase
{

	public C2S25004() : base(25004)
	{
	}

	public override void fill()
	{
		base.fill();

	}

	public override string ToString()
	{
		return "C2S25004";
	}
}
/// <summary>
/// 协议号25006
/// </summary>
public class C2S25006 : CsBase
{

	public C2S25006() : base(25006)
	{
	}

	public override void fill()
	{
		base.fill();

	}

	public override string ToString()
	{
		return "C2S25006";
	}
}
/// <summary>
/// 协议号25008
/// </summary>
public class C2S25008 : CsBase
{

	public C2S25008() : base(25008)
	{
	}

	public override void fill()
	{
		base.fill();

	}

	public override string ToString()
	{
		return "C2S25008";
	}
}

/// <summary>
/// 协议号27001
/// </summary>
public class C2S27001 : CsBase
{
	public uint rank;
	public uint kill_times;
	public uint die_times;
	public uint multi_kill_times;
	public uint score;
	public byte is_super_god;

	public C2S27001() : base(27001)
	{
	}

	public override void fill()
	{
		base.fill();

		MsgPacketUtil.write(buffer, rank);
		MsgPacketUtil.write(buffer, kill_times);
		MsgPacketUtil.write(buffer, die_times);
		MsgPacketUtil.write(buffer, multi_kill_times);
		MsgPacketUtil.write(buffer, score);
		// Five uints are followed by this single byte field, which goes through the byte write
		// overload.
		MsgPacketUtil.write(buffer, is_super_god);
	}

	public override string ToString()
	{
		return "rank : " + rank + ",kill_times : " + kill_times + ",die_times : " + die_times + ",multi_kill_times : " + multi_kill_times + ",score : " + score + ",is_super_god : " + is_super_god;
	}
}

/// <summary>
/// 协议号27002
/// </summary>
public class C2S27002 : CsBase
{

	public C2S27002() : base(27002)
	{
	}

	public override void fill()
	{
		base.fill();

	}

	public override string ToString()
	{
		return "C2S27002";
	}
}
/// <summary>
/// 协议号27003
/// </summary>
public class C2S27003 : CsBase
{

	public C2S27003() : base(27003)
	{
	}

	public override void fill()
	{
		base.fill();

	}

	public override string ToString()
	{
		return "C2S27003";
	}
}

/// <summary>
/// 协议号29001
/// </summary>
public class C2S29001 : CsBase
{
	public uint head;

	public C2S29001() : base(29001)
	{
	}

	public override void fill()
	{
		base.fill();

		// A single uint follows whatever base.fill writes.
		MsgPacketUtil.write(buffer, head);
	}

	public override string ToString()
	{
		return "head : " + head;
	}
}

/// <summary>
/// struct:ServerList
/// </summary>
public class S2C10001ServerList : ScSubData
{
	public uint serverId;//服务器id
	public string serverName;//服务器名
	public string ip;//IP
	public ushort port;//端口
	public uint regionId;

	public S2C10001ServerList()
	{
	}

	/// <summary>
	/// Reads one server record: a uint id, two strings, a ushort port and a uint region. S2C10002
	/// calls this once per counted entry, so any mismatch with the sender's layout shifts every
	/// later record.
	/// </summary>
	public override void fill(MsgPacket mp)
	{
		serverId = mp.readUint();
		serverName = mp.readString();
		ip = mp.readString();
		port = mp.readUshort();
		regionId = mp.readUint();
	}

	public override string ToString()
	{
		return "serverId : " + serverId + ",serverName : " + serverName + ",ip : " + ip + ",port : " + port + ",regionId : " + regionId;
	}
}

/// <summary>
/// 协议号10002
/// </summary>
public class S2C10002 : ScBase
{
	public byte retCode;
	public uint user_id;
	public uint star;
	public uint head;

	/// <summary>
	/// Holds the list length read in fill and drives its loop.
	/// </summary>
	private short count;
	public List<S2C10001ServerList> serverList = new List<S2C10001ServerList>();


	public S2C10002() : base(10002)
	{
	}

	public override void fill(MsgPacket mp)
	{
		// The wire order is retCode, user_id, the counted server list, then star and head. Star
		// and head are reached only after every list record has been read.
		retCode = mp.readByte();
		user_id = mp.readUint();
		// Cleared before reading, so refilling the same object replaces the list instead of
		// appending to it.
		serverList.Clear();
		// The count is signed, so a negative value skips the loop and leaves the list empty. For a
		// count of 2, two records are read back to back before star.
		count = mp.readShort();
		for (int i = 0; i < count; i++)
		{
			S2C10001ServerList temp = new S2C10001ServerList();
			temp.fill(mp);
			serverList.Add(temp);
		}
		star = mp.readUint();
		head = mp.readUint();
	}

	public override string ToString()
	{
		// Reports only the list size, not each server entry.
		return "retCode " + retCode + ",serverList count : " + serverList.Count
		+ ",star : " + star + ",head : " + head;

	}
}

/// <summary>
/// 协议号10010
/// </summary>
public class S2C10010 : ScBase
{
	public byte retCode;
	public byte continueLast;
	public string nickname;

	private short count;

	public S2C10010() : base(10010)
	{
	}

	public override void fill(MsgPacket mp)
	{
		// Two bytes come first, then a string; because nickname is last, its length never moves
		// the bytes before it.
		retCode = mp.readByte();
		continueLast = mp.readByte();
		nickname = mp.readString();
	}

	public override string ToString()
	{
		return "retCode " + retCode + ",continueLast : " + continueLast + ",nickname : " + nickname;
	}
}

/// <summary>
/// 协议号10011
/// </summary>
public class S2C10011 : ScBase
{


	public S2C10011() : base(10011)
	{
	}

	/// <summary>
	/// Reads nothing, since this message has no body fields here.
	/// </summary>
	public override void fill(MsgPacket mp)
	{
	}
}

/// <summary>
/// 协议号10100
/// </summary>
public class S2C10100 : ScBase
{
	public byte retCode;

	private short count;

	public S2C10100() : base(10100)
	{
	}

	public override void fill(MsgPacket mp)
	{
		// The body is a single byte: retCode.
		retCode = mp.readByte();
	}

	public override string ToString()
	{
		return "retCode " + retCode;
	}
}

/// <summary>
/// 协议号25002
/// </summary>
public class S2C25002 : ScBase
{

	private short count;
	public List<_GradeRank> grandRanks = new List<_GradeRank>();

	public S2C25002() : base(25002)
	{
	}

	public override void fill(MsgPacket mp)
	{
		// Unlike in S2C10002, the list is not cleared here, so filling one instance twice appends
		// the second batch after the first.
		count = mp.readShort();
		for (int i = 0; i < count; i++)
		{
			_GradeRank temp = new _GradeRank();
			temp.fill(mp);
			grandRanks.Add(temp);
		}
	}

	public override string ToString()
	{
		return "grandRanks count : " + grandRanks.Count;
	}
}
/// <summary>
/// 协议号25004
/// </summary>
public class S2C25004 : ScBase
{

	private short count;
	public List<_KillRank> killRanks = new List<_KillRank>();

	public S2C25004() : base(25004)
	{
	}

	public override void fill(MsgPacket mp)
	{
		// Has the same layout as S2C25006 and S2C25008, a short count followed by _KillRank
		// records; only the protocol number differs.
		count = mp.readShort();
		for (int i = 0; i < count; i++)
		{
			_KillRank temp = new _KillRank();
			temp.fill(mp);
			killRanks.Add(temp);
		}
	}

	public override string ToString()
	{
		return "killRanks count : " + killRanks.Count;
	}
}
/// <summary>
/// 协议号25006
/// </summary>
public class S2C25006 : ScBase
{

	private short count;
	public List<_KillRank> killRanks = new List<_KillRank>();

	public S2C25006() : base(25006)
	{
	}

	public override void fill(MsgPacket mp)
	{
		count = mp.readShort();
		for (int i = 0; i < count; i++)
		{
			_KillRank temp = new _KillRank();
			temp.fill(mp);
			killRanks.Add(temp);
		}
	}

	public override string ToString()
	{
		return "killRanks count : " + killRanks.Count;
	}
}
/// <summary>
/// 协议号25008
/// </summary>
public class S2C25008 : ScBase
{

	private short count;
	public List<_KillRank> killRanks = new List<_KillRank>();

	public S2C25008() : base(25008)
	{
	}

	public override void fill(MsgPacket mp)
	{
		// Appends without clearing, as in S2C25002 and S2C25004.
		count = mp.readShort();
		for (int i = 0; i < count; i++)
		{
			_KillRank temp = new _KillRank();
			temp.fill(mp);
			killRanks.Add(temp);
		}
	}

	public override string ToString()
	{
		return "killRanks count : " + killRanks.Count;
	}
}

/// <summary>
/// 协议号27001
/// </summary>
public class S2C27001 : ScBase
{
	public byte retCode;
	public uint star;
	public uint round_max_score;
	public uint round_max_kill;
	public uint round_max_multi_kill;

	private short count;

	public S2C27001() : base(27001)
	{
	}

	public override void fill(MsgPacket mp)
	{
		retCode = mp.readByte();
		star = mp.readUint();
		round_max_score = mp.readUint();
		round_max_kill = mp.readUint();
		round_max_multi_kill = mp.readUint();
	}

	public override string ToString()
	{
		return "retCode " + retCode + ",star : " + star + ",round_max_score : " + round_max_score + ",round_max_kill : " + round_max_kill + ",round_max_multi_kill : " + round_max_multi_kill;
	}
}

/// <summary>
/// 协议号27002
/// </summary>
public class S2C27002 : ScBase
{
	public uint star;
	public uint super_god_sum;
	public uint champion_sum;
	public uint score_sum;
	public uint round_max_kill;
	public uint round_max_multi_kill;
	public uint play_times;
	public uint kill_sum;

	private short count;

	public S2C27002() : base(27002)
	{
	}

	public override void fill(MsgPacket mp)
	{
		// Eight uint fields follow each other with nothing in between. Because no tags separate
		// them, swapping two of these lines would silently exchange their values.
		star = mp.readUint();
		super_god_sum = mp.readUint();
		champion_sum = mp.readUint();
		score_sum = mp.readUint();
		round_max_kill = mp.readUint();
		round_max_multi_kill = mp.readUint();
		play_times = mp.readUint();
		kill_sum = mp.readUint();
	}

	public override string ToString()
	{
		return "star: " + star + "super_god_sum: " + super_god_sum + "champion_sum: " + champion_sum + "score_sum: " + score_sum + "round_max_kill: " + round_max_kill + "round_max_multi_kill: " + round_max_multi_kill + ",play_times : " + play_times + ",kill_sum : " + kill_sum;
	}
}

/// <summary>
/// 协议号27003
/// </summary>
public class S2C27003 : ScBase
{
	public uint user_id;
	public uint score;
	public string username;

	private short count;

	public S2C27003() : base(27003)
	{
	}

	public override void fill(MsgPacket mp)
	{
		user_id = mp.readUint();
		score = mp.readUint();
		// Username is read last, so its variable length does not affect the two uints before it.
		username = mp.readString();
	}

	public override string ToString()
	{
		return "user_id: " + user_id + "score: " + score + "username: " + username;
	}
}

/// <summary>
/// 协议号29001
/// </summary>
public class S2C29001 : ScBase
{
	public byte retCode;
	public uint head;

	private short count;

	public S2C29001() : base(29001)
	{
	}

	public override void fill(MsgPacket mp)
	{
		retCode = mp.readByte();
		head = mp.readUint();
	}

	public override string ToString()
	{
		return "retCode " + retCode + ",head : " + head;
	}
}
/// <summary>
/// struct:GradeRank
/// 段位排行
/// </summary>
public class _GradeRank : ScSubData
{
	public uint rank;
	public uint user_id;
	public string username;
	public byte sex;
	public uint star;
	public uint head;

	public _GradeRank()
	{
	}

	public override void fill(MsgPacket mp)
	{
		// A string sits between fixed-size fields, so sex, star and head are found only after the
		// string's own length has been consumed.
		rank = mp.readUint();
		user_id = mp.readUint();
		username = mp.readString();
		sex = mp.readByte();
		star = mp.readUint();
		head = mp.readUint();
	}

	public override string ToString()
	{
		return "rank : " + rank + ",user_id : " + user_id + ",username : " + username + ",sex : " + sex + ",star : " + star + ",head : " + head;
	}
}
/// <summary>
/// struct:KillRank
/// 击杀排行
/// </summary>
public class _KillRank : ScSubData
{
	public uint rank;
	public uint user_id;
	public string username;
	public byte sex;
	public uint value;
	public uint sum;
	public uint head;

	public _KillRank()
	{
	}

	public override void fill(MsgPacket mp)
	{
		// The leading fields match _GradeRank up to sex, but then value and sum take the place of
		// star before head, so the two record types are not interchangeable.
		rank = mp.readUint();
		user_id = mp.readUint();
		username = mp.readString();
		sex = mp.readByte();
		value = mp.readUint();
		sum = mp.readUint();
		head = mp.readUint();
	}

	public override string ToString()
	{
		return "rank : " + rank + ",user_id : " + user_id + ",username : " + username + ",sex : " + sex + ",value : " + value + ",sum : " + sum + ",head : " + head;
	}
}

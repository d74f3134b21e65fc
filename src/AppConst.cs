using System;
using System.Security.Cryptography;
using UnityEngine;

public delegate int CheckBreakByPos(GridPosVo pos);

public enum CreateBombResult
{
    /// <summary>
    /// Values start at 1, so default(CreateBombResult), which is 0, matches no named result.
    /// </summary>
    OK = 1,
    Repetition = 2,
    Invalid = 3,
};
public enum DialogToDo
{
    None,
    QuitBattle,
    Bind,
    Register,
    Forget,
    SendBattleReportAgain,
};
public enum ConfirmToDo
{
    None,
    ConnectFail,
    ConnectError,
    UpdateGameResource,
    ClientVersionOut,
    LoginException,
}
public enum DisType
{
    Exception,
    Disconnect,
}
/// <summary>
/// Stored in a single byte. FxNode ends only Time nodes on their own, so the kinds that are given
/// a duration share Time's value; UI and Sustain stay until they are marked dead or cleared.
/// </summary>
public enum FxType : byte
{
    None,
    Time,
    Trail,
    UI,
    Sustain,
    SelfDestroyAndDisable = Time,
    Skill = Time,
    NoSelfRotation = Time,
    DelayDisappear30 = Time,
    BulletFire = Time,
    Disposable = Time,
    SinglePlayltOneTime = Time,
    FX_MAIN = Time,
    UnitPos = Time,
}
public enum MatchStatus
{
    None,
    Matching,
    Matched,
    ConnectGame,
    InGame,
}
public enum PhotoTypeEnum
{
    TAKE_CAMERA,
    TAKE_PICK
}
public enum LocalRoomType
{
    NONE,
    CHAOS,
    PLAYROOM,
    TEAM,
}
public enum GoodsConditionKey
{
    Undefined = 0,
    Star = 1,
}
public enum MapCode
{
    Nothing, Box, Obstacle, PropGood, PropNormal, Buff, Debuff, Danger, Warning, WarningArea, ObstaclePlayer, ObstacleBird
}

/// <summary>
/// 道具效果
/// </summary>
public enum PropEffectType
{
	/// <summary>
	/// There is no value 10, and JiaoShui and GhostTrap use 101 and 102. Existing numbers must stay
	/// as they are.
	/// </summary>
	AddBombNum = 1,
	AddPowerNum = 2,
	AddSpeed = 3,
	AddHuDunSkill = 4,
	AddJiaoShuiSkill = 5,
	AddKuangbaoSkill = 6,
	AddGhostTrapSkill = 7,
	AddBattlePoint = 8,
	RandomEffect = 9,
    AddNeedleSkill = 11,
	JiaoShui = 101,
	GhostTrap = 102,
	CatchBomb = 201,
	ThrowBomb = 202,
}

public enum PropSkillType
{
	/// <summary>
	/// This numbering differs from PropEffectType: JiaoShui is 0 here but 101 there.
	/// </summary>
	JiaoShui = 0,
	GhostTrap = 1,
	HuDun = 2,
	Kuangbao = 3,
    Needle = 4,
}

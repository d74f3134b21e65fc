/*
 * Converts player, grid position, score and prop records from the room, grouproom and playroom
 * message types into local LocalMsg classes. Each static Change overload builds a new local object
 * and copies fields one by one. PlayerInfo.Change calls PropInfo.Change, so the nested skill prop
 * becomes a new local PropInfo rather than the source object. The overload that runs is chosen at
 * compile time from the source type, and the overloads differ in which fields they carry over.
 */
using System;
//复制来的数据
namespace LocalMsg
{
    public class PlayerInfo
    {
        public long PlayerId;
        public String PlayerName;
        public int Image;
        public int GridId;
        public int BombNum;
        public int Power;
        public int Shoes;
        public int Speed=0;
        public int BombSkin;
        public int PlayerEffect;
        public int BombEffect;
        public int Needle;
        public int Violent;
        public int Shield;
        public int Integral;
        /// <summary>
        /// Kill, Del, AllKill, AllDel, Anew and AllAnew are filled only by the playroom overload;
        /// the room and grouproom overloads leave them at these 0 defaults.
        /// </summary>
        public int Kill = 0;
        public int Del = 0;
        public int AllKill=0;
        public int AllDel=0;
        public int Anew = 0;
        public int AllAnew = 0;
        public PropInfo SkillProp;  // 技能道具
        public int DelTimer; //阅兵炸弹延期补全时间
        //分组数据
        public int GroupId = -1;

        public PlayerInfo()
        {

        }

        /// <summary>
        /// Copies the room fields but sets Integral to 0 instead of reading it, and the kill, del
        /// and anew counters keep their 0 defaults. PropInfo.Change reads members of p.SkillProp,
        /// so a null SkillProp throws NullReferenceException here.
        /// </summary>
        public static PlayerInfo Change(room.PlayerInfo p)
        {
            PlayerInfo info = new PlayerInfo();
            info.PlayerId = p.PlayerId;
            info.PlayerName = p.PlayerName;
            info.Image = p.Image;
            info.GridId = p.GridId;
            info.BombNum = p.BombNum;
            info.Power = p.Power;
            info.Shoes = p.Shoes;
            info.Speed = p.Speed;
            info.BombSkin = p.BombSkin;
            info.PlayerEffect = p.PlayerEffect;
            info.BombEffect = p.BombEffect;
            info.Needle = p.Needle;
            info.Violent = p.Violent;
            info.Shield = p.Shield;
            info.Integral = 0;
            info.SkillProp = PropInfo.Change(p.SkillProp);
            info.DelTimer = p.DelTimer;
            return info;
        }

        /// <summary>
        /// Does the same copy as the room overload plus GroupId, and Integral is again set to 0
        /// rather than read from the source.
        /// </summary>
        public static PlayerInfo Change(grouproom.PlayerInfo p)
        {
            PlayerInfo info = new PlayerInfo();
            info.GroupId = p.GroupId;
            info.PlayerId = p.PlayerId;
            info.PlayerName = p.PlayerName;
            info.Image = p.Image;
            info.GridId = p.GridId;
            info.BombNum = p.BombNum;
            info.Power = p.Power;
            info.Shoes = p.Shoes;
            info.Speed = p.Speed;
            info.BombSkin = p.BombSkin;
            info.PlayerEffect = p.PlayerEffect;
            info.BombEffect = p.BombEffect;
            info.Needle = p.Needle;
            info.Violent = p.Violent;
            info.Shield = p.Shield;
            info.Integral = 0;
            info.SkillProp = PropInfo.Change(p.SkillProp);
            info.DelTimer = p.DelTimer;
            return info;
        }

         /// <summary>
         /// Only this overload copies Integral and the six kill, del and anew counters from the
         /// source, so those totals survive conversion only from playroom data. GroupId is not read
         /// here and stays -1.
         /// </summary>
         public static PlayerInfo Change(playroom.PlayerInfo p)
        {
            PlayerInfo info = new PlayerInfo();
            info.PlayerId = p.PlayerId;
            info.PlayerName = p.PlayerName;
            info.Image = p.Image;
            info.GridId = p.GridId;
            info.BombNum = p.BombNum;
            info.Power = p.Power;
            info.Shoes = p.Shoes;
            info.Speed = p.Speed;
            info.BombSkin = p.BombSkin;
            info.PlayerEffect = p.PlayerEffect;
            info.BombEffect = p.BombEffect;
            info.Needle = p.Needle;
            info.Violent = p.Violent;
            info.Shield = p.Shield;
            info.Integral = p.Integral;
            info.Kill = p.Kill;
            info.Del = p.Del;
            info.AllKill = p.AllKill;
            info.AllDel = p.AllDel;
            info.Anew = p.Anew;
            info.AllAnew = p.AllAnew;
            info.SkillProp = PropInfo.Change(p.SkillProp);
            info.DelTimer = p.DelTimer;
            return info;
        }
    }


    /// <summary>
    /// Pairs a player id with a grid id; both overloads copy just these two fields into a new
    /// object.
    /// </summary>
    public class PlayerItem
    {
        public long PlayerId;
        public int GridId;

        public PlayerItem()
        {

        }

        public static PlayerItem Change(room.PlayerItem p)
        {
            PlayerItem info = new PlayerItem();
            info.PlayerId = p.PlayerId;
            info.GridId = p.GridId;
            return info;
        }

         public static PlayerItem Change(playroom.PlayerItem p)
        {
            PlayerItem info = new PlayerItem();
            info.PlayerId = p.PlayerId;
            info.GridId = p.GridId;
            return info;
        }
    }

    public class PlayerScoreInfo
    {
        /// <summary>
        /// The initial values 1 and 2 are overwritten by both Change overloads, so they remain only
        /// on objects made with the bare constructor.
        /// </summary>
        public long PlayerId = 1;
        public int Score = 2;

        public PlayerScoreInfo()
        {
        }

        public static PlayerScoreInfo Change(room.PlayerScoreInfo p)
        {
            PlayerScoreInfo info = new PlayerScoreInfo();
            info.PlayerId = p.PlayerId;
            info.Score = p.Score;
            return info;
        }

        public static PlayerScoreInfo Change(playroom.PlayerScoreInfo p)
        {
            PlayerScoreInfo info = new PlayerScoreInfo();
            info.PlayerId = p.PlayerId;
            info.Score = p.Score;
            return info;
        }
    }

    public class PropInfo
    {
        /// <summary>
        /// Like PlayerScoreInfo, these initial values remain only when Change is not used.
        /// </summary>
        public uint PropId = 1;      // 道具ID
        public int PropNum = 2;     //道具数量

        public PropInfo()
        {
        }

        /// <summary>
        /// Each PropInfo overload copies PropId and PropNum unchanged into a new object, with no
        /// range check on either value.
        /// </summary>
        public static PropInfo Change(room.PropInfo p)
        {
            PropInfo info = new PropInfo();
            info.PropId = p.PropId;
            info.PropNum = p.PropNum;
            return info;
        }

        public static PropInfo Change(playroom.PropInfo p)
        {
            PropInfo info = new PropInfo();
            info.PropId = p.PropId;
            info.PropNum = p.PropNum;
            return info;
        }

        public static PropInfo Change(grouproom.PropInfo p)
        {
            PropInfo info = new PropInfo();
            info.PropId = p.PropId;
            info.PropNum = p.PropNum;
            return info;
        }
    }
}

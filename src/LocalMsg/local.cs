/*
 * Client-side copies of server message types from three protocols (room, playroom and grouproom),
 * so that game code can work with one set of classes. Each class has static Change overloads that
 * build a new local object from a protocol object field by field. Nested lists are rebuilt element
 * by element through the matching Change, and enum values go through EnumUtil. Fields that a
 * protocol does not carry are set to zero, and enum values with no matching case come back as the
 * local None member.
 */
using System;
using System.Collections.Generic;

namespace LocalMsg
{
    /// <summary>
    /// Per-player score summary built from either the room or the playroom protocol.
    /// </summary>
    public class AccountsInfo
    {
        public Int64 PlayerId;
        public Int32 Score;
        public Int32 Kill;
        public Int32 ContinuousKill;
        public Int32 Del;
        public Int32 Stars;
        /// <summary>
        /// Only the playroom overload fills Anew; objects built from room data leave it at 0.
        /// </summary>
        public Int32 Anew;



        /// <summary>
        /// ContinuousKill and Stars are copied here, while Anew keeps its default of 0.
        /// </summary>
        public static AccountsInfo Change(room.AccountsInfo a)
        {
            var n = new AccountsInfo
            {
                PlayerId = a.PlayerId,
                Score = a.Score,
                Kill = a.Kill,
                ContinuousKill = a.ContinuousKill,
                Del = a.Del,
                Stars = a.Stars,
            };
            return n;
        }
        /// <summary>
        /// The playroom message supplies no continuous-kill count or stars, so both are set to 0,
        /// and Anew is copied instead.
        /// </summary>
        public static AccountsInfo Change(playroom.AccountsInfo a)
        {
            var n = new AccountsInfo
            {
                PlayerId = a.PlayerId,
                Score = a.Score,
                Kill = a.Kill,
                ContinuousKill = 0,
                Del = a.Del,
                Stars = 0,
                Anew = a.Anew,
            };
            return n;
        }
    }
    /// <summary>
    /// Plain data holder with no Change overloads. Its fields keep their defaults (0, null, false)
    /// until code sets them.
    /// </summary>
    public class BPlayerInfo
    {
        public Int64 PlayerId;
        public String PlayerName;
        public Boolean IsHouseholder;



    }
    /// <summary>
    /// A placed bomb with its grid cell, owner and score, plus the places it affects (Place) and
    /// the player entries (Player) attached to it.
    /// </summary>
    public class BombInfo
    {
        public Int32 GridId;
        public Int64 PlayerId;
        public Int32 Score;
        /// <summary>
        /// Lists created by Change are new List objects, so editing them does not touch the
        /// protocol message they came from.
        /// </summary>
        public List<PlaceInfo> Place;
        public List<PlayerItem> Player;



        /// <summary>
        /// Each nested element is converted through PlaceInfo.Change or PlayerItem.Change. Empty
        /// source lists give empty local lists; a null Place or Player list throws
        /// NullReferenceException when its Count is read.
        /// </summary>
        public static BombInfo Change(room.BombInfo b)
        {
            var bomb = new BombInfo();
            bomb.GridId = b.GridId;
            bomb.PlayerId = b.PlayerId;
            bomb.Score = b.Score;
            List<PlaceInfo> Places = new List<PlaceInfo>();
            for (int i = 0; i < b.Place.Count; i++)
            {
                Places.Add(PlaceInfo.Change(b.Place[i]));
            }
            bomb.Place = Places;
            List<PlayerItem> Playeritem = new List<PlayerItem>();
            for (int i = 0; i < b.Player.Count; i++)
            {
                Playeritem.Add(PlayerItem.Change(b.Player[i]));
            }
            bomb.Player = Playeritem;

            return bomb;
        }
        /// <summary>
        /// Same as the room overload, except that Score is set to 0. PlaceInfo.Change for playroom
        /// also sets each place's Score to 0, so bombs built from playroom data carry no score
        /// anywhere.
        /// </summary>
        public static BombInfo Change(playroom.BombInfo b)
        {
            var bomb = new BombInfo();
            bomb.GridId = b.GridId;
            bomb.PlayerId = b.PlayerId;
            bomb.Score = 0;
            List<PlaceInfo> Places = new List<PlaceInfo>();
            for (int i = 0; i < b.Place.Count; i++)
            {
                Places.Add(PlaceInfo.Change(b.Place[i]));
            }
            bomb.Place = Places;
            List<PlayerItem> Playeritem = new List<PlayerItem>();
            for (int i = 0; i < b.Player.Count; i++)
            {
                Playeritem.Add(PlayerItem.Change(b.Player[i]));
            }
            bomb.Player = Playeritem;

            return bomb;
        }
    }
    /// <summary>
    /// Maps each protocol's enums to the local enums by matching member names in switch cases, not
    /// by numeric value, so the protocols' numeric values may differ from the local ones. Any input
    /// without a case returns the local None member.
    /// </summary>
    public class EnumUtil
    {
        /// <summary>
        /// Covers six room codes, including NOT_EXIST; FULL is never produced from room data.
        /// </summary>
        public static Code Change(room.Code c)
        {
            var n = Code.None;
            switch (c)
            {
                case room.Code.YES:
                    n = Code.YES;
                    break;
                case room.Code.NO:
                    n = Code.NO;
                    break;
                case room.Code.BLOCKED:
                    n = Code.BLOCKED;
                    break;
                case room.Code.NOT_EXIST:
                    n = Code.NOT_EXIST;
                    break;
                case room.Code.SERVER_INTERNAL_ANOMALIES:
                    n = Code.SERVER_INTERNAL_ANOMALIES;
                    break;
                case room.Code.TOKEN_UNUSUAL:
                    n = Code.TOKEN_UNUSUAL;
                    break;
            }
            return n;
        }
        /// <summary>
        /// The playroom protocol names its results differently: SUCCEED becomes YES and FAILURE
        /// becomes NO. FULL is produced only here, while NOT_EXIST has no playroom case, so
        /// NOT_EXIST is never produced from playroom data.
        /// </summary>
        public static Code Change(playroom.Code c)
        {
            var n = Code.None;
            switch (c)
            {
                case playroom.Code.SUCCEED:
                    n = Code.YES;
                    break;
                case playroom.Code.FAILURE:
                    n = Code.NO;
                    break;
                case playroom.Code.BLOCKED:
                    n = Code.BLOCKED;
                    break;
                case playroom.Code.TOKEN_UNUSUAL:
                    n = Code.TOKEN_UNUSUAL;
                    break;
                case playroom.Code.SERVER_INTERNAL_ANOMALIES:
                    n = Code.SERVER_INTERNAL_ANOMALIES;
                    break;
                case playroom.Code.FULL:
                    n = Code.FULL;
                    break;
            }
            return n;
        }
        /// <summary>
        /// Same six cases as the room overload, with NOT_EXIST and without FULL.
        /// </summary>
        public static Code Change(grouproom.Code c)
        {
            var n = Code.None;
            switch (c)
            {
                case grouproom.Code.YES:
                    n = Code.YES;
                    break;
                case grouproom.Code.NO:
                    n = Code.NO;
                    break;
                case grouproom.Code.BLOCKED:
                    n = Code.BLOCKED;
                    break;
                case grouproom.Code.TOKEN_UNUSUAL:
                    n = Code.TOKEN_UNUSUAL;
                    break;
                case grouproom.Code.SERVER_INTERNAL_ANOMALIES:
                    n = Code.SERVER_INTERNAL_ANOMALIES;
                    break;
                case grouproom.Code.NOT_EXIST:
                    n = Code.NOT_EXIST;
                    break;
            }
            return n;
        }
        /// <summary>
        /// Maps 19 room grid contents. GRID_NONE maps to the local GRID_NONE, which is a real
        /// "empty cell" value and differs from None, the result for unmatched input.
        /// GRID_PROP_STONE has no case here.
        /// </summary>
        public static GridGood Change(room.GridGood g)
        {
            var gd = GridGood.None;
            switch (g)
            {
                case room.GridGood.GRID_NONE:
                    gd = GridGood.GRID_NONE;
                    break;
                case room.GridGood.GRID_GOOD_BOX:
                    gd = GridGood.GRID_GOOD_BOX;
                    break;
                case room.GridGood.GRID_GOOD_BOMB:
                    gd = GridGood.GRID_GOOD_BOMB;
                    break;
                case room.GridGood.GRID_PROP_BOMB_NUM:
                    gd = GridGood.GRID_PROP_BOMB_NUM;
                    break;
                case room.GridGood.GRID_PROP_BOMB_RANGE:
                    gd = GridGood.GRID_PROP_BOMB_RANGE;
                    break;
                case room.GridGood.GRID_PROP_SHOES:
                    gd = GridGood.GRID_PROP_SHOES;
                    break;
                case room.GridGood.GRID_PROP_BLUE_DIAMOND:
                    gd = GridGood.GRID_PROP_BLUE_DIAMOND;
                    break;
                case room.GridGood.GRID_PROP_RED_DIAMOND:
                    gd = GridGood.GRID_PROP_RED_DIAMOND;
                    break;
                case room.GridGood.GRID_PROP_PURPLE_DIAMOND:
                    gd = GridGood.GRID_PROP_PURPLE_DIAMOND;
                    break;
                case room.GridGood.GRID_PROP_SHIELD:
                    gd = GridGood.GRID_PROP_SHIELD;
                    break;
                case room.GridGood.GRID_PROP_SECCOTINE:
                    gd = GridGood.GRID_PROP_SECCOTINE;
                    break;
                case room.GridGood.GRID_PROP_VIOLENT:
                    gd = GridGood.GRID_PROP_VIOLENT;
                    break;
                case room.GridGood.GRID_PROP_REVERSE:
                    gd = GridGood.GRID_PROP_REVERSE;
                    break;
                case room.GridGood.GRID_PROP_QUESTION:
                    gd = GridGood.GRID_PROP_QUESTION;
                    break;
                case room.GridGood.GRID_PROP_NEEDLE:
                    gd = GridGood.GRID_PROP_NEEDLE;
                    break;
                case room.GridGood.GRID_PROP_VIOLENT_BUFF:
                    gd = GridGood.GRID_PROP_VIOLENT_BUFF;
                    break;
                case room.GridGood.GRID_PROP_SHIELD_BUFF:
                    gd = GridGood.GRID_PROP_SHIELD_BUFF;
                    break;
                case room.GridGood.GRID_PROP_REVERSE_M:
                    gd = GridGood.GRID_PROP_REVERSE_M;
                    break;
                case room.GridGood.GRID_PROP_SECCOTINE_M:
                    gd = GridGood.GRID_PROP_SECCOTINE_M;
                    break;
            }
            return gd;
        }
        /// <summary>
        /// Same cases as the room overload plus GRID_PROP_STONE, which only playroom data can
        /// produce.
        /// </summary>
        public static GridGood Change(playroom.GridGood g)
        {
            var gd = GridGood.None;
            switch (g)
            {
                case playroom.GridGood.GRID_NONE:
                    gd = GridGood.GRID_NONE;
                    break;
                case playroom.GridGood.GRID_GOOD_BOX:
                    gd = GridGood.GRID_GOOD_BOX;
                    break;
                case playroom.GridGood.GRID_GOOD_BOMB:
                    gd = GridGood.GRID_GOOD_BOMB;
                    break;
                case playroom.GridGood.GRID_PROP_BOMB_NUM:
                    gd = GridGood.GRID_PROP_BOMB_NUM;
                    break;
                case playroom.GridGood.GRID_PROP_BOMB_RANGE:
                    gd = GridGood.GRID_PROP_BOMB_RANGE;
                    break;
                case playroom.GridGood.GRID_PROP_SHOES:
                    gd = GridGood.GRID_PROP_SHOES;
                    break;
                case playroom.GridGood.GRID_PROP_BLUE_DIAMOND:
                    gd = GridGood.GRID_PROP_BLUE_DIAMOND;
                    break;
                case playroom.GridGood.GRID_PROP_RED_DIAMOND:
                    gd = GridGood.GRID_PROP_RED_DIAMOND;
                    break;
                case playroom.GridGood.GRID_PROP_PURPLE_DIAMOND:
                    gd = GridGood.GRID_PROP_PURPLE_DIAMOND;
                    break;
                case playroom.GridGood.GRID_PROP_SHIELD:
                    gd = GridGood.GRID_PROP_SHIELD;
                    break;
                case playroom.GridGood.GRID_PROP_SECCOTINE:
                    gd = GridGood.GRID_PROP_SECCOTINE;
                    break;
                case playroom.GridGood.GRID_PROP_VIOLENT:
                    gd = GridGood.GRID_PROP_VIOLENT;
                    break;
                case playroom.GridGood.GRID_PROP_REVERSE:
                    gd = GridGood.GRID_PROP_REVERSE;
                    break;
                case playroom.GridGood.GRID_PROP_QUESTION:
                    gd = GridGood.GRID_PROP_QUESTION;
                    break;
                case playroom.GridGood.GRID_PROP_NEEDLE:
                    gd = GridGood.GRID_PROP_NEEDLE;
                    break;
                case playroom.GridGood.GRID_PROP_VIOLENT_BUFF:
                    gd = GridGood.GRID_PROP_VIOLENT_BUFF;
                    break;
                case playroom.GridGood.GRID_PROP_SHIELD_BUFF:
                    gd = GridGood.GRID_PROP_SHIELD_BUFF;
                    break;
                case playroom.GridGood.GRID_PROP_REVERSE_M:
                    gd = GridGood.GRID_PROP_REVERSE_M;
                    break;
                case playroom.GridGood.GRID_PROP_SECCOTINE_M:
                    gd = GridGood.GRID_PROP_SECCOTINE_M;
                    break;
                case playroom.GridGood.GRID_PROP_STONE:
                    gd = GridGood.GRID_PROP_STONE;
                    break;
            }
            return gd;
        }
        /// <summary>
        /// Maps five room game errors by name; any other value, including an unset one, comes back
        /// as None.
        /// </summary>
        public static GameError Change(room.GameError g)
        {
            var gr = GameError.None;
            switch (g)
            {
                case room.GameError.SERVER_INTERNAL:
                    gr = GameError.SERVER_INTERNAL;
                    break;
                case room.GameError.MOVE_GRID_NOTHING:
                    gr = GameError.MOVE_GRID_NOTHING;
                    break;
                case room.GameError.MOVE_GRID_NOMOVE:
                    gr = GameError.MOVE_GRID_NOMOVE;
                    break;
                case room.GameError.LOAD_SKIN_ERROR:
                    gr = GameError.LOAD_SKIN_ERROR;
                    break;
                case room.GameError.NO_ADD_BOMB:
                    gr = GameError.NO_ADD_BOMB;
                    break;
            }
            return gr;
        }
        /// <summary>
        /// Same five cases as the room overload, applied to playroom errors.
        /// </summary>
        public static GameError Change(playroom.GameError g)
        {
            var gr = GameError.None;
            switch (g)
            {
                case playroom.GameError.SERVER_INTERNAL:
                    gr = GameError.SERVER_INTERNAL;
                    break;
                case playroom.GameError.MOVE_GRID_NOTHING:
                    gr = GameError.MOVE_GRID_NOTHING;
                    break;
                case playroom.GameError.MOVE_GRID_NOMOVE:
                    gr = GameError.MOVE_GRID_NOMOVE;
                    break;
                case playroom.GameError.LOAD_SKIN_ERROR:
                    gr = GameError.LOAD_SKIN_ERROR;
                    break;
                case playroom.GameError.NO_ADD_BOMB:
                    gr = GameError.NO_ADD_BOMB;
                    break;
            }
            return gr;
        }
        /// <summary>
        /// Same 19 cases as the room overload, without GRID_PROP_STONE; PlaceInfo.Change for
        /// grouproom relies on it.
        /// </summary>
        public static GridGood Change(grouproom.GridGood g)
        {
            var gd = GridGood.None;
            switch (g)
            {
                case grouproom.GridGood.GRID_NONE:
                    gd = GridGood.GRID_NONE;
                    break;
                case grouproom.GridGood.GRID_GOOD_BOX:
                    gd = GridGood.GRID_GOOD_BOX;
                    break;
                case grouproom.GridGood.GRID_GOOD_BOMB:
                    gd = GridGood.GRID_GOOD_BOMB;
                    break;
                case grouproom.GridGood.GRID_PROP_BOMB_NUM:
                    gd = GridGood.GRID_PROP_BOMB_NUM;
                    break;
                case grouproom.GridGood.GRID_PROP_BOMB_RANGE:
                    gd = GridGood.GRID_PROP_BOMB_RANGE;
                    break;
                case grouproom.GridGood.GRID_PROP_SHOES:
                    gd = GridGood.GRID_PROP_SHOES;
                    break;
                case grouproom.GridGood.GRID_PROP_BLUE_DIAMOND:
                    gd = GridGood.GRID_PROP_BLUE_DIAMOND;
                    break;
                case grouproom.GridGood.GRID_PROP_RED_DIAMOND:
                    gd = GridGood.GRID_PROP_RED_DIAMOND;
                    break;
                case grouproom.GridGood.GRID_PROP_PURPLE_DIAMOND:
                    gd = GridGood.GRID_PROP_PURPLE_DIAMOND;
                    break;
                case grouproom.GridGood.GRID_PROP_SHIELD:
                    gd = GridGood.GRID_PROP_SHIELD;
                    break;
                case grouproom.GridGood.GRID_PROP_SECCOTINE:
                    gd = GridGood.GRID_PROP_SECCOTINE;
                    break;
                case grouproom.GridGood.GRID_PROP_VIOLENT:
                    gd = GridGood.GRID_PROP_VIOLENT;
                    break;
                case grouproom.GridGood.GRID_PROP_REVERSE:
                    gd = GridGood.GRID_PROP_REVERSE;
                    break;
                case grouproom.GridGood.GRID_PROP_QUESTION:
                    gd = GridGood.GRID_PROP_QUESTION;
                    break;
                case grouproom.GridGood.GRID_PROP_NEEDLE:
                    gd = GridGood.GRID_PROP_NEEDLE;
                    break;
                case grouproom.GridGood.GRID_PROP_VIOLENT_BUFF:
                    gd = GridGood.GRID_PROP_VIOLENT_BUFF;
                    break;
                case grouproom.GridGood.GRID_PROP_SHIELD_BUFF:
                    gd = GridGood.GRID_PROP_SHIELD_BUFF;
                    break;
                case grouproom.GridGood.GRID_PROP_REVERSE_M:
                    gd = GridGood.GRID_PROP_REVERSE_M;
                    break;
                case grouproom.GridGood.GRID_PROP_SECCOTINE_M:
                    gd = GridGood.GRID_PROP_SECCOTINE_M;
                    break;
            }
            return gd;
        }
        /// <summary>
        /// Room chat supports only text and voice, so TYPE_FACE never comes from room data.
        /// </summary>
        public static ChatType Change(room.ChatType c)
        {
            var ct = ChatType.None;
            switch (c)
            {
                case room.ChatType.TYPE_TEXT:
                    ct = ChatType.TYPE_TEXT;
                    break;
                case room.ChatType.TYPE_VOICE:
                    ct = ChatType.TYPE_VOICE;
                    break;
            }
            return ct;
        }
        /// <summary>
        /// Adds TYPE_FACE, which only the playroom protocol supplies.
        /// </summary>
        public static ChatType Change(playroom.ChatType c)
        {
            var ct = ChatType.None;
            switch (c)
            {
                case playroom.ChatType.TYPE_TEXT:
                    ct = ChatType.TYPE_TEXT;
                    break;
                case playroom.ChatType.TYPE_VOICE:
                    ct = ChatType.TYPE_VOICE;
                    break;
                case playroom.ChatType.TYPE_FACE:
                    ct = ChatType.TYPE_FACE;
                    break;
            }
            return ct;
        }
        /// <summary>
        /// Maps the four play-room phases by name; unmatched input gives None.
        /// </summary>
        public static PlayRoomPhase Change(playroom.PlayRoomPhase p)
        {
            var prp = PlayRoomPhase.None;
            switch (p)
            {
                case playroom.PlayRoomPhase.END_PHASE:
                    prp = PlayRoomPhase.END_PHASE;
                    break;
                case playroom.PlayRoomPhase.GAME_CLEARING_PHASE:
                    prp = PlayRoomPhase.GAME_CLEARING_PHASE;
                    break;
                case playroom.PlayRoomPhase.GAME_PHASE:
                    prp = PlayRoomPhase.GAME_PHASE;
                    break;
                case playroom.PlayRoomPhase.PREPARE_PHASE:
                    prp = PlayRoomPhase.PREPARE_PHASE;
                    break;
            }
            return prp;
        }
        /// <summary>
        /// Unlike the name-based Change overloads, this one relies on the numeric values of the
        /// local PlayRoomPhase.
        /// </summary>
        public static PlayRoomPhase ChangePlayRoomPhaseInt(Int32 i)
        {
            // A C# enum cast does no range check: an integer with no matching member still yields
            // a PlayRoomPhase value and does not throw.
            var prp = (PlayRoomPhase)i;
            return prp;
        }



    }
    /// <summary>
    /// A kill record holding the two player ids, copied the same way from room and playroom data;
    /// there is no grouproom overload.
    /// </summary>
    public class KillInfo
    {
        public Int64 PlayerId;
        public Int64 KillPlayerId;



        public static KillInfo Change(room.KillInfo k)
        {
            var kill = new KillInfo
            {
                PlayerId = k.PlayerId,
                KillPlayerId = k.KillPlayerId,
            };
            return kill;
        }
        public static KillInfo Change(playroom.KillInfo k)
        {
            var kill = new KillInfo
            {
                PlayerId = k.PlayerId,
                KillPlayerId = k.KillPlayerId,
            };
            return kill;
        }

    }
    /// <summary>
    /// One affected grid cell: its contents (Good), a score, the owning player, a timer and a power
    /// value.
    /// </summary>
    public class PlaceInfo
    {
        public Int32 GridId;
        public GridGood Good;
        public Int32 Score;
        public Int64 PlayerId;
        public Int32 Timer;
        public Int32 Power;

        /// <summary>
        /// Every field is copied, and Good is converted through EnumUtil.
        /// </summary>
        public static PlaceInfo Change(room.PlaceInfo p)
        {
            var place = new PlaceInfo
            {
                GridId = p.GridId,
                Good = EnumUtil.Change(p.Good),
                Score = p.Score,
                PlayerId = p.PlayerId,
                Timer = p.Timer,
                Power = p.Power,
            };
            return place;
        }
        /// <summary>
        /// Same copy as the room overload; Good goes through the grouproom GridGood mapping, which
        /// has no stone case.
        /// </summary>
        public static PlaceInfo Change(grouproom.PlaceInfo p)
        {
            var place = new PlaceInfo
            {
                GridId = p.GridId,
                Good = EnumUtil.Change(p.Good),
                Score = p.Score,
                PlayerId = p.PlayerId,
                Timer = p.Timer,
                Power = p.Power,
            };
            return place;
        }
        /// <summary>
        /// Score is fixed at 0 for playroom places; the other fields are copied, and Good may
        /// include GRID_PROP_STONE.
        /// </summary>
        public static PlaceInfo Change(playroom.PlaceInfo p)
        {
            var place = new PlaceInfo
            {
                GridId = p.GridId,
                Good = EnumUtil.Change(p.Good),
                Score = 0,
                PlayerId = p.PlayerId,
                Timer = p.Timer,
                Power = p.Power,
            };
            return place;
        }

    }
    /// <summary>
    /// A player's stats (bomb count, power, shoes, speed, needle, violent and shield values). All
    /// three overloads copy every field one for one, with no defaults or conversion.
    /// </summary>
    public class PlayerBaseInfo
    {
        public Int64 PlayerId;
        public Int32 BombNum;
        public Int32 Power;
        public Int32 Shoes;
        public Int32 Speed;
        public Int32 Needle;
        public Int32 Violent;
        public Int32 Shield;

        public static PlayerBaseInfo Change(room.PlayerBaseInfo p)
        {
            var pl = new PlayerBaseInfo
            {
                PlayerId = p.PlayerId,
                BombNum = p.BombNum,
                Power = p.Power,
                Shoes = p.Shoes,
                Speed = p.Speed,
                Needle = p.Needle,
                Violent = p.Violent,
                Shield = p.Shield,
            };
            return pl;
        }
        public static PlayerBaseInfo Change(playroom.PlayerBaseInfo p)
        {
            var pl = new PlayerBaseInfo
            {
                PlayerId = p.PlayerId,
                BombNum = p.BombNum,
                Power = p.Power,
                Shoes = p.Shoes,
                Speed = p.Speed,
                Needle = p.Needle,
                Violent = p.Violent,
                Shield = p.Shield,
            };
            return pl;
        }
        public static PlayerBaseInfo Change(grouproom.PlayerBaseInfo p)
        {
            var pl = new PlayerBaseInfo
            {
                PlayerId = p.PlayerId,
                BombNum = p.BombNum,
                Power = p.Power,
                Shoes = p.Shoes,
                Speed = p.Speed,
                Needle = p.Needle,
                Violent = p.Violent,
                Shield = p.Shield,
            };
            return pl;
        }



    }
    /// <summary>
    /// Result of a player being removed: the removed player, a timer, the places affected, a second
    /// player id (SPlayerId) and a score.
    /// </summary>
    public class PlayerDelRes
    {
        public Int64 PlayerId;
        public Int32 Timer;
        public List<PlaceInfo> Place;
        public Int64 SPlayerId;
        public Int32 Score;



        /// <summary>
        /// The Place list is rebuilt through PlaceInfo.Change, so each room place keeps its own
        /// score.
        /// </summary>
        public static PlayerDelRes Change(room.PlayerDelRes p)
        {
            var player = new PlayerDelRes();
            player.PlayerId = p.PlayerId;
            player.Timer = p.Timer;
            List<PlaceInfo> pp = new List<PlaceInfo>();
            for (int i = 0; i < p.Place.Count; i++)
            {
                pp.Add(PlaceInfo.Change(p.Place[i]));
            }
            player.Place = pp;
            player.SPlayerId = p.SPlayerId;
            player.Score = p.Score;
            return player;
        }
        /// <summary>
        /// Same as the room overload, but each place is converted with the playroom mapping, so its
        /// Score is 0. The result's own Score is still copied from the message.
        /// </summary>
        public static PlayerDelRes Change(playroom.PlayerDelRes p)
        {
            var player = new PlayerDelRes();
            player.PlayerId = p.PlayerId;
            player.Timer = p.Timer;
            List<PlaceInfo> pp = new List<PlaceInfo>();
            for (int i = 0; i < p.Place.Count; i++)
            {
                pp.Add(PlaceInfo.Change(p.Place[i]));
            }
            player.Place = pp;
            player.SPlayerId = p.SPlayerId;
            player.Score = p.Score;
            return player;
        }

    }
}

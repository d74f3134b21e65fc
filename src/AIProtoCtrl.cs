/*
 * Sends AI-driven actions for a player to the server. For players where LocalDataMgr.IsHero is
 * true, requests go through NetworkMgr or room and playroom messages. Other players get a Robot*
 * message with their PlayerId, sent only in Team mode. Item-use methods check the player's stock
 * first and return false without sending when it is zero; the others return true. AIPlayerBT keeps
 * a single static instance, so frameCount numbers robot moves across all AI players.
 */
using grouproom;
using UnityEngine;

/// <summary>专门为AIPlayer服务的协议发送
/// 
/// </summary>
public class AIProtoCtrl : GameCtrlBase {
    /// <summary>
    /// Incremented only for robot moves sent in Team mode.
    /// </summary>
    private int frameCount = 0;
    public AIProtoCtrl() {

    }

    /// <summary> 发送移动协议
    /// 
    /// </summary>
    public bool SendMove(PlayerOL player, bool isInterpolation=false) {
        if (LocalDataMgr.IsHero(player.DataModel.PlayerID))
        {
            // With isInterpolation, the move line is sent as -1 instead of GetMoveLine's value.
            NetworkMgr.Instance.SendPlayerMove(player, player.GetPosGridId(), !isInterpolation ? player.GetMoveLine() : -1);
        }
        else
        {
            if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                frameCount++;
                RobotMoveReqs protoDataVo = new RobotMoveReqs();
                protoDataVo.PlayerId = player.DataModel.PlayerID;
                protoDataVo.Point = !isInterpolation ? player.GetMoveLine() : -1;
                protoDataVo.GridId = player.GetPosGridId();
                protoDataVo.Vector = player.GetFaceDir(NetworkMgr.Instance.Ping);
                protoDataVo.Lawful = true;
                // The same frame number and grid are also written to the player's motionInfo.
                protoDataVo.Frame = frameCount;
                player.motionInfo.Frame = protoDataVo.Frame;
                player.motionInfo.LastGridId = protoDataVo.GridId;
                SendProtocol(protoDataVo);
            }
            // For non-hero players in any mode, a non-interpolating send ends by setting
            // IsMarkMoving and calling MoveLine with the current position as both ends.
            if (!isInterpolation)
            {
                /// 清除插值
                Vector3 pos = player.motionInfo.currentPos;
                player.motionInfo.IsMarkMoving = true;
                player.motionInfo.MoveLine(pos, pos);
            }
        }
        return true;
    }

    /// <summary> 发放炸弹协议
    /// 
    /// 发送协议
    /// </summary>
    /// <returns></returns>
    public bool PlaceBomb(PlayerOL player) {
        if (LocalDataMgr.IsHero(player.DataModel.PlayerID))
        {
            NetworkMgr.Instance.SendPlayerPlaceBombReq(player, false);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
        {
            RobotPlaceBombReq protoDataVo = new RobotPlaceBombReq();
            protoDataVo.PlayerId = player.DataModel.PlayerID;
            SendProtocol(protoDataVo);
        }
        return true;
    }

    /// <summary>
    /// 使用巡远弹
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public bool UseNeedle(PlayerOL player)
    {
        // Sends only when Needle is above zero. Hero requests go through NetworkMgr whatever the
        // online mode.
        int violentNum = player.DataModel.Needle;
        if ( violentNum > 0)
        {
            if (LocalDataMgr.IsHero(player.DataModel.PlayerID))
            {
                NetworkMgr.Instance.SendPlayerUseNeedleReq();
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                RobotUseNeedleReq protoDataVo = new RobotUseNeedleReq();
                protoDataVo.PlayerId = player.DataModel.PlayerID;
                SendProtocol(protoDataVo);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 使用冰冻弹
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public bool UseShield(PlayerOL player)
    {
        int violentNum = player.DataModel.Shield;
        if ( violentNum > 0)
        {
            // A hero sends the shield request only in Room or PlayRoom mode. The method still
            // returns true whenever the stock is above zero.
            if (LocalDataMgr.IsHero(player.DataModel.PlayerID))
            {
                if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
                {
                    SendProtocol(new room.PlayerPlaceShieldReq());
                }
                else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
                {
                    SendProtocol(new playroom.PlayerPlaceShieldReq());
                }
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                RobotPlaceShieldReq protoDataVo = new RobotPlaceShieldReq();
                protoDataVo.PlayerId = player.DataModel.PlayerID;
                SendProtocol(protoDataVo);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 使用强暴弹
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public bool UseViolent(PlayerOL player)
    {
        int violentNum = player.DataModel.Violent;
        if ( violentNum > 0)
        {

            // Same branching as UseShield, driven by the Violent count.
            if (LocalDataMgr.IsHero(player.DataModel.PlayerID))
            {
                if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
                {
                    SendProtocol(new room.PlayerPlaceViolentReq());
                }
                else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
                {
                    SendProtocol(new playroom.PlayerPlaceViolentReq());
                }
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                RobotPlaceViolentReq protoDataVo = new RobotPlaceViolentReq();
                protoDataVo.PlayerId = player.DataModel.PlayerID;
                SendProtocol(protoDataVo);
            }
            return true;
        }
        return false;
    }

    public bool PlaceProp(PlayerOL player)
    {
        // Uses the SkillProp count. For a hero, Team mode sends the grouproom message.
        if (player.SkillProp.PropNum > 0)
        {
            if (LocalDataMgr.IsHero(player.DataModel.PlayerID))
            {
                if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
                {
                     SendProtocol(new room.PlayerPlacePropReq());
                }
                else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
                {
                    SendProtocol(new playroom.PlayerPlacePropReq());
                }
                else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
                {
                    SendProtocol(new grouproom.PlayerPlacePropReq());
                }
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                RobotPlacePropReq protoDataVo = new RobotPlacePropReq();
                protoDataVo.PlayerId = player.DataModel.PlayerID;
                SendProtocol(protoDataVo);
            }
            return true;
        }
        return false;
    }

    /// <summary> 复活协议
    /// 
    /// </summary>
    /// <returns></returns>
    public bool ReviveReq(PlayerOL player) {
        // A hero sends nothing here. Robots send a revive request only in Team mode, and the
        // method always returns true.
        if (LocalDataMgr.IsHero(player.DataModel.PlayerID))
        {
            //不复活了
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
        {
            RobotReviveReq protoDataVo = new RobotReviveReq();
            protoDataVo.PlayerId = player.DataModel.PlayerID;
            SendProtocol(protoDataVo);
        }
        return true;
    }
}

namespace proto
{
    //消息号
    public enum room    //这些枚举值是从pbc文件中得到的
    {
        /// <summary>
        /// Room messages take 131072 and up, so the room number is 0x20000 plus an offset. Many
        /// names are shared with the playroom enum but carry different numbers, so always check the
        /// enum type before comparing raw ints.
        /// </summary>
        RoomLoginReq = 131072, //登入房间请求
        RoomLoginRes = 131073, //登入房间返回包
        RoomHeartbeatReqs = 131074, //心跳请求
        GoGameRoomReqs = 131075, //准备完毕请求
        GameMapInfoRes = 131076, //推送地图信息
        GamePlayerInfoRes = 131077, //推送用户信息
        AddGamePlayerInfoRes = 131078, //推送新增参战玩家
        RemovePlayerFromMapRes = 131079, //推送玩家移除信息
        UpDatePlayerBaseInfoRes = 131080, //推送玩家属性
        UpdatePlayerRemainderBombNumRes = 131081, //推送玩家炸弹剩余数量
        PlayerMoveReqs = 131082, //玩家移动请求
        GameEndRes = 131083, //游戏结束
        PlayerPlacePropReq = 131084, //玩家放置道具
        PlayerPlaceBombReq = 131085, //玩家放置炸弹
        PlayerBombBurstReq = 131086, //玩家触发炸弹爆炸
        PlayerPlaceShieldReq = 131087, //放置盾牌buff
        PlayerPlaceViolentReq = 131088, //放置暴力buff
        BombBursRes = 131089, //炸弹爆炸推送
        PlayerDelRes = 131090, //角色受伤请求结果
        PlayerDelReq = 131091, //角色受伤请求
        PlayerReviveReq = 131092, //角色复活请求
        PlayerUseNeedleReq = 131093, //角色施针请求
        RemovePlayerHelpRes = 131094, //角色拔针通知
        PlayerAddBuffRes = 131095, //推送玩家获得buff
        ContinuousKillRes = 131096, //连续击杀推送
        FirstKillRes = 131097, //第一滴血推送
        FinalityRes = 131098, //终结一方推送
        GetUpdatePlayerScoreReq = 131099, //玩家获得积分
        ChatLockReqs = 131100, //操作禁言
        ChatInfoReqs = 131101, //聊天
        UpDatePlaceInfoRes = 131102, //推送地图格子
        UpdatePlayerScoreRes = 131103, //推送玩家分数
        UpdateTimerReqs = 131104, //时间戳
        UpdatePlayerRes = 131105, //推送玩家
        UpdateUnknownRes = 131106, //推送未知
        UpdateKillPropRes = 131107, //推送使用过的道具
        GameErrorRes = 131108, //推送服务内部错误

        /// <summary>
        /// Socket events here are 181073 to 181075, above every room message. They also differ from
        /// the playroom events, so the two connections' events stay distinct.
        /// </summary>
        ON_CONNECTED = 181072 + 1,
        ON_CLOSED = 181072 + 2,
        ON_ERROR = 181072 + 3,
    }
}

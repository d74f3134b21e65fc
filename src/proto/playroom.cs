namespace proto   
{
    //消息号
    public enum playroom    //这些枚举值是从pbc文件中得到的
    {
        /// <summary>
        /// Message numbers start at 65536, so each one is 0x10000 plus an offset. The room enum
        /// starts at 131072 and uses the next block, which keeps the two ranges apart.
        /// </summary>
        PlayRoomLoginReq = 65536, //登入房间请求
        PlayRoomLoginRes = 65537, //登入返回包
        PlayRoomHeartbeatReqs = 65538, //心跳请求
        /// <summary>
        /// The numbers follow declaration order, one apart. A new message goes at the end, so the
        /// existing numbers do not shift.
        /// </summary>
        EnterPlayRoomReq = 65539, //开始游戏请求
        PlayRoomInfoRes = 65540, //房间已有人信息
        UpdatePreparePlayerListRes = 65541, //推送其它玩家进入
        KickPlayerReqs = 65542, //踢人
        BeginPlayRoomReq = 65543, //游戏开始
        PlayRoomGamePlayerInfoRes = 65544, //游戏playinfo推送
        AddGamePlayerInfoRes = 65545, //推送距离最远玩家到达地图位置
        RemovePlayerFromMapRes = 65546, //根据地图事件删除的角色数据
        PlayRoomGameMapInfoRes = 65547, //地图推送
        PlayerMoveReqs = 65548, //角色移动
        PlayerAnewReqs = 65549, //角色待机设置朝向
        PlayRoomRoundEndRes = 65550, //本局结束
        PlayerPlacePropReq = 65551, //主动要求推送
        PlayerPlaceBombReq = 65552, //角色放置炸弹
        PlayerBombBurstReq = 65553, //引爆炸弹
        PlayerPlaceShieldReq = 65554, //角色放置道具(盾牌buff)
        PlayerPlaceViolentReq = 65555, //角色放置道具(暴力buff)
        /// <summary>
        /// BombBursRes in both enums has the same spelling, so handlers can match the names across
        /// the two rooms.
        /// </summary>
        BombBursRes = 65556, //炸弹爆炸
        PlayerDelRes = 65557, //角色受伤结果
        PlayerDelReq = 65558, //角色受伤请求
        PlayerReviveReq = 65559, //角色复活请求
        PlayerUseNeedleReq = 65560, //角色施针请求
        RemovePlayerHelpRes = 65561, //角色拔针复活推送
        PlayerAddBuffRes = 65562, //获得buff
        ContinuousKillRes = 65563, //连续击杀
        FirstKillRes = 65564, //第一滴血
        FinalityRes = 65565, //终结一方
        GetUpdatePlayerScoreReq = 65566, //玩家获得积分
        ChatLockReqs = 65567, //操作禁言
        ChatInfoReqs = 65568, //聊天
        UpDatePlayerBaseInfoRes = 65569, //角色属性变化推送
        UpdatePlayerRemainderBombNumRes = 65570, //推送角色剩余炸弹数
        UpDatePlaceInfoRes = 65571, //推送地图格子变化
        UpdateTimerReqs = 65572, //时间戳
        UpdatePlayerScoreRes = 65573, //推送积分
        UpdatePlayerRes = 65574, //推送用户信息
        UpdateUnknownRes = 65575, //推送未知
        UpdateKillPropRes = 65576, //推送使用过的道具
        EarlyPlaceInfoRes = 65577, //推送预爆格子
        GameErrorRes = 65578, //推送服务内部错误

        /// <summary>
        /// Socket events sit above every message number, at 115537 to 115539, so they cannot
        /// collide with a playroom message. Keep new message numbers below 115537.
        /// </summary>
        ON_CONNECTED = 115536 + 1,
        ON_CLOSED = 115536 + 2,
        ON_ERROR = 115536 + 3,

    }

}

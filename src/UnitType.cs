/// <summary>
/// 单位类型：UnitFactory按它创建对应的单位，SceneUtils按它挂到对应的根节点
/// </summary>
public enum UnitType
{
    /// <summary>
    /// Values follow declaration order, so inserting a member renumbers every later one.
    /// </summary>
    Hero,           //本地玩家
    Player,         //其他玩家(单机为AI)
    Npc,
    FixedNpc,       //地图格子上的固定物(箱子、墙、草、建筑、水)
    Bomb,           //泡泡
    Prop,           //道具
    FlyProp,        //飞出的道具
    Explode,        //爆炸效果
    NpcExplode,
    NpcWarning,     //警示框
    NpcDecorate,    //地图装饰物
}

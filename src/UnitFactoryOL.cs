/// <summary>
/// 联机战斗的客户端单位实例工厂
/// </summary>
public class UnitFactoryOL : Singleton<UnitFactoryOL>
{
    /// <summary>
    /// Builds the online unit for the given type, initialises it with the data, and registers it
    /// with the scene.
    /// </summary>
    public TC CreateUnit<TC, TD>(UnitType unitType, TD data) where TC : UnitBase
    {
        UnitBase unitBase;
        // Types with no case here, such as Npc, NpcExplode and NpcDecorate, get a plain UnitBase.
        switch (unitType)
        {
            case UnitType.Hero:
                unitBase = new HeroOL(unitType);
                break;
            case UnitType.Player:
                unitBase = new PlayerOL(unitType);
                break;
            case UnitType.Bomb:
                unitBase = new BombOL(unitType);
                break;
            case UnitType.Explode:
                unitBase = new ExplodeOL(unitType);
                break;
            case UnitType.FixedNpc:
                unitBase = new FixedNpcOL(unitType);
                break;
            case UnitType.NpcWarning:
                unitBase = new NpcWarning(unitType);
                break;
            case UnitType.Prop:
                unitBase = new PropOL(unitType);
                break;
            case UnitType.FlyProp:
                unitBase = new FlyPropOL(unitType);
                break;
            default:
                unitBase = new UnitBase(unitType);
                break;
        }

        // InitData runs before AddUnit, so the scene receives the unit already holding its data.
        unitBase.InitData(data);

        Singleton<SceneUtils>.Instance.AddUnit(unitBase);

        // The cast throws InvalidCastException if the unit built for unitType is not a TC. By then
        // the unit has already been initialised and added to the scene, so a wrong TC still leaves
        // it registered there.
        return (TC)unitBase;
    }
}

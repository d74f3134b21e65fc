/// <summary>
/// 客户端单位实例工厂
/// </summary>
public class UnitFactory : Singleton<UnitFactory>
{
    /// <summary>
    /// Builds the unit class for unitType, falling back to a plain UnitBase for unlisted types. It
    /// then initializes the unit and adds it to the scene.
    /// </summary>
    public TC CreateUnit<TC, TD>(UnitType unitType, TD data) where TC : UnitBase
    {
        UnitBase unitBase;
        switch (unitType)
        {
            case UnitType.Npc:
                unitBase = new Npc(unitType);
                break;
            case UnitType.FixedNpc:
                unitBase = new FixedNpc(unitType);
                break;
            case UnitType.Bomb:
                unitBase = new Bomb(unitType);
                break;
            case UnitType.Prop:
                unitBase = new Prop(unitType);
                break;
            case UnitType.Player:
                unitBase = new Player(unitType);
                break;
            case UnitType.Hero:
                unitBase = new Hero(unitType);
                break;
            case UnitType.Explode:
                unitBase = new Explode(unitType);
                break;
            case UnitType.NpcExplode:
                unitBase = new NpcExplode(unitType);
                break;
            case UnitType.NpcWarning:
                unitBase = new NpcWarning(unitType);
                break;
            case UnitType.FlyProp:
                unitBase = new FlyProp(unitType);
                break;
            case UnitType.NpcDecorate:
                unitBase = new NpcDecorate(unitType);
                break;
            default:
                unitBase = new UnitBase(unitType);
                break;
        }

        // data goes straight to the unit's InitData, so its type must fit that unit, for example a
        // PropDataModel for UnitType.Prop.
        unitBase.InitData(data);

        Singleton<SceneUtils>.Instance.AddUnit(unitBase);

        // Throws InvalidCastException when the built unit is not a TC, after the unit has already
        // been initialized and added to the scene.
        return (TC)unitBase;
    }
}

/*
 * Shows the effect for one explosion cell: the model named in ExplodeDataModel is placed 0.1 above
 * the cell centre. Update counts LeftTime down by the frame time and clears the alive flag once it
 * reaches zero or below; the unit does not remove itself.
 */
using UnityEngine;


//爆炸
public class ExplodeOL : UnitBase
{
    public ExplodeDataModel DataModel { get; private set; }

    public ExplodeOL(UnitType type)
        : base(type)
    {
    }

    public override void InitData<T>(T arg)
    {
        DataModel = arg as ExplodeDataModel;
        InitBase();
        LoadModel();
    }

    protected override void LoadModel()
    {
        CreateBombExplodeModel();
    }

    private void CreateBombExplodeModel()
    {
        m_resName = DataModel.ModelName;
        _resModel = Singleton<GameResPool>.Instance.GetPropUnitRes(m_resName);
        AddResModelToContainer();
    }

    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ) + new Vector3(0, 0.1f, 0);
    }

    public override void Update()
    {
        base.Update();
        DataModel.LeftTime -= Time.deltaTime;
        if (DataModel.LeftTime <= 0)
        {
            m_blIsAlive = false;
        }
    }
}

/*
 * One flame piece of a bomb blast on a single cell. InitData places it 0.1 above the cell and
 * loads the pooled model named by DataModel.ModelName at scale 1. Update counts LeftTime down and
 * clears m_blIsAlive when it reaches zero.
 */
using UnityEngine;

public class Explode : UnitBase
{
    public ExplodeDataModel DataModel { get; private set; }

    public Explode(UnitType type)
        : base(type)
    {
    }
	
    public override void InitData<T>(T arg)
    {
        DataModel = arg as ExplodeDataModel;
        InitBase();
        LoadModel();
    }

    /// <summary>
    /// 加载基础模型
    /// </summary>
    protected override void LoadModel()
    {
        CreateBombExplodeModel();
    }

    public void ShowExplode() {
    }

    private void CreateBombExplodeModel()
    {
        m_resName = DataModel.ModelName;
        _resModel = GameResPool.Instance.GetPropUnitRes(m_resName);
        AddResModelToContainer(1, 0);
    }

    protected override void InitBase()
    {
        // The 0.1 lift keeps the flame just above the cell surface.
        m_bornPosition = SceneInterface.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ) + new Vector3(0, 0.1f, 0);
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

using UnityEngine;

/// <summary>
/// 联机战斗中服务端出现的道具实体
/// </summary>
public class PropOL : UnitBase
{
    /// <summary>
    /// Made only when the prop has a positive score and both cameras exist, so it may stay null.
    /// </summary>
    private GameObject pointLblGo;
    private Transform pointLblTF;

    public PropOL(UnitType type) : base(type)
    {
    }

    public PropDataModelOL DataModel { get; private set; }

    /// <summary>
    /// How often an AI robot has gone for this prop; a marked prop is no longer a goal.
    /// </summary>
    public int PickupTimes { get; set; }

    public override void InitData<T>(T arg)
    {
        this.DataModel = arg as PropDataModelOL;

        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(this.DataModel.CellX, this.DataModel.CellZ) + new Vector3(0, CommonValue.FixedNpcOffset, 0);
    }

    protected override void LoadModel()
    {
        m_resName = this.DataModel.PropCfg.Res;
        _resModel = Singleton<GameResPool>.Instance.GetPropUnitRes(m_resName);
        base.LoadModel();

        this.m_blIsAlive = true;
        _modelContainer.name = "prop" + this.DataModel.CellZ + "_" + this.DataModel.CellX;

        if (DataModel.BattlePoint > 0)
        {
            if (Camera.main != null && UICamera.currentCamera != null)
            {
                pointLblGo = BattlePanel.Instance.GetPointLbl();
                pointLblGo.GetComponent<UILabel>().text = "+" + DataModel.BattlePoint;
                pointLblTF = pointLblGo.transform;
            }
        }
    }

    public override void Update()
    {
        base.Update();
        if (Camera.main != null && UICamera.currentCamera != null && pointLblTF != null)
        {
            var screenPoint = Camera.main.WorldToScreenPoint(this.position);
            screenPoint.z = 0;
            pointLblTF.position = UICamera.currentCamera.ScreenToWorldPoint(screenPoint + new Vector3(0, CommonValue.nameYOffset, 0));
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        this.m_blIsAlive = false;
        if (pointLblGo != null)
        {
            GameObject.DestroyImmediate(pointLblGo);
        }
    }
}

/*
 * Shows a prop at its map cell. InitData stores the PropDataModel, InitBase turns the cell into a
 * born position raised by FixedNpcOffset, and LoadModel fetches the pooled model named in the prop
 * config. Props with battle points also get a "+N" label, which Update keeps over the prop on
 * screen.
 */
using UnityEngine;

/// <summary>
/// 服务端出现的道具实体
/// </summary>
public class Prop : UnitBase
{
    private GameObject pointLblGo;
    private Transform pointLblTF;

    public Prop(UnitType type) : base(type)
    {
    }

    public PropDataModel DataModel { get; private set; }

    public override void InitData<T>(T arg)
    {
        // arg must be a PropDataModel, since InitBase and LoadModel read DataModel straight away.
        this.DataModel = arg as PropDataModel;

        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(this.DataModel.CellX, this.DataModel.CellZ) + new Vector3(0, CommonValue.FixedNpcOffset, 0);
    }

    protected override void LoadModel()
    {
        m_resName = this.DataModel.PropCfg.Res;
        // _resModel must be set before base.LoadModel, which parents it under the container.
        _resModel = Singleton<GameResPool>.Instance.GetPropUnitRes(m_resName);
        base.LoadModel();

        this.m_blIsAlive = true;
        _modelContainer.name = "prop" + this.DataModel.CellZ + "_" + this.DataModel.CellX;

        if (DataModel.BattlePoint > 0)
        {
            // The label is created only if both cameras exist at load time; for example,
            // BattlePoint 20 shows "+20".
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
            // z is zeroed before the nameYOffset lift is added, and the UI camera then turns the
            // screen point into UI world space.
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
            // The label is destroyed only when one was created at load.
            GameObject.DestroyImmediate(pointLblGo);
        }
    }
}

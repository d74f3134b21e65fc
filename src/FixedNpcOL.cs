/*
 * Represents one map cell object: a breakable box, fixed block, building, grass or water. InitBase
 * places it and, for every type except grass, adds a collider and a carving NavMeshObstacle.
 * LoadModel picks the resource from the map config, from an optional per-cell decoration name, or
 * from a fixed name. Destroying a cell only hides it and records DeadTime, and ReLife shows it
 * again, so the same object is reused. IsObstacle, which bombs use to stop blasts and warning
 * boxes, is false while the cell is hidden.
 */
using UnityEngine;

//格子
public class FixedNpcOL : UnitBase
{
    public FixedNpcDataModel DataModel;
    public float delayRemoveTime = 0;
    public FixedNpcOL(UnitType type) : base(type)
    {
    }

    /// <summary>
    /// Returns false when the cell is dead or has no data; only the fixed, breakable and building
    /// types block, so grass and water never do.
    /// </summary>
    public bool IsObstacle()
    {
        if (!m_blIsAlive)
        {
            return false;
        }
        if (this.DataModel == null)
        {
            return false;
        }
        return this.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy
            || this.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy
            || this.DataModel.m_CellType == MapCellData.MapCellType.Building;
    }

    public override void InitData<T>(T arg)
    {
        DataModel = arg as FixedNpcDataModel;
        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);

        // Water cells also get the collider and carving obstacle, and both are skipped for every
        // type when CommonValue.UseCollider is off.
        if (DataModel.m_CellType != MapCellData.MapCellType.Grass && CommonValue.UseCollider)
        {
            BoxCollider boxCollider = _modelContainer.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(1f, 1f, 1f);
            boxCollider.center = new Vector3(0, 0.3f, 0);
            
            NavMeshObstacle navMesh = _modelContainer.AddComponent<NavMeshObstacle>();
            navMesh.carving = true;
            navMesh.center = new Vector3(0, 0.3f, 0);
        }
    }

    protected override void LoadModel()
    {
        // Map-wide scale used by breakable, building and water cells; fixed blocks use their
        // resource's own X scale, and grass is added with no scale argument.
        float scale = Singleton<BattleDataModelOL>.Instance.MapConfig.Scale;
        string tempResName = string.Empty;
        switch (DataModel.m_CellType)
        {
            case MapCellData.MapCellType.None:
                Debug.LogWarning("LoadModel: " + DataModel.m_CellType);
                break;
            case MapCellData.MapCellType.CanDestroy:
                m_resName = Singleton<BattleDataModelOL>.Instance.MapConfig.CanDestroy;
                // A non-empty decoration name for this cell replaces the config resource.
                if (Singleton<SceneMgrOL>.Instance.decorateData != null)
                {
                    tempResName = Singleton<SceneMgrOL>.Instance.decorateData.GetResName(DataModel.CellX, DataModel.CellZ);
                }
                else
                {
                    tempResName = string.Empty;
                }
                if (!string.IsNullOrEmpty(tempResName))
                {
                    m_resName = tempResName;
                }
                _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
                AddResModelToContainer(scale);
                _modelContainer.name = m_resName + DataModel.CellZ + "_" + DataModel.CellX;
                break;
            case MapCellData.MapCellType.UnDestroy:
                m_resName = Singleton<BattleDataModelOL>.Instance.MapConfig.UnDestroy;
                scale = 1;
                // With isWaringStone set the config resource is always used; otherwise a
                // decoration name is used only if the grid data still marks this cell as
                // UnDestroy.
                if (Singleton<NpcMgrOL>.Instance.isWaringStone)
                {
                    _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
                    scale = _resModel.transform.localScale.x;
                    AddResModelToContainer(scale);
                }
                else
                {
                    if (Singleton<SceneMgrOL>.Instance.decorateData != null)
                    {
                        tempResName = Singleton<SceneMgrOL>.Instance.decorateData.GetResName(DataModel.CellX, DataModel.CellZ);
                    }
                    else
                    {
                        tempResName = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(tempResName))
                    {
                        bool isCell = Singleton<SceneInterfaceOL>.Instance.GridData.IsCellType(DataModel.CellX, DataModel.CellZ, MapCellData.MapCellType.UnDestroy);
                        if (isCell)
                        {
                            m_resName = tempResName;
                        }
                    }
                    _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
                    scale = _resModel.transform.localScale.x;
                    AddResModelToContainer(scale);

                }

                _modelContainer.name = m_resName + DataModel.CellZ + "_" + DataModel.CellX;
                break;
            //临时草地区域
            case MapCellData.MapCellType.Grass:
                m_resName = Singleton<BattleDataModelOL>.Instance.MapConfig.Grass;
                if (Singleton<SceneMgrOL>.Instance.decorateData != null)
                {
                    tempResName = Singleton<SceneMgrOL>.Instance.decorateData.GetResName(DataModel.CellX, DataModel.CellZ);
                }
                else
                {
                    tempResName = string.Empty;
                }
                // When a decoration name exists for a grass cell, no model is loaded or attached
                // here; the container name always uses the config grass name.
                if (!string.IsNullOrEmpty(tempResName))
                {
                    m_resName = tempResName;
                }
                else
                {
                    _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
                    AddResModelToContainer();
                }
                _modelContainer.name = (Singleton<BattleDataModelOL>.Instance.MapConfig.Grass + DataModel.CellZ + "_" + DataModel.CellX);
                break;
            case MapCellData.MapCellType.Building:
                m_resName = "BuildingBlock";
                _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
                AddResModelToContainer(scale);
                _modelContainer.name = (m_resName + DataModel.CellZ + "_" + DataModel.CellX);
                break;
            case MapCellData.MapCellType.Water:
                m_resName = "RiverBlock";
                _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
                AddResModelToContainer(scale);
                _modelContainer.name = (m_resName + DataModel.CellZ + "_" + DataModel.CellX);
                break;
            default:
                Debug.LogWarning("Unkow LoadModel: " + DataModel.m_CellType);
                break;
        }
    }

    public void DestroyBox()
    {
        Dispose();
    }

    /// <summary>
    /// Overrides Dispose without calling the base, so the container and its model are kept for
    /// ReLife; DeadTime records in real time when the cell was removed.
    /// </summary>
    public override void Dispose()
    {
        _modelContainer.SetActive(false);
        m_blIsAlive = false;
        DataModel.DeadTime = Time.realtimeSinceStartup;
    }

    public void ReLife()
    {
        _modelContainer.SetActive(true);
        m_blIsAlive = true;
    }
}

/*
 * A fixed map cell object: a crate, wall, grass, building or water. It is placed at its grid cell
 * and modelled by cell type, with an optional per-cell decorate skin. Crates broken by DestroyBox
 * are hidden, not destroyed, and stamped with DeadTime; ReLife shows them again. Other code such
 * as the bomb checks m_blIsAlive and m_CellType to decide what blocks a blast.
 */
using UnityEngine;
using System;

public class FixedNpc : UnitBase
{
    public FixedNpcDataModel DataModel;
    

    public FixedNpc(UnitType type) : base(type) { }

    public BoxCollider boxCollider { get; protected set; }

    /// <summary>
    /// 加载初始数据，并创建NPC模型
    /// </summary>
    public override void InitData<T>(T arg)
    {
        DataModel = arg as FixedNpcDataModel;
        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        m_bornPosition = SceneInterface.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
        // Every type except grass gets a collider and a carving navmesh obstacle. Grass can be
        // walked through and is not carved out of the navmesh.
        if(DataModel.m_CellType != MapCellData.MapCellType.Grass){
            boxCollider = _modelContainer.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(1, 1, 1);
            boxCollider.center = new Vector3(0, 0.3f, 0);

            //木箱禁止走动
            NavMeshObstacle nav = _modelContainer.AddComponent<NavMeshObstacle>();
            nav.carving = true;
            nav.center = new Vector3(0, 0.3f, 0);
        }
    }

    protected override void LoadModel()
    {
        float scale = BattleDataModel.Instance.MapConfig.Scale;
        string skinPath = string.Empty;
        switch (DataModel.m_CellType)
        {
            case MapCellData.MapCellType.None:
                Debug.LogWarning("LoadModel: " + DataModel.m_CellType.ToString());
                break;
            case MapCellData.MapCellType.CanDestroy:
                m_resName = BattleDataModel.Instance.MapConfig.CanDestroy;
                // A non-empty decorate entry for this cell replaces the map's default resource
                // name.
                skinPath = SceneMgr.Instance.decorateData.GetResName(DataModel.CellX, DataModel.CellZ);
                if (!string.IsNullOrEmpty(skinPath))
                {
                    m_resName = skinPath;
                }
                _resModel = GameResPool.Instance.GetNPCUnitRes(m_resName);
                AddResModelToContainer(scale, 0);
				_modelContainer.name = m_resName + DataModel.CellX + "_" + DataModel.CellZ;
                break;
            case MapCellData.MapCellType.UnDestroy:
                m_resName = BattleDataModel.Instance.MapConfig.UnDestroy;
                skinPath = SceneMgr.Instance.decorateData.GetResName(DataModel.CellX, DataModel.CellZ);
                if (!string.IsNullOrEmpty(skinPath))
                {
                    m_resName = skinPath;
                    // A skinned wall keeps the scale of its own prefab (localScale.x) instead of
                    // the map scale.
                    scale = 1;
                }
                _resModel = GameResPool.Instance.GetNPCUnitRes(m_resName);
                if (!string.IsNullOrEmpty(skinPath))
                {
                    scale = _resModel.transform.localScale.x;
                }
                AddResModelToContainer(scale, 0);
				_modelContainer.name = m_resName + DataModel.CellX + "_" + DataModel.CellZ;
                break;
            case MapCellData.MapCellType.Grass:
                m_resName = BattleDataModel.Instance.MapConfig.Grass;
                skinPath = SceneMgr.Instance.decorateData.GetResName(DataModel.CellX, DataModel.CellZ);
                // A skinned grass cell loads no model here; only the container name is set.
                if (!string.IsNullOrEmpty(skinPath))
                {
                    m_resName = skinPath;
                }
                else
                {
                    _resModel = GameResPool.Instance.GetNPCUnitRes(m_resName);
                    AddResModelToContainer(1, 0);
                }
				_modelContainer.name = m_resName + DataModel.CellX + "_" + DataModel.CellZ;
                break;
            case MapCellData.MapCellType.Building:
                m_resName = "BuildingBlock";
                _resModel = GameResPool.Instance.GetNPCUnitRes(m_resName);
                AddResModelToContainer(scale, 0);
                _modelContainer.name = m_resName + DataModel.CellX + "_" + DataModel.CellZ;
                break;
            case MapCellData.MapCellType.Water:
                m_resName = "RiverBlock";
                _resModel = GameResPool.Instance.GetNPCUnitRes(m_resName);
                AddResModelToContainer(scale, 0);
                  _modelContainer.name = m_resName + DataModel.CellX + "_" + DataModel.CellZ;
                break;
            default:
                Debug.LogWarning("Unkow LoadModel: " + DataModel.m_CellType.ToString());
                break;
        }
    }


    /// <summary>
    /// 破坏一个木箱
    /// </summary>
    public void DestroyBox(int byPlayerID)
    {
        // Ids of 0 or below award no points and raise no box count.
        if (byPlayerID > 0)
        {
            Player byPlayer = PlayerMgr.Instance.GetPlayer(byPlayerID);

            byPlayer.DataModel.AddBattlePoint((int)UnityEngine.Random.Range(GameConfig.DestroyBoxPointMin, GameConfig.DestroyBoxPointMax + 1), this.position, true);

            byPlayer.DataModel.BoxCount++;
        }

		// Hides the model and marks the crate dead. NpcMgr is called with the same instance
		// afterwards.
		Dispose();

        NpcMgr.Instance.DestroyNpc(this);
    }

    /// <summary>
    /// Hides the container instead of destroying it, so ReLife can show it again. DeadTime holds
    /// the real time of this call.
    /// </summary>
    public override void Dispose()
    {
        if (_modelContainer != null)
        {
            _modelContainer.SetActive(false);
        }
        this.m_blIsAlive = false;
        DataModel.DeadTime = Time.realtimeSinceStartup;
    }

    public void ReLife()
    {
        if (_modelContainer != null)
        {
            _modelContainer.SetActive(true);
        }
        m_blIsAlive = true;
    }
}

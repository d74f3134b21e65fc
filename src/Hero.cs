using UnityEngine;

public class Hero : Player
{
    /// <summary>
    /// Pooled "stand" marker object; it is created in LoadModel, repositioned in Update and handed
    /// back in ReturnResToPool.
    /// </summary>
    private GameObject standBox;

    public Hero(UnitType type) : base(type)
    {
        // The hero's ID comes from LocalDataMgr.HeroID rather than being assigned per unit, and
        // the BuffMgr call in OnRelife targets that ID.
        ID = LocalDataMgr.HeroID;
    }

    public override void InitData<T>(T arg)
    {
        base.InitData(arg);

        // These four events fire only after base.InitData has filled DataModel, so listeners start
        // from the hero's initial totals; OnRelife fires the same four.
        Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallNum });
        Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallPower });
        Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs() { Result = DataModel.TotalSpeed });
        Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs() { Result = DataModel.PropNum });
    }

    protected override void InitBase()
    {
        base.InitBase();
        _modelContainer.name = "Hero";
    }

    /// <summary>
    /// Overridden with an empty body so the base NavMesh agent setup never runs for the hero.
    /// </summary>
    protected override void InitNavMeshAgent()
    {
    }

    protected override void LoadModel()
    {
        base.LoadModel();
        CreateStandBox();
    }
    private void CreateStandBox()
    {
        standBox = Singleton<GameResPool>.Instance.GetNPCUnitRes("stand");
        // This is only the first placement; Update moves the box onto the hero's current cell
        // every frame.
        standBox.transform.position = position;
    }

    public override void Update()
    {
        base.Update();

        // While dying or dead the box is no longer moved, so it stays on the last cell the hero
        // stood on.
        if (!DataModel.IsDying && !DataModel.IsDead)
        {
            if (standBox != null)
            {
                // The box follows DataModel's cell coordinates, not the hero's exact position, so
                // it snaps from cell to cell, raised by CommonValue.StandBoxHeight.
                standBox.transform.position = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ) + new Vector3(0, CommonValue.StandBoxHeight, 0);
            }
        }
    }

    protected override void ReturnResToPool()
    {
        base.ReturnResToPool();
        ReturnStandBoxToPool();
    }
    private void ReturnStandBoxToPool()
    {
        if (standBox != null)
        {
            // Returned under the same "stand" key it was fetched with.
            Singleton<GameResPool>.Instance.ReturnUnitRes("stand", standBox);
        }
        // Cleared even when it was already null, so a repeated return does nothing and Update
        // stops moving it.
        standBox = null;
    }

    public override void OnRelife(int configID)
    {
        BHTreeData.ReLife();

        // Read before DataModel.ReLife, which may switch Cfg to configID; otherwise the
        // model-change check below could not tell the two configs apart.
        int oldID = DataModel.Cfg.Id;
        DataModel.ReLife(configID);

        // Fired after ReLife so the UI receives the revived hero's totals.
        Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallNum });
        Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallPower });
        Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs() { Result = DataModel.TotalSpeed });
        Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs() { Result = DataModel.PropNum });

        // The model and the battle panel are rebuilt only when the config changed, for example
        // revive with 7 while Cfg.Id was 5.
        if (oldID != configID)
        {
            ChangeModel();

            //更新复活UI
            BattlePanel.Instance.SetHero(Singleton<PlayerMgr>.Instance.CurHero);
        }

        for (int i = 0; i < materials.Count; i++)
        {
            // Every material gets normalShader back, undoing any shader swap made while the hero
            // was dying.
            materials[i].shader = normalShader;
        }

        //重置位置
        int index = UnityEngine.Random.Range(0, Singleton<SceneInterface>.Instance.BornMapCellList.Count);
        // Random.Range with ints excludes the upper bound, so index lies in 0 to Count-1;
        // BornMapCellList must not be empty.
        Vector3 vec3 = Singleton<SceneInterface>.Instance.CellPosToVector3((int)Singleton<SceneInterface>.Instance.BornMapCellList[index].m_cellX, (int)Singleton<SceneInterface>.Instance.BornMapCellList[index].m_cellZ);
        vec3.y = CommonValue.PlayerOffset;
        position = vec3;

        int cellX = 0, cellZ = 0;
        // The cell is recomputed from the final position, so DataModel's cell matches what GetCell
        // reports for where the hero now stands.
        Singleton<SceneInterface>.Instance.GetCell(position, ref cellX, ref cellZ);
        DataModel.CellX = cellX;
        DataModel.CellZ = cellZ;

        Singleton<FxManager>.Instance.Add(position, "fx_fuhuo", FxType.BulletFire, 1.0f);
        Singleton<BuffMgr>.Instance.AddBuff(ID, 2013, 0, 0, 0f);
        PlayAction("idle");
    }
}

public class Npc : FixedNpc
{
    public Npc(UnitType type) : base(type)
    {
    }
}

public class NpcDecorate : UnitBase
{
    public MapCellDecorateData DataModel;
    public float delayRemoveTime = 0; 

    public NpcDecorate(UnitType type) : base(type)
    {
    }

    public bool IsObstacle()
    {
        return false;
    }

    public override  void InitData<T>(T arg)
    {                  
        // arg must be a MapCellDecorateData; any other type leaves DataModel null, and InitBase
        // then fails on it.
        DataModel = arg as MapCellDecorateData;
        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        // Mode 0 takes cell positions from SceneInterface; any other value uses SceneInterfaceOL.
        if (LocalDataMgr.isOnlineMode == 0)
        {
            m_bornPosition = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.m_cellX, DataModel.m_cellZ);
           
        }
        else
        {
            m_bornPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(DataModel.m_cellX, DataModel.m_cellZ);
          
        }

    }
    protected override void LoadModel() 
    {                           
        m_resName = DataModel.m_cellResName;
        _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
        // A missing resource is only logged; execution goes on with a null _resModel.
        if (_resModel == null)
        {
            Debug.LogError("资源不存在:" + m_resName + ",xz:" + DataModel.m_cellX + "," + DataModel.m_cellZ);
        }
        int numX = 1;

        AddResModelToContainer(numX, 0f);
        // Example: resource "rock" at x 3, z 5 gives the container name "rock3_5".
        _modelContainer.name = m_resName + DataModel.m_cellX.ToString() + "_" + DataModel.m_cellZ.ToString();
    }

    public void DestroyBox()
    {
        Dispose();
    }

    public override void Dispose()
    {
        base.Dispose();
        // The alive flag is cleared after base.Dispose; ReLife sets it again.
        m_blIsAlive = false;
    }

    public void ReLife()
    {
       
        // Revival re-enables the existing container instead of loading the model again.
        _modelContainer.SetActive(true);
        m_blIsAlive = true;
    }
}

public class NpcExplode : UnitBase
{
    public NpcExplode(UnitType type) : base(type)
    {
    }
}

public class NpcWarning : UnitBase
{
    public NpcWaringOLDataModel DataModel;
    public float delayRemoveTime = 0;

    public NpcWarning(UnitType type) : base(type)
    {
    }

    public bool IsObstacle()
    {
        return false;
    }

    public override void InitData<T>(T arg)
    {
        DataModel = arg as NpcWaringOLDataModel;
        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        // Always uses SceneInterfaceOL, whatever the online mode.
        m_bornPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
    }
    protected override void LoadModel()
    {
        float scale = 1.2f;
        MapCellData.MapCellType mapCellType = DataModel.m_CellType;

        // Only SAND2BOX cells get a model; for any other cell type nothing is loaded or named.
        if (mapCellType == MapCellData.MapCellType.SAND2BOX)
        {
            m_resName = "warning_2";
            _resModel = Singleton<GameResPool>.Instance.GetNPCUnitRes(m_resName);
            AddResModelToContainer(scale, 0f);
            _modelContainer.name = m_resName + DataModel.CellZ.ToString() + "_" + DataModel.CellX.ToString();
        }
    }

    public void DestroyBox()
    {
        Dispose();
    }

    public override void Dispose()
    {
        base.Dispose();
        m_blIsAlive = false;

        // Records the removal moment with realtimeSinceStartup, which is not affected by
        // Time.timeScale.
        DataModel.DeadTime = Time.realtimeSinceStartup;
    }

    public void ReLife()
    {

        _modelContainer.SetActive(true);
        m_blIsAlive = true;
    }
}

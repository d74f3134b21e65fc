/*
 * Represents one placed bomb on the grid. InitData stores the data model, builds the collider,
 * then loads the skin, the shader and the optional warning boxes. Update counts down the fuse,
 * asks the server to burst the bomb when the fuse runs out, fires any explosion scheduled locally
 * and, once no other living player stands on it, carves a nav-mesh obstacle. DelayExplode and
 * BombExplode share the explodeRange list. GetExplodeRange fills that list by walking out from the
 * bomb cell along four axes, using CheckExplodeRange to stop at obstacles, and BombMgrOL turns
 * each entry into an explosion.
 */
using UnityEngine;
using System.Collections.Generic;

//炸弹
public class BombOL : UnitBase
{
    /// <summary>
    /// Set by DelayExplode as soon as an explosion is scheduled and cleared in InitBase, so it
    /// reads true from the moment of marking, not only after the blast.
    /// </summary>
    public bool IsMarkBurst { get; protected set; }

    public BombDataModelOL DataModel { get; private set; }
	/// <summary>
	/// 物理碰撞
	/// </summary>
	public BoxCollider boxCollider;

    /// <summary>
    /// Cells the blast will cover, captured when the bomb is marked; stays null until DelayExplode
    /// or BombExplode computes it.
    /// </summary>
    private List<ExplodeDataModel> explodeRange;
    /// <summary>
    /// Scratch value reused to build each warning box's local position.
    /// </summary>
    private Vector3 _warningBoxPosHelp;
    /// <summary>
    /// Pooled warning boxes created by CreateWarningBox; ReturnWarningBoxToPool hands them back
    /// under the same "warning" key.
    /// </summary>
    private List<GameObject> _warningBoxList = new List<GameObject>();
    /// <summary>
    /// Seconds left before a locally scheduled explosion; -1 means none is pending, and Update only
    /// counts down while it is zero or above.
    /// </summary>
    private float delayTime = -1;

    public BombOL(UnitType type) : base(type)
    {
    }

    /// <summary>
    /// DataModel must be assigned first because InitBase and LoadModel both read it, and InitBase
    /// sets the born position before LoadModel attaches the model and warning boxes.
    /// </summary>
    public override void InitData<T>(T arg)
    {
        DataModel = arg as BombDataModelOL;
        InitBase();
        LoadModel();
    }

    protected override void InitBase()
    {
        m_bornPosition = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);

        _modelContainer.name = "Bomb";

        boxCollider = _modelContainer.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(0, 0.5f, 0);
        boxCollider.size = new Vector3(1f, 1f, 1f);
        // The collider is always added but is enabled only when CommonValue.UseCollider is set.
        boxCollider.enabled = CommonValue.UseCollider;

        // Cleared on every initialisation; only DelayExplode sets it.
        IsMarkBurst = false;
    }

    protected override void LoadModel()
    {
        // Default scale for bombs without a skin; a positive skinId replaces both the resource
        // name and the scale with the values from BombConfig.
        float scale = 0.6f;
        if (DataModel.skinId > 0)
        {
            BombConfig cfg = BombConfig.Get(DataModel.skinId);
            m_resName = cfg.Res;
            scale = cfg.Scale;
        }
        else
        {
            m_resName = DataModel.ModelName;
        }

        _resModel = Singleton<GameResPool>.Instance.GetPropUnitRes(m_resName);

        // The material is cached per pooled model object in BombMgrOL, so a model object keeps the
        // same Material across reuses, and the shader set below stays on it until the next bomb
        // using that object sets it again.
        Material mat;
        if (Singleton<BombMgrOL>.Instance.BombModelMat.ContainsKey(ResModel))
        {
            mat = Singleton<BombMgrOL>.Instance.BombModelMat[ResModel];
        }
        else
        {
            SkinnedMeshRenderer meshRenderer = ResModel.GetComponentInChildren<SkinnedMeshRenderer>();
            mat = meshRenderer.material;
            Singleton<BombMgrOL>.Instance.BombModelMat.Add(ResModel, mat);
        }

        // Bombs whose resource is named shuipaopao keep whatever shader their material already
        // has; all others switch between the stealth and normal shader on IsStealth.
        if (m_resName != "shuipaopao")
        {
            if (DataModel.IsStealth)
            {
                mat.shader = Singleton<GameResMgr>.Instance.StealthShader;
            }
            else
            {
                mat.shader = Singleton<GameResMgr>.Instance.NormalShader;
            }
        }

        AddResModelToContainer(scale, 0);

        // Replaces the "Bomb" name from InitBase with the model name plus the cell, e.g. cell X 3,
        // Z 5 gives the model name followed by "5_3".
        _modelContainer.name = DataModel.ModelName + DataModel.CellZ + "_" + DataModel.CellX;
        //临时 显示预警碰撞体
        CreateExplodeWarning(LocalDataMgr.Star <= GameConfig.WarningStar);
    }

    /// <summary>
    /// Places a warning box on the bomb cell, then walks up to Radius cells in each of the four
    /// directions. The obstacle count is carried from step to step, so a direction ends one step
    /// after the first obstacle cell, which itself still gets a box, or at the first cell outside
    /// the map, which gets none. Unlike the blast range, indestructible cells also get a box here.
    /// </summary>
    private void CreateExplodeWarning(bool showWarning)
    {
        int oldCount = 0;
        _warningBoxPosHelp = new Vector3();
        CreateWarningBox(showWarning, 0, 0, oldCount, out oldCount);
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(showWarning, -i, 0, oldCount, out oldCount))
            {
                break;
            }
        }

        // Each of the remaining directions starts its obstacle count from zero.
        oldCount = 0;
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(showWarning, i, 0, oldCount, out oldCount))
            {
                break;
            }
        }

        oldCount = 0;
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(showWarning, 0, -i, oldCount, out oldCount))
            {
                break;
            }
        }

        oldCount = 0;
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(showWarning, 0, i, oldCount, out oldCount))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Returns false to stop the caller's sweep, either because an obstacle was met on an earlier
    /// step (oldCount above zero) or because the cell is outside the map. Example with Radius 3
    /// going left: CellX-1 is open, so a box is placed and the count stays 0; CellX-2 holds a live
    /// obstacle, so a box is placed and the count becomes 1; CellX-3 is rejected at the first
    /// check.
    /// </summary>
    private bool CreateWarningBox(bool showWarning, int xPos, int zPos, int oldCount, out int newCount)
    {
        newCount = oldCount;
        if (newCount > 0)
        {
            return false;
        }
        int x = DataModel.CellX + xPos;
        int z = DataModel.CellZ + zPos;

        if (!Singleton<SceneInterfaceOL>.Instance.CheckIsInMap(x, z))
        {
            return false;
        }

        Dictionary<int, FixedNpcOL> fixedNpcs = Singleton<NpcMgrOL>.Instance.FixedNpcs;
        int gridId = GridPosVo.MergeGridId(x, z);

        if (fixedNpcs.ContainsKey(gridId))
        {
            FixedNpcOL chunk = fixedNpcs[gridId];
            if (chunk.IsObstacle())
            { 
                newCount++;
            }
        }

        if (showWarning)
        {
            // The position is relative to the bomb container, and grid Z is negated, so a step of
            // +1 in cell Z becomes -1 in local Z.
            _warningBoxPosHelp.Set(xPos, CommonValue.WarningBoxHeight, -zPos);
            GameObject res = Singleton<GameResPool>.Instance.GetNPCUnitRes("warning");
            _warningBoxList.Add(res);
            res.transform.SetParent(modelContainerTF);
            res.transform.localPosition = _warningBoxPosHelp;

            res.transform.localScale = Vector3.one * 1.2f;
        }
        return true;

    }


    public override void Update()
    {
		// The fuse only runs while LeftTime is positive, so the burst request is sent on the
		// single frame the timer crosses zero, and only if the bomb is not flying at that moment.
		if (DataModel.LeftTime > 0)
        {
			DataModel.LeftTime -= Time.deltaTime;
			if (DataModel.LeftTime <= 0 && !DataModel.IsFlying)
            {
				int gridId = GridPosVo.MergeGridId (DataModel.CellX, DataModel.CellZ);
				// Only the server request is made here; the local blast is driven by DelayExplode
				// or BombExplode, not by this timer.
				NetworkMgr.Instance.SendPlayerBombBurstReq (new List<int> { gridId });
			}
		}

        // Handles a pending DelayExplode. With the default delay of 0 the bomb explodes on the
        // next Update, because 0 passes the >= 0 check and drops below zero once the frame time is
        // subtracted. Setting the value back to -1 first keeps the explosion from firing twice.
        if (delayTime >= 0)
        {
            delayTime -= Time.deltaTime;
            if (delayTime <= 0)
            {
                delayTime = -1;
                BombExplode();
            }
        }

		// Carving waits while any living non-hero player is within 0.9 units on the XZ plane, and
		// IsNavMeshObstacle makes sure the NavMeshObstacle component is added only once.
		if (!DataModel.IsFlying && !DataModel.IsNavMeshObstacle)
		{
			bool canMakeObstacle = true;
			
			List<PlayerOL> playerList = Singleton<PlayerMgrOL>.Instance.PlayerList;
			for (int i = 0; i < playerList.Count; i++)
			{
				PlayerOL player = playerList[i];
				if (player.Type == UnitType.Hero || player.DataModel.IsDying || player.DataModel.IsDead)
				{
					continue;
				}
				
				Vector3 pos = player.position;
				if (Vector2.Distance(new Vector2(pos.x, player.position.z), new Vector2(position.x, position.z)) < 0.9f)
				{
					canMakeObstacle = false;
					break;
				}
			}
			
			if (canMakeObstacle)
			{
				DataModel.IsNavMeshObstacle = true;
				
				NavMeshObstacle navMeshObstacle = _modelContainer.AddComponent<NavMeshObstacle>();
				navMeshObstacle.carving = true;
				navMeshObstacle.center = new Vector3(0, 0.5f, 0);
			}
		}
	}

	public override void Dispose()
	{
		m_blIsAlive = false;
        // Clears burstTime on the data model before the base teardown runs.
        DataModel.burstTime = 0;
		base.Dispose();
	}

    /// <summary>
    /// Marks the bomb and computes the blast range now, so the cells hit are the ones open at
    /// marking time rather than when the delay ends.
    /// </summary>
    public void DelayExplode(float delayTime = 0)
    {
        this.delayTime = delayTime;
        IsMarkBurst = true;
        explodeRange = GetExplodeRange(DataModel.fxInfo);
    }

    /// <summary>
    /// Can run without DelayExplode, in which case the range is computed on the spot; each cell in
    /// the list is passed to BombMgrOL to spawn an explosion owned by the bomb's PlayerID.
    /// </summary>
    public void BombExplode()
    {
        m_blIsAlive = false; //炸弹爆炸
        SoundManager.instance.PlayEffectSound(SoundType.Explode);
        if (explodeRange == null)
        {
            explodeRange = GetExplodeRange(DataModel.fxInfo);
        }
        for (int i = 0; i < explodeRange.Count; i++)
        {
            Singleton<BombMgrOL>.Instance.CreateExplode(DataModel.PlayerID, explodeRange[i]);
        }
    }

    /// <summary>
    /// Builds the blast cells: the centre with ResC, then left (X-i), right (X+i), down (Z+i) and
    /// up (Z-i), each up to Radius. A clear cell (3) is added and the walk continues, and a
    /// destructible cell (2) is added and ends the walk. An indestructible cell or building (1), or
    /// an off-map cell (0), ends the walk without being added. Example: Radius 3 going left, with
    /// X-1 clear and X-2 destructible, adds two cells, ResL then ResOL.
    /// </summary>
    private List<ExplodeDataModel> GetExplodeRange(BombFxConfig fxInfo)
    {
        if (fxInfo == null)
        {
            // A missing effect config falls back to the entry with id 101.
            fxInfo = BombFxConfig.Get(101);
        }

        List<ExplodeDataModel> explodeRange = new List<ExplodeDataModel>();

        ExplodeDataModel center = new ExplodeDataModel(DataModel.CellX, DataModel.CellZ);
        center.ModelName = fxInfo.ResC;
        explodeRange.Add(center);

        int oldCount = explodeRange.Count;
        //Left Part
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            int tempCellX = DataModel.CellX - i;
            int tempCellZ = DataModel.CellZ;
            int canExplode = CheckExplodeRange(tempCellX, tempCellZ);
            if (canExplode == 3 || canExplode == 2)
            {
                ExplodeDataModel temp = new ExplodeDataModel(tempCellX, tempCellZ);
                temp.ModelName = fxInfo.ResL;
                explodeRange.Add(temp);
            }

            if (canExplode < 3)
            {
                break;
            }
        }
        // If this direction added at least one cell, its last cell gets the end-cap model instead
        // of the middle piece; the other three directions do the same.
        if (explodeRange.Count > oldCount)
        {
            explodeRange[explodeRange.Count - 1].ModelName = fxInfo.ResOL;
        }

        oldCount = explodeRange.Count;
        //Right Part
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            int tempCellX = DataModel.CellX + i;
            int tempCellZ = DataModel.CellZ;
            int canExplode = CheckExplodeRange(tempCellX, tempCellZ);
            if (canExplode == 3 || canExplode == 2)
            {
                ExplodeDataModel temp = new ExplodeDataModel(tempCellX, tempCellZ);
                temp.ModelName = fxInfo.ResR;
                explodeRange.Add(temp);
            }

            if (canExplode < 3)
            {
                break;
            }
        }
        if (explodeRange.Count > oldCount)
        {
            explodeRange[explodeRange.Count - 1].ModelName = fxInfo.ResOR;
        }

        oldCount = explodeRange.Count;
        //Down Part
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            int tempCellX = DataModel.CellX;
            int tempCellZ = DataModel.CellZ + i;
            int canExplode = CheckExplodeRange(tempCellX, tempCellZ);
            if (canExplode == 3 || canExplode == 2)
            {
                ExplodeDataModel temp = new ExplodeDataModel(tempCellX, tempCellZ);
                temp.ModelName = fxInfo.ResD;
                explodeRange.Add(temp);
            }

            if (canExplode < 3)
            {
                break;
            }
        }
        if (explodeRange.Count > oldCount)
        {
            explodeRange[explodeRange.Count - 1].ModelName = fxInfo.ResOD;
        }

        oldCount = explodeRange.Count;
        //Up Part
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            int tempCellX = DataModel.CellX;
            int tempCellZ = DataModel.CellZ - i;
            int canExplode = CheckExplodeRange(tempCellX, tempCellZ);
            if (canExplode == 3 || canExplode == 2)
            {
                ExplodeDataModel temp = new ExplodeDataModel(tempCellX, tempCellZ);
                temp.ModelName = fxInfo.ResU;
                explodeRange.Add(temp);
            }

            if (canExplode < 3)
            {
                break;
            }
        }
        if (explodeRange.Count > oldCount)
        {
            explodeRange[explodeRange.Count - 1].ModelName = fxInfo.ResOU;
        }

        return explodeRange;
    }

    /// <summary>
    /// 是否能爆炸
    /// </summary>
    /// <param name="x">格子x爆炸</param>
    /// <param name="y">格子y爆炸</param>
    /// <returns>0 超出地图了、1 碰到不可破坏的格子 、2 碰到可破坏的格子 、3 啥也没碰到</returns>
    private int CheckExplodeRange(int x, int y)
    {
        // Only live cells block, because IsObstacle is false for removed ones, so a destroyed box
        // no longer stops the blast; any other cell inside the grid returns 3.
        if (!Singleton<SceneInterfaceOL>.Instance.BigGridInfo.IsInside(x, y))
        {
            return 0;
        }

        Dictionary<int, FixedNpcOL> fixedNpcs = Singleton<NpcMgrOL>.Instance.FixedNpcs;
        int gridId = GridPosVo.MergeGridId(x, y);
        if (fixedNpcs.ContainsKey(gridId))
        {
            FixedNpcOL chunk = fixedNpcs[gridId];

            if (chunk.IsObstacle())
            {
                if (chunk.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                {
                    return 2;
                }
                else if (chunk.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy
                    || chunk.DataModel.m_CellType == MapCellData.MapCellType.Building)
                {
                    return 1;
                }
            }
        }
        return 3;
    }

    protected override void ReturnResToPool()
    {
        base.ReturnResToPool();

        // Warning boxes are returned under the same star condition that created them in LoadModel.
        if (LocalDataMgr.Star <= GameConfig.WarningStar)
        {
            ReturnWarningBoxToPool();
        }
    }

    private void ReturnWarningBoxToPool()
    {
        int cnt = _warningBoxList.Count;
        for (int i = 0; i < cnt; i++)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes("warning", _warningBoxList[i]);
        }
        // Clearing the list means a second call has nothing left to return.
        _warningBoxList.Clear();
    }
}

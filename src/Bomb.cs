/*
 * Manages one bomb placed on a grid cell, from placement to explosion. InitData sets the cell
 * position, adds a 1×1×1 trigger box and loads the pooled model. When the star level is low enough
 * it also lays warning boxes along the four blast arms. Each Update counts the fuse down and
 * queues BombExplode on BombMgr.showExplode once. It also restores collision for players who
 * started on the cell and add a carving NavMeshObstacle once no living non-hero player is close.
 * BombExplode chains nearby bombs, kills players, clears props, spawns flame pieces and breaks
 * crates.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Bomb : UnitBase
{
    /// <summary>
    /// 警示框父物体
    /// </summary>
    public GameObject warningParent;
    /// <summary>
    /// Assigned from the InitData argument; InitBase and LoadModel both read it, so it must be set
    /// before they run.
    /// </summary>
    public BombDataModel DataModel { get; private set; }

    /// <summary>
    /// 警示框列表
    /// </summary>
    private List<GameObject> _warningBoxList = new List<GameObject>();
    /// <summary>
    /// 警示框位置辅助
    /// </summary>
    private Vector3 _warningBoxPosHelp;

    /// <summary>
    /// 初始位置触发器
    /// </summary>
    private BoxCollider boxCollider;
    /// <summary>
    /// 否正常初始化中
    /// </summary>
    private bool isReady;

    /// <summary>
    /// 初始位置玩家
    /// </summary>
    private List<CharacterController> CharCtrls = new List<CharacterController>();

    public Bomb(UnitType type) : base(type) { 
         isReady = true;
    }
   
    /// <summary>
    /// Order matters: InitBase creates boxCollider, and the loop below passes it to
    /// Physics.IgnoreCollision.
    /// </summary>
    public override void InitData<T>(T arg)
    {
        DataModel = arg as BombDataModel;
        InitBase();
        LoadModel();

        // Players already standing on the bomb's cell are exempted from its collider so they are
        // not stuck inside it; Update restores collision once each one walks off.
        CharCtrls.Clear();
        for (int i = 0; i < PlayerMgr.Instance.OtherPlayers.Count; i++)
        {
            Vector2 playerPos = new Vector2(PlayerMgr.Instance.OtherPlayers[i].position.x, PlayerMgr.Instance.OtherPlayers[i].position.z);
            Vector2 born = new Vector2(m_bornPosition.x, m_bornPosition.z);
            // Overlap test on the XZ plane: half a cell plus the controller radius plus 0.1. For
            // example, a radius of 0.3 gives a threshold of 0.9.
            if (Vector2.Distance(playerPos, born) < 0.5f + PlayerMgr.Instance.OtherPlayers[i].characterCtrl.radius + 0.1f)
            {
                CharCtrls.Add(PlayerMgr.Instance.OtherPlayers[i].characterCtrl);
                Physics.IgnoreCollision(boxCollider, PlayerMgr.Instance.OtherPlayers[i].characterCtrl, true);
            }
        }
    }

    protected override void InitBase()
    {
        // Grid cell to world position; also the reference point for the overlap checks in InitData
        // and Update.
        m_bornPosition = SceneInterface.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);

        // Unit cube raised by half its height, so it sits on the floor of the cell.
        boxCollider = _modelContainer.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(0, 0.5f, 0);
        boxCollider.size = new Vector3(1, 1, 1);
    }

    protected override void LoadModel()
    {
        // The placing sound plays only for the local hero's bomb.
        if (LocalDataMgr.IsHero(DataModel.PlayerID))

        {
            SoundManager.instance.PlayEffectSound(SoundType.Put);
        }
        m_resName = DataModel.Cfg.Res;
        _resModel = GameResPool.Instance.GetPropUnitRes(m_resName);

        // The material is read from the model's SkinnedMeshRenderer the first time this model
        // object is seen; after that it comes from BombMgr.BombModelMat.
        Material BombModelMat;
        if (BombMgr.Instance.BombModelMat.ContainsKey(ResModel))
        {
            BombModelMat = BombMgr.Instance.BombModelMat[ResModel];
        }
        else {

            BombModelMat = ResModel.GetComponentInChildren<SkinnedMeshRenderer>().material;
            BombMgr.Instance.BombModelMat.Add(ResModel, BombModelMat);
        }

        // Models with this resource name keep their shader; all others switch between the stealth
        // and normal shader from DataModel.IsStealth.
        if (m_resName != "shuipaopao")
        {
            if (DataModel.IsStealth)
            {
                BombModelMat.shader = GameResMgr.Instance.StealthShader;
            }
            else {

                BombModelMat.shader = GameResMgr.Instance.NormalShader;

            }
         
        }
        
        AddResModelToContainer(DataModel.Cfg.Scale, 0);
        // The name is the resource name followed by CellZ, then "_", then CellX.
        _modelContainer.name = DataModel.Cfg.Res + DataModel.CellZ + "_" + DataModel.CellX;

        // Warning boxes are created only while LocalDataMgr.Star is at or below
        // GameConfig.WarningStar; ReturnResToPool checks the same condition before freeing them.
        if (LocalDataMgr.Star <= GameConfig.WarningStar)
        {
            CreateExplodeWarning();
        }
    }

    /// <summary>
    /// 创建爆炸警示框
    /// </summary>
    private void CreateExplodeWarning()
    {
        // Parent object for every warning box, placed at the container's origin, so box positions
        // are cell offsets from the bomb.
        warningParent = new GameObject("warningParent");
        warningParent.transform.SetParent(_modelContainerTF);
        warningParent.transform.localScale = Vector3.one;
        warningParent.transform.localPosition = Vector3.zero;

        // oldCount is carried from call to call along an arm. Once a call has seen a blocking
        // fixed NPC, the next call returns false and the loop breaks.
        int oldCount = 0;

        _warningBoxPosHelp = new Vector3();
        // The centre cell gets a box first.
        CreateWarningBox(0, 0, oldCount, out oldCount);

        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(-i, 0, oldCount, out oldCount))
            {
                break;
            }
        }

        // The count is reset before each of the right, up and down arms, so a blocker on one arm
        // does not stop the others.
        oldCount = 0;
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(i, 0, oldCount, out oldCount))
            {
                break;
            }
        }

        oldCount = 0;
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(0, -i, oldCount, out oldCount))
            {
                break;
            }
        }

        oldCount = 0;
        for (int i = 1; i <= DataModel.Radius; i++)
        {
            if (!CreateWarningBox(0, i, oldCount, out oldCount))
            {
                break;
            }
        }
    }

    /// <summary>
    /// 创建爆炸警示框
    /// </summary>
    /// <param name="xPos"></param>
    /// <param name="zPos"></param>
    /// <param name="oldCount"></param>
    /// <param name="newCount"></param>
    /// <returns></returns>
    private bool CreateWarningBox(int xPos, int zPos, int oldCount,out int newCount)
    {
        // Places one warning box at an offset from the bomb and reports whether the arm may
        // continue. Returns false when the previous cell was blocked or the cell is off the map. A
        // cell holding a live UnDestroy, CanDestroy or Building NPC still gets its box but raises
        // newCount, which ends the arm on the next call. Example with radius 3 and a crate two
        // cells to the right: boxes at +1 and +2, then the call for +3 returns false.
        newCount = oldCount;

        // A non-zero count means an earlier cell on this arm was blocked.
        if (newCount > 0)
        {
            return false;
        }

        int x = DataModel.CellX + xPos;
        int z = DataModel.CellZ + zPos;

        if (!SceneInterface.Instance.CheckIsInMap(x, z))
        {
            return false;
        }

        // Fixed NPCs are keyed by the merged grid id of their cell.
        int id = GridPosVo.MergeGridId(x, z);
        FixedNpc fixedNpc;
        if (NpcMgr.Instance.FixedNpcsDic.ContainsKey(id))
        {
            fixedNpc = NpcMgr.Instance.FixedNpcsDic[id];
            // Dead NPCs, such as broken crates, do not block.
            if (fixedNpc.m_blIsAlive)
            {
                if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy || fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.Building)
                {
                    newCount++;
                }
            }
        }

        // Grid z is negated to give the local z offset, so positive grid z lies toward local −z.
        _warningBoxPosHelp.Set(xPos, CommonValue.WarningBoxHeight, -zPos);
        GameObject box = GameResPool.Instance.GetNPCUnitRes("warning");
        _warningBoxList.Add(box);
        box.transform.SetParent(warningParent.transform);
        box.transform.localPosition = _warningBoxPosHelp;
        // Scaled to 1.2 relative to warningParent.
        box.transform.localScale = Vector3.one*1.2f;

        return true;
    }


    /// <summary>
    /// Runs every frame. Bombs that are still flying are left out of the fuse, collision and
    /// obstacle logic below.
    /// </summary>
    public override void Update()
    {
        // The fuse keeps counting while the bomb is flying; a bomb whose time ran out mid-flight
        // explodes on the first frame after it lands.
        DataModel.LeftTime -= Time.deltaTime;
       
        // isReady is set to false here and never set back to true in this class, so BombExplode is
        // queued at most once per instance.
        if (DataModel.LeftTime <= 0 && !DataModel.IsFlying && isReady)
        {
            isReady = false;
            BombMgr.Instance.showExplode.Add(this.BombExplode);
        }

        if (!DataModel.IsFlying && m_blIsAlive)
        {
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // controller into slot i.
            for (int i = 0; i < CharCtrls.Count; )
            {
                Vector2 playerPos = new Vector2(CharCtrls[i].transform.position.x, CharCtrls[i].transform.position.z);
                Vector2 born = new Vector2(m_bornPosition.x, m_bornPosition.z);
                
                
                // Same threshold as in InitData. Collision is restored only after the player is
                // fully clear of the cube.
                if (Vector2.Distance(playerPos, born) >= 0.5f + CharCtrls[i].radius + 0.1f)
                {
                    Physics.IgnoreCollision(boxCollider, CharCtrls[i], false);
                    CharCtrls.RemoveAt(i);
                    continue;
                }
                i++;
            }
        }

        // The navmesh obstacle is added once, the first frame no living non-hero player is within
        // 0.9 of the bomb. IsNavMeshObstacle stops it from being added again.
        if (!DataModel.IsFlying && !DataModel.IsNavMeshObstacle)
        {
            bool b = true;

            for (int i = 0; i < PlayerMgr.Instance.OtherPlayers.Count; i++)
            {
                // Heroes, dying players and dead players do not delay the obstacle.
                if (PlayerMgr.Instance.OtherPlayers[i].Type == UnitType.Hero) continue;
                if (PlayerMgr.Instance.OtherPlayers[i].DataModel.IsDying || PlayerMgr.Instance.OtherPlayers[i].DataModel.IsDead) continue;
                if (Vector2.Distance(new Vector2(PlayerMgr.Instance.OtherPlayers[i].position.x, PlayerMgr.Instance.OtherPlayers[i].position.z), new Vector2(position.x, position.z)) < 0.9f)
                {
                    b = false;
                    break;
                }
            }

            if (b)
            {
                DataModel.IsNavMeshObstacle = true;
                NavMeshObstacle nav = _modelContainer.AddComponent<NavMeshObstacle>();
                // Carving cuts the bomb's cell out of the navmesh so agents route around it.
                nav.carving = true;
                nav.center = new Vector3(0,0.5f,0);
            }
          
        }
    }

    /// <summary>
    /// Called from BombMgr's showExplode queue. Marks the bomb dead first, then applies the blast
    /// in this order: chain bombs, hit players and props, spawn effects, break crates.
    /// </summary>
    private void BombExplode()
    {
        m_blIsAlive = false;


        if (LocalDataMgr.IsHero(DataModel.PlayerID))
        {
            SoundManager.instance.PlayEffectSound(SoundType.Explode);
        }

        // GetBombRange fills this list through the ref argument.
        List<GridCell> bombRange = null;
        SceneInterface.Instance.GetBombRange(DataModel.Radius, DataModel.CellX, DataModel.CellZ, ref bombRange);
        for (int i = 0; i < bombRange.Count; i++)
        {
            int positionID = GridPosVo.MergeGridId(bombRange[i].X, bombRange[i].Z);
            // Non-stealth bombs in range get their fuse set to CommonValue.LinkBomb, so they go
            // off shortly afterwards in a chain. Stealth bombs keep their own timers.
            if (BombMgr.Instance.BombsDic.ContainsKey(positionID))
            {
                if (!BombMgr.Instance.BombsDic[positionID].DataModel.IsStealth)
                {
                    BombMgr.Instance.BombsDic[positionID].DataModel.LeftTime = CommonValue.LinkBomb;
                }
               
            }

        }

        // The centre cell is appended after the chain check. Its coordinates are cast to byte,
        // which assumes cell indices from 0 to 255.
        bombRange.Add(new GridCell((byte)DataModel.CellX, (byte)DataModel.CellZ));

        // Each affected cell, including the centre, is checked for players and props.
        for (int j = 0; j < bombRange.Count; j++)
        {
            //检测是否击杀其他玩家
            for (int i = 0; i < PlayerMgr.Instance.OtherPlayers.Count; i++)
            {
                // Players are matched by grid cell, not by distance, and the bomb owner's id is
                // passed to OnDying.
                if (PlayerMgr.Instance.OtherPlayers[i].DataModel.CellX == bombRange[j].X && PlayerMgr.Instance.OtherPlayers[i].DataModel.CellZ == bombRange[j].Z)
                {
                    // 玩家被炸到
                    PlayerMgr.Instance.OtherPlayers[i].OnDying(this.DataModel.PlayerID);
                }
            }

            // A prop on an affected cell is removed through SceneMgr.RemoveProp.
            int posID = GridPosVo.MergeGridId(bombRange[j].X, bombRange[j].Z);
            //检测炸到的位置是否有道具，有就删除道具

            if (SceneMgr.Instance.PropDic.ContainsKey(posID))
            {
                Prop prop = SceneMgr.Instance.PropDic[posID];
                SceneMgr.Instance.RemoveProp(prop);
            }
        }

        //产生爆炸效果
        List<ExplodeDataModel> explRange = this.GetExplodeRange();

        // The centre flame uses the ResC model and is inserted at index 0, so it is created before
        // the arm pieces.
        explRange.Insert(0, new ExplodeDataModel(DataModel.CellX, DataModel.CellZ) { ModelName = DataModel.FxCfg.ResC });

        for (int i = 0; i < explRange.Count; i++)
        {
            BombMgr.Instance.CreateExplode(explRange[i]);
        }

        //对炸到的木箱 道具进行处理
        List<FixedNpc> boxList = this.GetBombFixedNpc();
        // A drop is rolled only for crates still alive at this point. DestroyBox is called for
        // every listed crate either way.
        for (int i = 0; i < boxList.Count; i++)
        {
            if (boxList[i].m_blIsAlive)
            {
                //随机产生道具
                GenerateProp(boxList[i].DataModel.CellX, boxList[i].DataModel.CellZ);
            }
            
            // Awards points to the bomb owner, then hides the crate and hands it to NpcMgr.
            boxList[i].DestroyBox(DataModel.PlayerID);
        }
    }


    /// <summary>
    /// 产生道具
    /// </summary>
    /// <param name="x"></param>
    /// <param name="z"></param>
    private void GenerateProp(int x, int z)
    {
        Dictionary<int, PropConfig> propConfigDic = PropConfig.Get();

        //随机道具

        int newPropID = BoxItemConfig.GetRandomId();
        // Picks a prop id from the box item table first; the drop chance is rolled only after a
        // valid config has been found.
        PropConfig cfg = PropConfig.Get(newPropID);

        // An unknown id is logged and produces no drop.
        if (cfg == null)
        {
            Debug.LogError("Bomb.cs GenerateProp newPropID:" + newPropID);
            return;
        }

        {
            // Random.Range with int arguments returns 1 to 100. With DropProbability at 30, rolls
            // 1 to 30 drop a prop, a 30 % chance.
            if (UnityEngine.Random.Range(1, 101) <= GameConfig.DropProbability)    //产生道具的概率
            {
                SceneMgr.Instance.CreateProp(DataModel.PlayerID, x, z, cfg);
            }
            
        }
    }

    /// <summary>
    /// 获得爆炸覆盖到的木箱
    /// </summary>
    /// <returns></returns>
    private List<FixedNpc> GetBombFixedNpc()
    {
        // Collects the live destructible crates hit by the blast: the centre cell, then each arm
        // outward up to Radius. Along an arm the walk stops at the map edge or at the first live
        // CanDestroy, UnDestroy or Building NPC; only a CanDestroy NPC is added. Other cell types,
        // such as grass, let the blast pass. Example with radius 3 and a crate two cells left:
        // left+1 passes, left+2 is added, the arm stops.
        List<FixedNpc> list = new List<FixedNpc>();

        int positionID;
        FixedNpc fixedNpc;

        {
            positionID = GridPosVo.MergeGridId(DataModel.CellX, DataModel.CellZ);
            if (NpcMgr.Instance.FixedNpcsDic.ContainsKey(positionID))
            {
                fixedNpc = NpcMgr.Instance.FixedNpcsDic[positionID];
                if (fixedNpc.m_blIsAlive && fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                {
                    list.Add(fixedNpc);
                }
            }
        }

        // i为半径
        int i = 1;
        int xPos;
        int zPos;
        bool breakLoop;
        while (i <= this.DataModel.Radius)
        {
            xPos = DataModel.CellX - i;
            zPos = DataModel.CellZ;

            if (!SceneInterface.Instance.CheckIsInMap(xPos, zPos))
            {
                break;
            }

            // breakLoop is true when the cell is open, in which case the walk continues. Despite
            // the name, false ends the arm.
            breakLoop = true;

            positionID = GridPosVo.MergeGridId(xPos, zPos);
            if (NpcMgr.Instance.FixedNpcsDic.ContainsKey(positionID))
            {
                fixedNpc = NpcMgr.Instance.FixedNpcsDic[positionID];
                if (fixedNpc.m_blIsAlive)
                {
                    if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        list.Add(fixedNpc);
                        breakLoop = false;
                    }
                    else if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.Building)
                    {
                        breakLoop = false;
                    }
                }
            }

            if (breakLoop)
            {
                i++;
            }
            else
            {
                break;
            }
        }

        i = 1;
        while (i <= this.DataModel.Radius)
        {
            xPos = DataModel.CellX + i;
            zPos = DataModel.CellZ;

            if (!SceneInterface.Instance.CheckIsInMap(xPos, zPos))
            {
                break;
            }

            breakLoop = true;

            positionID = GridPosVo.MergeGridId(xPos, zPos);
            if (NpcMgr.Instance.FixedNpcsDic.ContainsKey(positionID))
            {
                fixedNpc = NpcMgr.Instance.FixedNpcsDic[positionID];
                if (fixedNpc.m_blIsAlive)
                {
                    if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        list.Add(fixedNpc);
                        breakLoop = false;
                    }
                    else if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.Building)
                    {
                        breakLoop = false;
                    }
                }
            }

            if (breakLoop)
            {
                i++;
            }
            else
            {
                break;
            }
        }

        i = 1;
        while (i <= this.DataModel.Radius)
        {
            xPos = DataModel.CellX;
            zPos = DataModel.CellZ - i;

            if (!SceneInterface.Instance.CheckIsInMap(xPos, zPos))
            {
                break;
            }

            breakLoop = true;

            positionID = GridPosVo.MergeGridId(xPos, zPos);
            if (NpcMgr.Instance.FixedNpcsDic.ContainsKey(positionID))
            {
                fixedNpc = NpcMgr.Instance.FixedNpcsDic[positionID];
                if (fixedNpc.m_blIsAlive)
                {
                    if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        list.Add(fixedNpc);
                        breakLoop = false;
                    }
                    else if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.Building)
                    {
                        breakLoop = false;
                    }
                }
            }

            if (breakLoop)
            {
                i++;
            }
            else
            {
                break;
            }
        }

        i = 1;
        while (i <= this.DataModel.Radius)
        {
            xPos = DataModel.CellX;
            zPos = DataModel.CellZ + i;

            if (!SceneInterface.Instance.CheckIsInMap(xPos, zPos))
            {
                break;
            }

            breakLoop = true;

            positionID = GridPosVo.MergeGridId(xPos, zPos);
            if (NpcMgr.Instance.FixedNpcsDic.ContainsKey(positionID))
            {
                fixedNpc = NpcMgr.Instance.FixedNpcsDic[positionID];
                if (fixedNpc.m_blIsAlive)
                {
                    if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                    {
                        list.Add(fixedNpc);
                        breakLoop = false;
                    }
                    else if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.Building)
                    {
                        breakLoop = false;
                    }
                }
            }

            if (breakLoop)
            {
                i++;
            }
            else
            {
                break;
            }
        }

        return list;
    }

    /// <summary>
    /// 获得爆炸覆盖的地块
    /// </summary>
    /// <returns></returns>
    private List<ExplodeDataModel> GetExplodeRange()
    {
        // Builds the flame pieces for the four arms, then interleaves them by distance. Each arm
        // uses CheckExplodeRange: statuses 2 and 3 add a piece, and any status below 3 ends the
        // arm. A crate cell therefore gets flame but stops further spread. The outermost piece of
        // each arm switches to its end model.
        List<ExplodeDataModel> explRange = new List<ExplodeDataModel>();
        List<ExplodeDataModel> leftRange = new List<ExplodeDataModel>();
        List<ExplodeDataModel> rightRange = new List<ExplodeDataModel>();
        List<ExplodeDataModel> upRange = new List<ExplodeDataModel>();
        List<ExplodeDataModel> downRange = new List<ExplodeDataModel>();

        int maxCount = 0;

        for (int i = 1; i <= this.DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            int status = CheckExplodeRange(-i, 0, ref newModel);
            // Status 2 is a crate cell and status 3 an open cell; newModel is set in both cases.
            if (status == 3 || status == 2)
            {
                newModel.ModelName = this.DataModel.FxCfg.ResL;

                leftRange.Add(newModel);
            }

            if (status < 3)
            {
                break;
            }
        }

        if (leftRange.Count > 0)
        {
            // The last piece of the arm uses the end-cap model instead of the middle segment.
            leftRange[leftRange.Count - 1].ModelName = this.DataModel.FxCfg.ResOL;
        }

        maxCount = explRange.Count;

        for (int i = 1; i <= this.DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            int status = CheckExplodeRange(i, 0, ref newModel);
            if (status == 3 || status == 2)
            {
                newModel.ModelName = this.DataModel.FxCfg.ResR;

                rightRange.Add(newModel);
            }

            if (status < 3)
            {
                break;
            }
        }

        if (rightRange.Count > 0)
        {
            rightRange[rightRange.Count - 1].ModelName = this.DataModel.FxCfg.ResOR;
        }

        maxCount = explRange.Count;

        for (int i = 1; i <= this.DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            // Positive z is treated as the down arm and negative z as the up arm, the same flip
            // used for the warning boxes.
            int status = CheckExplodeRange(0, i, ref newModel);
            if (status == 3 || status == 2)
            {
                newModel.ModelName = this.DataModel.FxCfg.ResD;

                downRange.Add(newModel);
            }

            if (status < 3)
            {
                break;
            }
        }

        if (downRange.Count > 0)
        {
            downRange[downRange.Count - 1].ModelName = this.DataModel.FxCfg.ResOD;
        }

        maxCount = explRange.Count;

        for (int i = 1; i <= this.DataModel.Radius; i++)
        {
            ExplodeDataModel newModel = null;
            int status = CheckExplodeRange(0, -i, ref newModel);
            if (status == 3 || status == 2)
            {
                newModel.ModelName = this.DataModel.FxCfg.ResU;

                upRange.Add(newModel);
            }

            if (status < 3)
            {
                break;
            }
        }

        if (upRange.Count > 0)
        {
            upRange[upRange.Count - 1].ModelName = this.DataModel.FxCfg.ResOU;
        }

        // Ordered by ring. For radius 2 with left pieces L1, L2 and right piece R1, the result is
        // L1, R1, L2, so nearer pieces are created first.
        for(int i = 0; i < this.DataModel.Radius; i++){
            if (leftRange.Count > i)
            {
                explRange.Add(leftRange[i]);
            }
            if (rightRange.Count > i)
            {
                explRange.Add(rightRange[i]);
            }
            if (upRange.Count > i)
            {
                explRange.Add(upRange[i]);
            }
            if (downRange.Count > i)
            {
                explRange.Add(downRange[i]);
            }
        }

        return explRange;
    }

    /// <summary>
    /// 检查爆炸传播是否到该地块
    /// </summary>
    /// <returns></returns>
    private int CheckExplodeRange(int xPos, int zPos, ref ExplodeDataModel newModel)
    {
        // Status codes: 0 off the map with newModel left unset, 1 a live UnDestroy or Building
        // NPC, 2 a live CanDestroy crate, 3 open. Dead NPCs and other cell types count as open.
        int x = DataModel.CellX + xPos;
        int z = DataModel.CellZ + zPos;
        Vector3 pos = SceneInterface.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);

        if (!SceneInterface.Instance.CheckIsInMap(x, z))
        {
            return 0;
        }

        // Created only after the map check, so callers may read newModel only when the status is 2
        // or 3.
        newModel = new ExplodeDataModel(x, z);

        int posID = GridPosVo.MergeGridId(x, z);
        FixedNpc fixedNpc;
        if (NpcMgr.Instance.FixedNpcsDic.ContainsKey(posID))
        {
            fixedNpc = NpcMgr.Instance.FixedNpcsDic[posID];
            if (fixedNpc.m_blIsAlive)
            {
                if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.Building)
                {
                    return 1;
                }
                else if (fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
                {
                    return 2;
                }
            }
        }

        return 3;
    }

    protected override void ReturnResToPool()
    {
        base.ReturnResToPool();
        // Same star condition as in LoadModel, so boxes are returned only when they were created.
        if (LocalDataMgr.Star <= GameConfig.WarningStar)
        {
            ReturnWarningBoxToPool();
        }
    }

    /// <summary>
    /// 回收警示框
    /// </summary>
    private void ReturnWarningBoxToPool()
    {
        // The boxes go back to the pool under the "warning" key, and the list is cleared for
        // reuse.
        GameObject.Destroy(warningParent);

        int count = _warningBoxList.Count;
        for (int i = 0; i < count; i++)
        {
            GameResPool.Instance.ReturnUnitRes("warning", _warningBoxList[i]);
        }
        _warningBoxList.Clear();
    }
}

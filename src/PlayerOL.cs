/*
 * Runs one player unit on the bomb grid: it loads the model and physics controller, follows server
 * grid positions, and turns packed network values into speed, ping and facing. Each frame, Update
 * moves the name label and minimap marker, turns the model, records the grid cell, and turns bomb
 * collision and grass stealth on or off. Robot players (motion mode) move along motionInfo paths,
 * and other players move through the CharacterController. Death runs in a fixed order: OnDying
 * starts a countdown, SendDeadReq tells the server, and the server calls SetDead and OnDeath.
 * DoDisabled hides the unit later, and OnRelife restores it. posParser, the material list taken
 * from PlayerMgrOL.PlayerModelMats, and the static girdLineParser are shared work state, so calls
 * that overwrite them must keep their order.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using LocalMsg;

public class PlayerOL : FighterOL 
{
    /// <summary>
    /// Seeded in InitData with the player ID, so the same ID always yields the same random
    /// sequence.
    /// </summary>
    public System.Random PlayerRandom;
    /// <summary>
    /// Assigned in InitData, and almost every member reads it, so InitData must run before Update
    /// or any setter.
    /// </summary>
    public PlayerDataModelOL DataModel;
    
    /// <summary>
    /// Stays true while stealth comes from a skill, so SetStealth ignores grass-driven calls until
    /// a skill call clears it.
    /// </summary>
    private bool isStealthSkill = false;
    /// <summary>
    /// Comes from the PlayerModelMats cache keyed by the resource model, so the same list is reused
    /// whenever that model object comes back. Stealth, death and relife change the shaders on these
    /// entries.
    /// </summary>
    protected List<Material> materials;
    protected Shader normalShader;
    private Shader stealthShader;
    private Shader deadShader;
    /// <summary>
    /// TimerHeap timer ID, where 0 means no timer. OnRelife and Dispose cancel it and set it back
    /// to 0.
    /// </summary>
    protected uint delayTimeID = 0;
    /// <summary>
    /// Not null while the dying countdown runs. OnDying skips repeat calls while it is set.
    /// </summary>
    private SingleUpdateCS dyingDelayTimer;
    private GameObject nameLblGo;
    private UISprite teamSpriteGo;
    private Transform nameLblTF;
    private GameObject miniMapPointGo;
    private Transform miniMapPointTF;
    protected const float maxAngle = 360;
    /// <summary>
    /// Fraction of the remaining rotation covered each frame in UpdateAngle. At 0.5, a 90 degree
    /// gap shrinks to 45 and then to 22.5.
    /// </summary>
    protected float rotLerp = 0.5f;
    private FxNodeOL dyingFxNode1;
    private FxNodeOL dyingFxNode2;
    /// <summary>
    /// Created when TotalSpeed reaches GameConfig.PlayerTopSpeed, and dropped when speed falls
    /// below it.
    /// </summary>
    private FxNodeOL playerTopSpeedFxNode;
    private FxNode roleFx;
    public AIActionData AIData;
    /// <summary>
    /// Grace period started when LastBombGridId gets a positive value. Bomb collision stays off
    /// until the timer completes and the player has left that cell.
    /// </summary>
    protected galrera.TimerItem bombTimer = new galrera.TimerItem();

    public PlayerOL(UnitType type) : base(type)
    {
        motionInfo = new MotionInfo();
        posParser = new GridPosVo();
    }

    public CharacterController characterCtrl { get; protected set; }

    public MotionInfo motionInfo { get; protected set; }

    /// <summary>
    /// Grid cell of the bomb the player may still overlap, where 0 means none. Only a positive
    /// value restarts the 0.15 s timer, so the reset to 0 in Update does not restart it.
    /// </summary>
    public int LastBombGridId { 
        get {
            return mLastBombGridId;
        } set {
            mLastBombGridId = value;
            //初始化计时器.
            if (value > 0)
            {
                bombTimer.totalTime = 0.15f;
                bombTimer.Reset();
            }
        } 
    }

    /// <summary>
    /// True only for robots. Robots follow motionInfo paths through UpdatePos, and everyone else
    /// moves through the CharacterController.
    /// </summary>
    public bool IsMotionMode { get {
        if (DataModel.IsRobot)
            return true;
        return false;
    } }

    public virtual PropInfo SkillProp { get; set; }
    public NavMeshAgent NavMeshAgent { get; private set; }

    /// <summary>
    /// 依赖的model数据一定是要存在的.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dataModel"></param>
    public override void InitData<T>(T arg)
    {
        this.DataModel = arg as PlayerDataModelOL;

        // The order matters: InitBase creates the container and controller, LoadModel needs
        // DataModel, and the model is added and turned 180 degrees before any position is set.
        InitBase();

        LoadModel();

        AddResModelToContainer( DataModel.Cfg.Scale, 0);

        modelContainerTF.Rotate(new Vector3(0,180,0));

        PlayerRandom = new System.Random((int)DataModel.PlayerID);

        mapCodeInfo = Singleton<SceneInterfaceOL>.Instance.MapCodeInfo;
        bigGridInfo = Singleton<SceneInterfaceOL>.Instance.BigGridInfo;

        // Runs after mapCodeInfo and bigGridInfo are assigned, because in motion mode SetServerPos
        // and GetPosGridId convert positions through them.
        SetServerPos(DataModel.CellX, DataModel.CellZ);
  
        // The parser is static, so one instance is shared by all players as scratch space for
        // SetMoveLine and GetMoveLine.
        if (PlayerOL.girdLineParser == null)
        {
            PlayerOL.girdLineParser = new GridLineVo();
        }
    }

    protected override void InitBase()
    {
        base.InitBase();
        _modelContainer.name = "Player";
        characterCtrl = _modelContainer.AddComponent<CharacterController>();
 
         
        // A 1 degree slope limit and a step offset of 0 stop the capsule from climbing onto
        // anything. The center at 0.421 with height 0.84 puts the bottom at about 0.001, almost
        // flush with the container origin.
        characterCtrl.slopeLimit        = 1f;
        characterCtrl.stepOffset        = 0;
        characterCtrl.center            = new Vector3(0, 0.421f, 0);
        characterCtrl.radius            = 0.2f;
        characterCtrl.height            = 0.84f;
    }

    protected override void LoadModel()
    {
        base.LoadModel();

        m_resName = DataModel.ModelName;

        _resModel = Singleton<GameResPool>.Instance.GetPlayerUnitRes(m_resName);
        // Looks up the material list for this resource model in the cache. On a miss it copies the
        // skinned renderer's materials and stores them for the next load.
        if (!Singleton<PlayerMgrOL>.Instance.PlayerModelMats.TryGetValue(ResModel, out materials))
        {
            materials = new List<Material>(ResModel.GetComponentInChildren<SkinnedMeshRenderer>().materials);
            Singleton<PlayerMgrOL>.Instance.PlayerModelMats.Add(ResModel,materials);
        }
    
       
        
        // A reused list can still carry the stealth or dead shader from its last use, so every
        // entry is set back to the normal shader.
        for (int max = 0; max < materials.Count; max++)
        {
            materials[max].shader = Singleton<GameResMgr>.Instance.NormalShader;
        }

        // A positive effectId attaches a sustained role effect, and DoDisabled, DoVisibled,
        // SetStealth and Dispose later toggle or release it.
        if (DataModel.effectId > 0)
        {
            RoleFxConfig _roleFxConfig = RoleFxConfig.Get(DataModel.effectId);
            roleFx = Singleton<FxManager>.Instance.Add(modelContainerTF, _roleFxConfig.Res, FxType.Sustain);
        }

        normalShader = Singleton<GameResMgr>.Instance.NormalShader;
        stealthShader = Singleton<GameResMgr>.Instance.StealthShader;
        deadShader = Singleton<GameResMgr>.Instance.DeadShader;
        animator = _resModel.GetComponent<Animator>();
        
        bhTreeData = new FighterBHTreeDataOL(this);
        bhTreeMgr = new BHTreeManagerOL(this);
        
        //数据初始化
        OnSpeedChanged();
    }

    ///判断角色是否能参与BT游戏的活动.
    public bool IsAlive()
    {
        // Returns false if the model is missing, if the grid X is negative (off the map), or if
        // the player is dead or dying. Update, UpdateAngle and DoSimpleMove all use this check.
        if (DataModel == null)
            return false;
        if (DataModel.CellX < 0)
            return false;
        if (DataModel.IsDead)
            return false;
        if (DataModel.IsDying)
            return false;
        return true;
    }


    /// <summary>
    /// 即使角色不是活着也需要执行的部分.
    /// </summary>
    public override void Update()
    {
        // Projects the world position to screen space, sets depth to 0, adds the name offset, and
        // maps the point back through the UI camera so the label follows the unit.
        if (Camera.main != null && UICamera.currentCamera != null && nameLblTF != null)
        {
            Vector3 playerPostion2D = Camera.main.WorldToScreenPoint(position);
            playerPostion2D.z = 0;
            nameLblTF.position = UICamera.currentCamera.ScreenToWorldPoint(playerPostion2D + new Vector3(0, CommonValue.nameYOffset,0));
        }

        // Creates the minimap marker once, after both cameras exist. In team mode the teammate
        // flag picks the marker style, child 0 is shown and child 1 is hidden.
        if (Camera.main != null && UICamera.currentCamera != null && miniMapPointGo == null)
        {
            if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                if (PlayerMgrOL.Instance.IsTeammate(DataModel.PlayerID))
                {
                    miniMapPointGo = BattlePanel.Instance.GetMiniMapPoint(DataModel.PlayerID.ToString(), DataModel.UnitType, true);
                }
                else
                {
                    miniMapPointGo = BattlePanel.Instance.GetMiniMapPoint(DataModel.PlayerID.ToString(), DataModel.UnitType, false);
                }
                miniMapPointTF = miniMapPointGo.transform;
                miniMapPointTF.GetChild(0).gameObject.SetActive(true);
                miniMapPointTF.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                miniMapPointGo = BattlePanel.Instance.GetMiniMapPoint(DataModel.PlayerID.ToString(), DataModel.UnitType, false);
                miniMapPointTF = miniMapPointGo.transform;
            }

        }

        if (Camera.main != null && UICamera.currentCamera != null && miniMapPointTF != null)
        {
            // Example: at world x 12.5 and z 8.5, temp is (12, 8), giving marker x 12/24*249 =
            // 124.5 and y 8/16*165 = 82.5.
            Vector3 temp = position - new Vector3(0.5f, 0, -0.5f);       
            // 小地图宽度249,高度165  共有24*16 = 384个grid
            Vector2 playerPostion2D = new Vector2(temp.x / 24 * 249, temp.z / 16 * 165);
            miniMapPointTF.localPosition = new Vector3(playerPostion2D.x, playerPostion2D.y, 0);

            // Outside team mode, child 1 is shown only on the player returned by GetTheTop, and
            // the children switch only when that state changes.
            if (LocalDataMgr.isOnlineMode != SocketInfo.Team)
            {
                PlayerOL player = PlayerMgrOL.Instance.GetTheTop();
                if (player == this)
                {
                    if (!miniMapPointTF.GetChild(1).gameObject.activeInHierarchy)
                    {
                        miniMapPointTF.GetChild(0).gameObject.SetActive(false);
                        miniMapPointTF.GetChild(1).gameObject.SetActive(true);
                    }
                }
                else if (miniMapPointTF.GetChild(1).gameObject.activeInHierarchy)
                {
                    miniMapPointTF.GetChild(0).gameObject.SetActive(true);
                    miniMapPointTF.GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        // Turning happens before base.Update and for dead players too, but UpdateAngle checks
        // IsAlive itself.
        UpdateAngle();

        base.Update();

        //判断角色是否死亡,死亡则不运行.
        int x, z;
        if (IsAlive())
        {
            // GetPosGridId also overwrites posParser, so the X and Z read next belong to the
            // current position.
            posParser.gridId = GetPosGridId();
            x = posParser.GridX;
            z = posParser.GridZ;

            //避免玩家穿墙走.
            if (bombTimer.isComplete && posParser.gridId != LastBombGridId)
            {
                // Once the grace timer has finished and the player stands in a different cell,
                // collision between the controller and that bomb's box is turned back on. Clearing
                // LastBombGridId stops the check from repeating.
                if (Singleton<BombMgrOL>.Instance.Bombs.ContainsKey(LastBombGridId))
                {
                    BombOL bombInGridPosBeforeDrop = Singleton<BombMgrOL>.Instance.Bombs[LastBombGridId];
                    if (bombInGridPosBeforeDrop.boxCollider != null)
                    {
                        Physics.IgnoreCollision(bombInGridPosBeforeDrop.boxCollider, characterCtrl, false);
                    }
                }

                LastBombGridId = 0;
            }

            DataModel.SetGridPos(x, z);

            // 判断此位置是不是可以隐身.
            bool bIsInGrass = Singleton<SceneInterfaceOL>.Instance.GridData.IsGrass(x,z);
            // Passes isSkill as false, so grass can neither override nor clear stealth that came
            // from a skill.
            SetStealth(bIsInGrass,false);

            if (IsMotionMode)
            {
                UpdatePos();
            }
        }

        //判断角色名称放的预制体对象实例
        if (Camera.main != null  && UICamera.currentCamera!=null && nameLblGo == null)
        {
            // Creates the name label once the cameras exist. Non-hero players start with the label
            // hidden if they are already stealthed, and the hero's label is always shown.
            nameLblGo = BattlePanel.Instance.GetNameLbl();
            nameLb = nameLblGo.GetComponent<UILabel>();
            nameLblTF = nameLblGo.transform;
            if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {            
                UpdateTeamName();
            }
            else
            {
                nameLb.text = DataModel.PlayerName;
            }
            if (DataModel.UnitType != UnitType.Hero)
                nameLblGo.SetActive(!DataModel.IsStealth);
            else
                nameLblGo.SetActive(true);
        }
        else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
        {
            // In team mode the team name and badge position are refreshed every frame after the
            // label exists.
            UpdateTeamName();
        }

        //速度特效
        if (DataModel.TotalSpeed >= GameConfig.PlayerTopSpeed)
        {
            // Reuses the existing node by setting IsDead back to false. Below the threshold the
            // node is marked dead and dropped, so the next crossing creates a new one.
            if (playerTopSpeedFxNode == null)
            {
                playerTopSpeedFxNode = Singleton<FxManagerOL>.Instance.Add(modelContainerTF, "fx_tiaoyue02", FxType.Sustain);
            }
            else
            {
                playerTopSpeedFxNode.IsDead = false;
            }
        }
        else
        {
            if (playerTopSpeedFxNode != null)
            {
                playerTopSpeedFxNode.IsDead = true;
                playerTopSpeedFxNode = null;
            }
        }
    }

    /// <summary>
    /// Puts the team name in brackets on the first line and the player name on the second.
    /// </summary>
    string teamNameFormat = "[{0}]\n{1}";
    /// <summary>
    /// 组队模式人名格式修改能位置修正
    /// </summary>
    private void UpdateTeamName()
    {
        // TeamId is used directly as an index into teamNameList, so it must be within the list
        // range.
        int teamId = DataModel.TeamId;
        List<string> teamNames = TeamNameConfig.GetTeamNameConfig(Singleton<TeamModeDataMgr>.Instance.TeamNameId).teamNameList;
        nameLb.text = string.Format(teamNameFormat, teamNames[teamId], DataModel.PlayerName);
        nameLb.height = 50;

        if (teamSpriteGo == null)
        {
            teamSpriteGo = BattlePanel.Instance.GetTeamSprite(DataModel.TeamId).GetComponent<UISprite>();
        }
        if (teamSpriteGo != null && nameLblTF != null && nameLblGo!=null)
        {
            // Places the badge left of the label by half the label width, half the badge width and
            // 2 more. With the label at x 0, label width 100 and badge width 20: dis is 12, so x
            // is 0 - 50 - 12 = -62.
            int dis = teamSpriteGo.width / 2 + 2;
            Vector3 local = nameLblGo.transform.localPosition;
            local.x = local.x - nameLb.width / 2;
            local.x = local.x - dis;
            teamSpriteGo.transform.localPosition = local;
        }
    }

    #region 角色操控控制
    /// <summary>
    /// 主要用在角色死亡的时候进行的 tree数据的位置检测时
    /// </summary>
    public void StopMove()
    {
        // Robots are driven by motionInfo, so only controller-driven players are stopped here and
        // in BHTreeData.
        if (IsMotionMode)
            return;
        characterCtrl.SimpleMove(Vector3.zero);
        BHTreeData.StopMove();
    }


    public void AddServerPos(Vector3 pos)
    {
        BHTreeData.AddServerPos(pos);
    }

    /// <summary>
    /// 设定角色方向
    /// </summary>
    /// <param name="FaceDir">装载复合数据</param>
    public void SetFaceDir(int FaceDir)
    {
        //速度装载的是实际写入的数据速度.
        if (this.AIData == null)
            DataModel.TotalSpeed = ((FaceDir >> 24) & 0xff) * 0.25f;

        // The top byte of the packed value, in quarter units, was written to TotalSpeed only when
        // AIData is null. OnSpeedChanged runs either way so the animation and path speed match.
        OnSpeedChanged();
        // Example: 0x0C00305A gives speed byte 12 (3.0), ping 3 from bits 12 to 23, and facing 90
        // from the low 12 bits.
        Ping = (0xfff000 & FaceDir) >> 12;
        DataModel.FaceDir = 0xfff & FaceDir;
    }

    protected void OnSpeedChanged()
    {
        float speed = DataModel.TotalSpeed;
        // Animation speed is relative to the start speed, so a TotalSpeed twice PlayerStartSpeed
        // plays actions at 2x.
        SetActionSpeed(speed/GameConfig.PlayerStartSpeed);

        if (IsMotionMode == true)
        {
            motionInfo.playerName = DataModel.PlayerName;
            // Path speed is scaled by TileSplit. MoveLine is called again with the current
            // endpoints so the new speed applies to the path already under way.
            motionInfo.speed = speed * MapCodeInfoX.TileSplit;
            motionInfo.MoveLine(motionInfo.currentPos, motionInfo.toPos);
        }
    }

    //在发送前需要获取复合后的角色状态.
    public int GetFaceDir(int ping)
    {
        //计算角色的速度
        int speed = Mathf.FloorToInt(DataModel.TotalSpeed * 4);

        // The inverse of SetFaceDir. Speed is floored to quarter units, so 3.1 is sent as 12 and
        // read back as 3.0. Because the fields are added, ping and facing must each stay below
        // 4096 or they spill into the next field.
        int faceDir = DataModel.FaceDir;
        return (speed <<24) + (ping<<12) + faceDir;
    }

    /// 服务器设定角色位置.
    public void SetServerPos(int gridX, int gridZ)
    {
        // posParser is set to the target cell before the comparison below.
        posParser.GridX = gridX;
        posParser.GridZ = gridZ;

        if (IsMotionMode)
        {
            Vector3 toPos = mapCodeInfo.BigGridToPos(gridX, gridZ);
            // The left side is read before GetPosGridId runs. If the target is the cell the robot
            // is already in, it keeps its exact position instead of snapping to the cell center.
            // GetPosGridId overwrites posParser, so X and Z are restored afterwards.
            if (posParser.gridId == GetPosGridId())
            {
                toPos = motionInfo.currentPos;
            }
            motionInfo.MoveLine(toPos, toPos);
            posParser.GridX = gridX;
            posParser.GridZ = gridZ;
        }

        // Marks the path as not moving, then dispatches the position-reset event with posParser
        // before the transform is placed.
        DataModel.SetGridPos(gridX, gridZ, false);
        motionInfo.IsMarkMoving = false;
        DataModel.DispatchType(DataModel.EVENT_ON_POS_RESET, posParser);

        ResetPos();
    }

    protected void ResetPos()
    {
        // Robots take their position from the path's current point, and others from the server
        // cell. The height is always CommonValue.PlayerOffset, and the result also becomes the
        // born position.
        Vector3 p;
        if (IsMotionMode)
        {
            p = mapCodeInfo.ToRealPos(motionInfo.currentPosf);

        } 
        else
        {
            p = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
        }
        p.y = CommonValue.PlayerOffset;
        m_bornPosition = p;
        position = p;
    }

    /// <summary>
    /// Last movement state given to PlayAction, so "run" and "idle" play only on a change. Methods
    /// that play other actions reset it to false so movement plays again afterwards.
    /// </summary>
    protected bool isMotionStatus = false;
    /// <summary>
    /// 移动角色.
    /// </summary>
    public virtual void UpdatePos()
    {
        //将大格子的位置和地图信息进行换算.
        Vector3 toRealPos = mapCodeInfo.ToRealPos(motionInfo.currentPosf);
        //通过CC适配移动.
        toRealPos = Vector3.Lerp(position, toRealPos,0.5f);
        // Moves half the remaining distance each frame through the controller, so collisions still
        // apply. For example, x 2.0 toward 3.0 reaches 2.5.
        characterCtrl.Move(toRealPos - position);
        //判断下一个点位是否发生墙体碰撞,碰撞就马上停止等待.
        if (motionInfo.isMoving == true)
        {
            // Checks the next cell on the path against the map, with the player's own bomb cell
            // passed in as LastBombGridId.
            GridPosVo nextPos = motionInfo.GetNextGridPos();
            if (mapCodeInfo.CheckMoveable(nextPos, LastBombGridId) == false)
            {
                toRealPos = motionInfo.currentPos;
            }
        }

        if (motionInfo.isMoving != isMotionStatus)
        {
            isMotionStatus = motionInfo.isMoving;
            if (motionInfo.isMoving)
            {
                PlayAction("run");
            }
            else
            {
                PlayAction("idle");
            }
        }
    }

    /// <summary>
    /// 平滑角色的速度
    /// </summary>
    protected virtual void UpdateAngle()
    {
        if (modelContainerTF != null && IsAlive()) //角色更改了方向
        {
            Vector3 modelAngle = modelContainerTF.localEulerAngles;
            // Turns facing into yaw as 360 - FaceDir + 90. Facing 90 gives 360, and facing 0 gives
            // 450, the same as 90.
            modelAngle.y = maxAngle - DataModel.FaceDir + 90;
            modelContainerTF.rotation = Quaternion.Lerp(modelContainerTF.rotation, Quaternion.Euler(modelAngle), rotLerp);
        }
    }

    //控制角色的直接移动
    public virtual void DoSimpleMove(Vector3 dir)
    {
        // Only applies to living, non-flying, non-robot players. The direction is scaled by
        // TotalSpeed.
        if (IsAlive() && DataModel.IsFlying == false)
        {
            if(IsMotionMode == false)
            {
                dir.y = position.y;
                characterCtrl.SimpleMove(dir * DataModel.TotalSpeed);
            }
        }
    }

    /// <summary>
    /// 创建一个炸弹,必须满足炸弹数量才可以
    /// </summary>
    /// <param name="curGird"></param>
    public CreateBombResult CreateBomb(out BombOL newBomb)
    {
        newBomb = null;
        // Returns Invalid for a dying or dead player, or when this player's bombs on the map
        // already number at least TotalBallNum. For example, 3 placed with a total of 3 is
        // refused.
        if (DataModel.IsDying || DataModel.IsDead)
            return CreateBombResult.Invalid;
        //首先判断角色的数量是否满足额定数量
        if (Singleton<BombMgrOL>.Instance.GetPlayerBombCount(DataModel.PlayerID) >= this.DataModel.TotalBallNum)
        {
            return CreateBombResult.Invalid;
        }
        
        //创建预置体对象
        if (newBomb == null)
        {
            return CreateBombResult.Repetition;
        }
        return CreateBombResult.OK;
    }

    /// <summary>
    /// 吃一个吹泡泡
    /// </summary>
    public void PickUpAddBombNum()
    {
        // Raises the base count, while the event reports TotalBallNum. Only the hero sends these
        // UI events.
        DataModel.BallNum = DataModel.BallNum + 1;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent ("BallNumChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallNum });
        }
    }

    public void SetBombNum(int ballNum)
    {
        DataModel.BallNum = ballNum;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallNum });
        }
    }

    public virtual void SetBombNumLeft(int count)
    {
        // Stores the count only, with no event and no speed update.
        DataModel.BombNumLeft = count;
    }

    /// <summary>
    /// 吃一个增加威力吹泡泡
    /// </summary>
    public void PickUpAddPowerNum()
    {
        // Raises base power, and the hero's UI receives TotalBallPower.
        DataModel.BallPower = DataModel.BallPower + 1;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallPower });
        }
    }

    public void SetPowerNum(int powerNum)
    {
        DataModel.BallPower = powerNum;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallPower });
        }
    }

    public void SetBuffBallNum(int newNum)
    {
        // Changes the buff part of the bomb count, and the event still reports the combined total.
        DataModel.BuffBallNum = newNum;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallNum });
        }
    }
    /// <summary>
    /// 同步威力
    /// </summary>
    /// <param name="newNum"></param>
    public void SetBuffBallPower(int newNum)
    {
        DataModel.BuffBallPower = newNum;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs() { Result = DataModel.TotalBallPower });
        }
    }
    /// <summary>
    /// 同步速度
    /// </summary>
    /// <param name="newNum"></param>
    public void SetBuffSpeed(float newNum)
    {
        // OnSpeedChanged runs before the event, so animation and path speed already match the new
        // TotalSpeed when listeners read it.
        DataModel.BuffSpeed = newNum;
        OnSpeedChanged();
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs() { Result = DataModel.TotalSpeed });
        }
    }

    /// <summary>
    /// 吃一个壳壳
    /// </summary>
    public void PickUpAddHuDunSkill()
    {
        // Each prop pickup replaces the current prop type and sets a fixed count instead of adding
        // to it.
        DataModel.PropSkillType = PropSkillType.HuDun;
        DataModel.PropNum = 1;//壳壳一次就一个
    }

    /// <summary>
    /// 吃一个搅水
    /// </summary>
    public void PickUpAddJiaoShuiSkill()
    {
        DataModel.PropSkillType = PropSkillType.JiaoShui;
        DataModel.PropNum = 3; //搅水一次就三个
    }

    /// <summary>
    /// 吃一个狂暴砖块
    /// </summary>
    public void PickUpAddKuangbaoSkill()
    {
        DataModel.PropSkillType = PropSkillType.Kuangbao;
        DataModel.PropNum = 1;//狂暴一次就一个
    }

    /// <summary>
    /// 吃一个泡泡鬼道具
    /// </summary>
    public void PickUpAddGhostTrapSkill()
    {
        DataModel.PropSkillType = PropSkillType.GhostTrap;
        DataModel.PropNum = 3; //吃一次鬼道具就会有三个鬼宝宝，根据添加一次累加三个
    }

    /// <summary>
    /// 吃一个针道具
    /// </summary>
    public void PickUpAddNeedleSkill()
    {
        DataModel.PropSkillType = PropSkillType.Needle;
        // Needle uses its own Needle field instead of PropNum and reports that value through
        // PropNumChange.
        DataModel.Needle = 1; //针道具一次就一次

        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs() { Result = DataModel.Needle });
        }
    }

    public void SetNeedle(int needle)
    {
        DataModel.PropSkillType = PropSkillType.Needle;
        DataModel.Needle = needle;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs() { Result = DataModel.Needle });
        }

    }

    public void UsedNeedle()
    {
        // Has an effect only while dying. ClearDying stops the countdown so SendDeadReq never
        // fires, and the idle pose and cleared IsDying put the player back in play.
        if (DataModel.IsDying == true)
        {
            ClearDying();
            isMotionStatus = false;
            PlayAction("idle");
            DataModel.IsDying = false;

            Singleton<FxManagerOL>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_03", FxType.Disposable, 3);

            if (Type == UnitType.Hero)
            {
                Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs() { Result = false });
                SoundManager.instance.PlayEffectSound(SoundType.UseProp);
                Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs() { Result = DataModel.Needle });
            }
        
        }
    }

    public bool CastHeroSkill()
    {
      
        // Dying or dead players cannot cast. Otherwise the result is whatever
        // SkillMgrOL.ReqCastSkill returns.
        if (DataModel.IsDying == false && DataModel.IsDead == false)
        {
            return Singleton<SkillMgrOL>.Instance.ReqCastSkill(DataModel.SkillCfg, this);
        }

        return false;
    }
    #endregion

    /// <summary>
    /// 设定角色的速度
    /// </summary>
    public void SetSpeed(float speed)
    {
        // Updates the base speed, then refreshes animation and path speed before telling the
        // hero's UI.
        DataModel.Speed = speed;
        OnSpeedChanged();
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs() { Result = DataModel.TotalSpeed });
        }
    }


    /// <summary>
    /// 设定速度鞋子bn
    /// </summary>
    public void SetShoeNum(int shoeNum)
    {
        // Stores the shoe count and notifies the hero's UI with TotalShoeNum.
        DataModel.ShoeNum = shoeNum;
        //英雄更新速度鞋子bn
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("ShoeNumChange", this, new IntResultEventArgs() { Result = DataModel.TotalShoeNum });
        }
    }

    /// <summary>
    /// 设定速度鞋子bn
    /// </summary>
    public void SetBuffShoeNum(int buffShoeNum)
    {
        // Also calls OnSpeedChanged before notifying the hero's UI.
        DataModel.BuffShoeNum = buffShoeNum;
        OnSpeedChanged();
        //英雄更新速度鞋子bn
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("ShoeNumChange", this, new IntResultEventArgs() { Result = DataModel.TotalShoeNum });
        }
    }
    #region 角色的生命和死亡
    
    /// <summary>
    /// 角色进行濒死
    /// </summary>
    /// <param name="effectTime"></param>
    public virtual void OnDying(int effectTime)
    {
        // Starts only if no countdown is running. effectTime is in milliseconds, so 3000 becomes 3
        // s, and the effects last half a second longer than the countdown.
        if (dyingDelayTimer == null)
        {
            float time = effectTime * 0.001f;//毫秒转成秒
            dyingDelayTimer = SingleUpdateCS.GetInstance();
            //濒死倒计时结束发送死亡协议
            dyingDelayTimer.StartTimer(SendDeadReq, time, 1);
            dyingFxNode1 = Singleton<FxManagerOL>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_01", FxType.Disposable, time + 0.5f);
            dyingFxNode2 = Singleton<FxManagerOL>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_02", FxType.Disposable, time + 0.5f);
            DataModel.IsDying = true;

            isMotionStatus = false;
            PlayAction("struggle");

            // Sets the model to a fixed world yaw of 180 while struggling, since UpdateAngle skips
            // players that are not alive.
            modelContainerTF.eulerAngles = new Vector3(0, 180, 0);        
        }
    }

    protected void ClearDying()
    {
        // Each part is null-checked, so this can be called when no countdown or effect is pending.
        if (dyingFxNode1 != null)
        {
            dyingFxNode1.IsDead = true;
            dyingFxNode1 = null;
        }
        if (dyingFxNode2 != null)
        {
            dyingFxNode2.IsDead = true;
            dyingFxNode2 = null;
        }
        if (dyingDelayTimer != null)
        {
            dyingDelayTimer.StopTimer();
            dyingDelayTimer = null;
        }
    }
    private void SendDeadReq()
    {
        // Clears the field first because the timer has already fired, so a later OnDying can start
        // a new countdown.
        dyingDelayTimer = null;
        //发送本机的死亡请求给服务端
        NetworkMgr.Instance.SendPlayerDelReq(DataModel.PlayerID);
    }
    /// <summary>
    ///服务器返回删除角色的效果
    /// </summary>
    public void SetDead()
    {
        // Stops any pending countdown and effects before the behaviour tree records the killer.
        ClearDying();
        BHTreeData.SetDead(DataModel.KillerID);
    }
    protected SingleUpdateCS deleteTimer;
    protected static GridLineVo girdLineParser;
    private UILabel nameLb;
    /// <summary>
    /// 角色死亡的人和被谁打死的人
    /// </summary>
    public virtual void OnDeath(long killerID)
    {
        // A killer ID equal to the player's own ID counts as a self-kill: no kill credit, no sound
        // or soul, and a different drop range. Otherwise the killer must be found, because its
        // model is updated.
        PlayerOL killer = Singleton<PlayerMgrOL>.Instance.GetPlayer(killerID);
        DataModel.OnDeath(killer,DataModel.LostBattlePoint);
        if (this.Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs() { Result = false });      
        }
        Singleton<BuffMgrOL>.Instance.ClearByPlayerID(DataModel.PlayerID);

        List<GridCell> dropdGrids;
        if (this.DataModel.PlayerID != killerID)
        {           
            SoundManager.instance.PlayEffectSound(SoundType.Poke);                       
            //增加击杀玩家的数据.
            killer.DataModel.OnKill(this, this.DataModel.LostBattlePoint);
            //如果战地的是本地玩家,生成一个灵魂.
            if (killerID == PlayerMgrOL.Instance.CurHero.DataModel.PlayerID)
            {
                Singleton<FxManagerOL>.Instance.CreateFlySoul(this, killer);
            }
            //掉落道具的数据取范围
            dropdGrids = new List<GridCell>();
            Singleton<SceneInterfaceOL>.Instance.GetStandRange(position, dropdGrids, GameConfig.KillDropPropRange, true,true);

        }
        else
        {
            //这里区域玩家自己掉道具的范围
            dropdGrids = new List<GridCell>();
            Singleton<SceneInterfaceOL>.Instance.GetStandRange(position, dropdGrids, GameConfig.DeadDropPropRange, true, true);
        }
        // Puts the death shader on the shared material list, and OnRelife restores the normal
        // shader.
        for (int max = 0; max < materials.Count; max++)
        {
            materials[max].shader = deadShader;
        }
        //播放死亡音效
        switch (DataModel.Cfg.Id)
        { 
            // Each listed config ID has its own death sound, and any other ID plays the default
            // one.
            case 301:
                SoundManager.instance.PlayEffectSound(SoundType.PinkDeath);
            break;
            case 501:
            SoundManager.instance.PlayEffectSound(SoundType.YellowDeath);
                break;
            case 601:
            SoundManager.instance.PlayEffectSound(SoundType.VioletDeath);
                break;
            case 101:
            SoundManager.instance.PlayEffectSound(SoundType.BlueDeath);
                break;
            case 201:
            SoundManager.instance.PlayEffectSound(SoundType.GreenDeath);
                break;
            case 401:
            SoundManager.instance.PlayEffectSound(SoundType.RedDeath);
                break;
            default:
            SoundManager.instance.PlayEffectSound(SoundType.DefaultDeath);
            break;
        }
        //播放死亡特效
        Singleton<FxManagerOL>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_03", FxType.Disposable, 3);
        //播放死亡动作
        isMotionStatus = false;
        // Sets isMotionStatus to false so that, after revival, movement plays "run" again.
        PlayAction("dead");
        //死亡后关闭对象寻路属性
        if (NavMeshAgent != null)
            NavMeshAgent.enabled = false;

        OnDeathAfter();
    }

    protected virtual void OnDeathAfter()
    {
        // Reuses the timer if one exists and hides the unit after 5 s. OnRelife cancels it if
        // revival comes first.
        if (deleteTimer == null)
        {
            deleteTimer = SingleUpdateCS.GetInstance();
        }
        deleteTimer.StartTimer(DoDisabled, 5f, 1);
    }

    /// <summary>
    /// 设置角色游戏中不可见.
    /// </summary>
    protected virtual void DoDisabled()
    {
        // Clears the timer field first, then hides the model, label, role effect, minimap marker
        // and team badge, skipping each one that is null.
        deleteTimer = null;
        if (ResModel != null)
        {
            ResModel.SetActive(false);
            if (nameLblGo != null)
            {
                nameLblGo.SetActive(false);
            }
        }

        if (roleFx != null && roleFx.ObjEffect != null)
        {
            roleFx.ObjEffect.SetActive(false);
        }

        if (miniMapPointGo != null)
            miniMapPointGo.SetActive(false);

        if (teamSpriteGo != null)
            teamSpriteGo.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置角色可见.
    /// </summary>
    protected virtual void DoVisibled()
    {
        // Reverses DoDisabled. ResModel must exist here, because unlike DoDisabled it is not
        // null-checked.
        ResModel.SetActive(true);
        if (nameLblGo != null)
        {
            nameLblGo.SetActive(true);
        }

        if (roleFx != null && roleFx.ObjEffect != null)
        {
            roleFx.ObjEffect.SetActive(true);
        }

        if (miniMapPointGo != null)
            miniMapPointGo.SetActive(true);

        if (teamSpriteGo != null)
            teamSpriteGo.gameObject.SetActive(true);
    }

    /// <summary>
    /// 角色复活
    /// </summary>
    public virtual void OnRelife(int configID, int effectID, int cellX, int cellZ, int bombNum, int power, float speed, int shoes, int needle, int groupId = -1)
    {
        // Order matters: make visible, cancel the hide and delay timers, clear dying, then place
        // the unit. The old config ID is saved before DataModel.ReLife replaces it.
        mIsRemoved = false;
        DoVisibled();
        if (deleteTimer != null)
        {
            deleteTimer.StopTimer();
            deleteTimer = null;
        }

        //停止复活定时器.
        if (delayTimeID > 0)
        {
            TimerHeap.DelTimer(delayTimeID);
            delayTimeID = 0;
        }
        ClearDying();

        SetServerPos(cellX, cellZ);
        BHTreeData.ReLife();
        int lastModelID = DataModel.Cfg.Id;

        DataModel.ReLife(configID, bombNum, power, speed, shoes, needle,groupId);
        DataModel.effectId = effectID;

        // The model is swapped only when the config changed. The shader reset below runs after the
        // swap, so a newly fetched material list is reset too.
        if (lastModelID != configID)
        {
            ChangeModel();
        }

        for (int i = 0; i < materials.Count; i++)
        {           
            materials[i].shader = normalShader;
        }
        Singleton<FxManagerOL>.Instance.Add(position, "fx_fuhuo", FxType.Disposable, 1);

        isMotionStatus = false;
        PlayAction("idle");

        if (NavMeshAgent != null)
            NavMeshAgent.enabled = true;

        // Resets AI state last, once position and model data are final.
        ResetAI(); // 重置AI
    }

    protected void ChangeModel()
    {
        // Returns the current model to the pool, then loads the model named by the updated
        // DataModel and fetches or builds its cached material list as LoadModel does.
        base.ReturnResToPool();

        m_resName = DataModel.ModelName;
        _resModel = Singleton<GameResPool>.Instance.GetPlayerUnitRes(m_resName);
        AddResModelToContainer(DataModel.Cfg.Scale, 0);

        if (!Singleton<PlayerMgrOL>.Instance.PlayerModelMats.TryGetValue(ResModel, out materials))
        {
            materials = new List<Material>(ResModel.GetComponentInChildren<SkinnedMeshRenderer>().materials);
            Singleton<PlayerMgrOL>.Instance.PlayerModelMats.Add(ResModel, materials);
        }
        animator = _resModel.GetComponent<Animator>();
    }
    #endregion
    /// <summary>
    /// 角色是否隐身
    /// </summary>
    /// <param name="beStealth">开关状态</param>
    /// <param name="isSkill">隐身类型是技能or草丛。隐身技能优先于草丛</param>
    public void SetStealth(bool beStealth,bool isSkill = false)
    {
        // Skill stealth takes priority. While it is active, grass calls return here. A skill call
        // with beStealth false clears the flag and shows the player.
        if(isStealthSkill &&!isSkill)
        {
            return;
        }
        isStealthSkill = isSkill && beStealth;
        // Nothing changes unless the new state differs, so Update can call this every frame with
        // the grass result.
        if (DataModel.IsStealth != beStealth)//第一次进入或者与上一次状态不一样才会改变状态
        {
            //英雄
            DataModel.IsStealth = beStealth;
            if (beStealth)
            {
                // The hero stays visible at half alpha with the stealth shader. Other players are
                // hidden completely.
                if (DataModel.UnitType == UnitType.Hero)
                {
                    for (int i = 0; i < materials.Count; i++)
                    {
                        materials[i].shader = stealthShader;
                        Color color = materials[i].color;
                        color.a = 0.5f;
                        materials[i].color = color;
                    }
                }
                else
                {
                    // A teammate in team mode returns after IsStealth has been set, so it stays
                    // fully visible.
                    if (PlayerMgrOL.Instance.IsTeammate(DataModel.PlayerID) && LocalDataMgr.isOnlineMode == SocketInfo.Team)
                        return;

                    //玩家
                    ResModel.SetActive(false);
                    if (nameLblGo != null)
                    {
                        nameLblGo.SetActive(false);
                    }
                    if (teamSpriteGo != null)
                    {
                        teamSpriteGo.gameObject.SetActive(false);
                    }
                    if (roleFx != null && roleFx.ObjEffect != null)
                    {
                        roleFx.ObjEffect.SetActive(false);
                    }
                }
            }
            else
            {
                if (DataModel.UnitType == UnitType.Hero)
                {
                    for (int i = 0; i < materials.Count; i++)
                    {
                        materials[i].shader = normalShader;
                        Color color = materials[i].color;
                        color.a = 1f;
                        materials[i].color = color;
                    }
                }
                else
                {
                    ResModel.SetActive(true);
                    if (nameLblGo != null)
                    {
                        nameLblGo.SetActive(true);
                    }
                    if (teamSpriteGo != null)
                    {
                        teamSpriteGo.gameObject.SetActive(true);
                    }
                    if (roleFx != null && roleFx.ObjEffect != null)
                    {
                        roleFx.ObjEffect.SetActive(true);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 同步角色条件 角色类判断状态
    /// </summary>
    private int mLastBombGridId;

    /// <summary>
    /// Set by MarkRemoved and cleared by OnRelife. Read through IsRemoved.
    /// </summary>
    protected bool mIsRemoved;

    /// <summary>
    /// 角色死亡.
    /// </summary>
    public void MarkRemoved()
    {
        // Flags the unit, moves its grid position to cell (100, 100) through SetServerPos, and
        // hides it at once.
        mIsRemoved = true;
        SetServerPos(100,100);
        DoDisabled();
    }

    /// <summary>
    /// 判断TReeMGR 是否已经注销.
    /// </summary>
    public bool IsRemoved()
    {
        return mIsRemoved;
    }

    /// <summary>
    /// 使用的公共资源
    /// </summary>
    protected MapCodeInfoX mapCodeInfo;
    protected MapCodeInfoX bigGridInfo;
    /// <summary>
    /// Read from bits 12 to 23 of the packed value in SetFaceDir.
    /// </summary>
    public int Ping;
    /// <summary>
    /// 清理角色
    /// </summary>
    public override void Dispose()
    {
        // Cancels timers, stops dying effects, destroys the label and badge, and removes the
        // minimap entry from BattlePanel before destroying the marker.
        base.Dispose();
        if (delayTimeID != 0)
        {
            TimerHeap.DelTimer(delayTimeID);
            delayTimeID = 0;
        }
        
        ClearDying();

        if(nameLblGo!=null)
        {
            GameObject.Destroy(nameLblGo);
            nameLblGo = null;
            nameLblTF = null;
            nameLb = null;
        }

        if (teamSpriteGo != null)
        { 
            GameObject.Destroy(teamSpriteGo);
            teamSpriteGo = null;
        }

        if (miniMapPointGo != null)
        {
            BattlePanel.Instance.RemoveMiniMapPoint(DataModel.PlayerID.ToString());
            GameObject.Destroy(miniMapPointGo);
            miniMapPointGo = null;
            miniMapPointTF = null;
        }

        mapCodeInfo = null;

        if (roleFx != null)
        {
            roleFx.IsDead = true;
            roleFx = null;
        }
    }

    /// <summary>
    /// 处理角色的位置同步，在外面可以让AI控制角色在3d地图移动
    /// </summary>
    /// <param name="gridId"></param>
    public virtual void SetMoveLine(int gridId)
    {
        // Ignores -1. Otherwise the static parser splits gridId into start and end cells.
        if (gridId == -1)
            return;
        girdLineParser.gridId = gridId;
        Vector3 fromPos1 = new Vector3(girdLineParser.GridX, 0, girdLineParser.GridZ);
        Vector3 toPos1 = new Vector3(girdLineParser.ToX, 0, girdLineParser.ToZ);

        GridPosVo currPos = motionInfo.GridPos;
        int limit = MapCodeInfoX.TileSplit;

        // If the current path cell is at least TileSplit away, the unit jumps to the start point.
        // Comparing the squared distance with limit*limit avoids a square root.
        int dist = currPos.sqrMagnitude(girdLineParser);
        if (dist >= limit*limit)
        {
            position = mapCodeInfo.ToRealPos(fromPos1);
        }      

        // Sets the path even after a jump, and clears IsMarkMoving as SetServerPos does.
        motionInfo.MoveLine(fromPos1, toPos1);
        motionInfo.IsMarkMoving = false;
    }
    public int GetMoveLine()
    {
        Vector3 p = motionInfo.currentPos;
        // Floors the current and target path points to cells and packs them with MergeLine.
        // SetMoveLine decodes the same format.
        girdLineParser.GridX = Mathf.FloorToInt(p.x);
        girdLineParser.GridZ = Mathf.FloorToInt(p.z);
        
        girdLineParser.ToX = Mathf.FloorToInt(motionInfo.toPos.x);
        girdLineParser.ToZ = Mathf.FloorToInt(motionInfo.toPos.z);
        return GridLineVo.MergeLine(girdLineParser);
    }

    /// <summary>
    /// 获取角色移动时的目标gridid
    /// </summary>
    /// <returns></returns>
    public int GetTargetGridId()
    {
        // Maps motionInfo.currentPos to world space through mapCodeInfo, then to a cell ID through
        // bigGridInfo.
        Vector3 p = mapCodeInfo.ToRealPos(motionInfo.currentPos);
        GridPosVo tmp = bigGridInfo.ToGridPos(p);
        return tmp.gridId;
    }

    /// <summary>
    /// 获取当前的角色对应在grid中的位置.
    /// </summary>
    /// <returns></returns>
    public int GetPosGridId()
    {
        // Robots use the path's logical position, and others use the transform. Either way
        // posParser is overwritten, which Update and SetServerPos rely on.
        if (IsMotionMode)
        {
            posParser = mapCodeInfo.ToBigGrid(motionInfo.currLogicPos, posParser);
        }
        else
        {
            posParser = bigGridInfo.ToGridPos(position);
        }
        return posParser.gridId;
    }

    /// <summary>
    /// 设定角色的倒计时
    /// </summary>
    /// <param name="time"></param>
    /// <param name="pos"></param>
    public virtual void SetDelTime(int time, GridPosVo pos)
    {
        // A negative time or a negative grid X is ignored. A positive time starts the dying
        // countdown in milliseconds, and zero ends the player at once and sends the death request.
        if (time >= 0 && pos.GridX >= 0)
        {
            if (time > 0)
            {
                //当位置是有效的时候保持濒死动作和死亡动作
                OnDying(time);
            }
            else
            {
                SetDead();
                SendDeadReq();
            }
        }
    }

    /// <summary>
    /// Shared position scratch. InitData, Update, SetServerPos and GetPosGridId all write to it.
    /// </summary>
    GridPosVo posParser;

    public void ResetAI()
    {
        // Does nothing for players without AI data.
        if (this.AIData != null)
        {
            this.AIData.Reset();
        }
    }
}

/*
 * Drives the hero unit: it keeps a pooled "stand" marker snapped to the hero's grid cell, turns
 * direction vectors into grid moves, and reports grid positions to the server through NetworkMgr.
 * When IsMotionMode is set, SetMoveDir plans line moves through motionInfo. Otherwise it hands a
 * snapped direction to BHTreeData. lastGridId is shared by Update, SendGridPos, SetMoveDir and
 * OnRelife so that a cell already reported is not sent again. Init and revive republish the hero's
 * stats through EventManager, and death schedules a timer that either opens the dead panel or
 * hides the hero and moves the view to another player.
 */
#region HeroOL
public class HeroOL : PlayerOL
{
    #region 
    /// <summary>
    /// Pooled marker object taken in LoadModel, repositioned in Update and given back in
    /// ReturnResToPool; null while none is held.
    /// </summary>
    private UnityEngine.GameObject standBox;
    /// <summary>
    /// Set from the revive arguments in OnRelife, together with the two fields below.
    /// </summary>
    public int lastBallCount;
    public int lastBallPower;
    public int lastShoesCount;
    /// <summary>
    /// True after a direction input flagged a move, so that releasing the input sends one stop
    /// report; cleared when that report goes out or when no way forward was found.
    /// </summary>
    private bool blSendMove;
    /// <summary>
    /// Real time of the last revive request, used to keep requests at least 3 seconds apart.
    /// </summary>
    private float lastReviveTime;
    /// <summary>
    /// Last snapped angle used for a motion-mode line; -1 before any move.
    /// </summary>
    private float lastAngle = -1f;
    /// <summary>
    /// Grid id last reported to the server; -1 before any report.
    /// </summary>
    private int lastGridId = -1;
    /// <summary>
    /// Reused scratch value: code writes gridId and reads GridX/GridZ back, or writes GridX/GridZ
    /// and reads gridId.
    /// </summary>
    private GridPosVo gridPosParser = new GridPosVo();

    
    private LocalMsg.PropInfo mSkillProp = null;
    public override LocalMsg.PropInfo SkillProp
    {
        get
        {
            return mSkillProp;
        }
        set
        {
            mSkillProp = value;
            // Fires on every set, even when the value is unchanged.
            Singleton<EventManager>.Instance.FireEvent("SkillPropChange", mSkillProp, null);
        }
    }
    #endregion

    #region 
    public HeroOL(UnitType type) : base(type) { }
    public override void InitData<T>(T arg)
    {
        base.InitData(arg);
        // Publishes the current totals so listeners start from this hero's stats.
        Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs { Result = DataModel.TotalBallNum });
        Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs { Result = DataModel.TotalBallPower });
        Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs { Result = DataModel.TotalSpeed });
        Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = DataModel.Needle });
        Singleton<EventManager>.Instance.FireEvent("ShoeNumChange", this, new IntResultEventArgs { Result = DataModel.TotalShoeNum });
        // Fired directly rather than through the SkillProp setter, so mSkillProp keeps its value.
        Singleton<EventManager>.Instance.FireEvent("SkillPropChange", null, null);
    }

    protected override void InitBase()
    {
        base.InitBase();
        motionInfo.IsDebug = true;
        _modelContainer.name = "Hero";
    }
    protected override void LoadModel()
    {
        base.LoadModel();
        // The marker is created only after the model loads; CreateStandBox does nothing if one is
        // already held.
        CreateStandBox();
    }

    private void CreateStandBox()
    {
        if (standBox == null)
        {
            standBox = Singleton<GameResPool>.Instance.GetNPCUnitRes("stand");
            // Parented to the player root rather than to the hero, so Update places it on its own.
            standBox.transform.parent = Singleton<SceneUtils>.Instance.PlayerRootTransform;
            standBox.transform.position = position;
        }
    }

    public override void Update()
    {
        base.Update();

        if (IsAlive())
        {
            // Despite its name, this holds the grid id from GetPosGridId.
            int curLine = GetPosGridId();
            if (standBox != null)
            {
                gridPosParser.gridId = curLine;
                // Decodes the grid id into cell coordinates and converts them to a world point, so
                // the marker snaps to the cell instead of following the hero's exact position.
                UnityEngine.Vector3 p = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(gridPosParser.GridX, gridPosParser.GridZ);
                p.y = CommonValue.StandBoxHeight;
                standBox.transform.position = p;
            }
            // A changed cell is sent only in motion mode, with interpolation; SendGridPos updates
            // lastGridId, so the same cell is not sent again next frame.
            if (IsMotionMode && lastGridId != curLine)
            {
                SendGridPos(curLine, true);
            }
        }
        // In room mode the marker's visibility follows BattlePoint: hidden at zero or below, shown
        // again once it is positive. Checking activeInHierarchy first avoids calling SetActive
        // every frame.
        if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom
            && DataModel != null)
        {
            if (DataModel.BattlePoint <= 0)
            {
                if (standBox != null && standBox.activeInHierarchy)
                {
                    standBox.SetActive(false);
                }
            }
            else if (standBox != null && standBox.activeInHierarchy == false)
            {
                standBox.SetActive(true);
            }
        }
    }

    private void SendGridPos(int gridId, bool isInterpolation = false)
    {
        // Recorded before sending so that Update compares against this cell. With interpolation
        // the move line is sent as -1; otherwise GetMoveLine() is used.
        lastGridId = gridId;
        NetworkMgr.Instance.SendPlayerMove(this, lastGridId, isInterpolation == false ? GetMoveLine() : -1);
    }

    //返回对象池
    protected override void ReturnResToPool()
    {
        base.ReturnResToPool();
        ReturnStandBoxToPool();
    }

    private void ReturnStandBoxToPool()
    {
        if (standBox != null)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes("stand", standBox);
        }
        // Cleared even when already null, so the next LoadModel takes a fresh marker.
        standBox = null;
    }

    //复活
    public override void OnRelife(int configID, int effectID, int cellX, int cellZ,
        int bombNum, int power, float speed, int shoes, int needle, int groupId = -1)
    {
        DoVisibled();
        BHTreeData.ReLife();
        // Revive cell converted into a grid id through the parser; lastGridId reads it back below,
        // so Update does not report the revive cell again.
        gridPosParser.GridX = cellX;
        gridPosParser.GridZ = cellZ;
        // Read before ReLife overwrites the data model, so a change of config can be detected.
        int lastConfigId = DataModel.Cfg.Id;
        DataModel.ReLife(configID, bombNum, power, speed, shoes, needle, groupId);
        lastBallCount = bombNum;
        lastBallPower = power;
        lastShoesCount = shoes;
        lastGridId = gridPosParser.gridId;
        Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs { Result = DataModel.TotalBallNum });
        Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs { Result = DataModel.TotalBallPower });
        Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs { Result = DataModel.TotalSpeed });
        Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs { Result = DataModel.Needle });
        Singleton<EventManager>.Instance.FireEvent("ShoeNumChange", this, new IntResultEventArgs { Result = DataModel.TotalShoeNum });
        Singleton<EventManager>.Instance.FireEvent("SkillPropChange", null, null);
        if (lastConfigId != configID)
        {
            // The model is swapped only when the config changed, and the battle panel is then
            // pointed at PlayerMgrOL's current hero.
            ChangeModel();
            BattlePanel.Instance.SetHeroOL(Singleton<PlayerMgrOL>.Instance.CurHero);
        }
        for (int i = 0; i < materials.Count; i++)
        {
            // Restores normalShader on every material.
            materials[i].shader = normalShader;
        }
        SetServerPos(cellX, cellZ);
        Singleton<FxManagerOL>.Instance.Add(position, "fx_fuhuo", FxType.FX_MAIN, 1);
        PlayAction("idle");
    }

    public override void OnDying(int delay)
    {
        base.OnDying(delay);
        Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs { Result = true });
        // The model container is turned to face 180 degrees on Y while dying.
        modelContainerTF.eulerAngles = new UnityEngine.Vector3(0, 180, 0);
    }
    public override void SetBombNumLeft(int count)
    {
        // Compared before the base call, so BombLaydown fires only when the count differs from the
        // stored one.
        bool change = DataModel.BombNumLeft != count;
        base.SetBombNumLeft(count);
        if (change)
        {
            Singleton<EventManager>.Instance.FireEvent("BombLaydown", this, new IntResultEventArgs { Result = count });
        }
    }
    protected override void DoDisabled()
    {
        base.DoDisabled();
        if (standBox != null)
        {
            // The marker follows the unit's visibility here and in DoVisibled.
            standBox.SetActive(false);
        }
    }
    protected override void DoVisibled()
    {
        base.DoVisibled();
        if (standBox != null)
        {
            standBox.SetActive(true);
        }
    }

    #endregion

    public void SetMoveDir(UnityEngine.Vector3 vector)
    {
        // Does nothing until map data exists.
        if (mapCodeInfo == null)
        {
            return;
        }
        UnityEngine.Vector3 dirNorm = vector - UnityEngine.Vector3.zero;
        if (IsMotionMode)
        {
            if (!MathUtil.IsZero(vector))
            {
                // MaxDir is a shared setting: input is first snapped to 8 directions, and the
                // fallback below switches it to 4. It stays at whichever value was set last.
                MapCodeInfo.MaxDir = 8;
                float angle = MapCodeInfo.ToAngle(vector.x, vector.z);
                int curDirId = MapCodeInfo.ToDirId(angle);
                float curAngle = MapCodeInfo.DirToAngle(curDirId);
                // FaceDir takes the raw input angle rounded down, not the snapped one.
                DataModel.FaceDir = (int)System.Math.Floor(angle);
                GridPosVo cur = mapCodeInfo.ToBigGrid(motionInfo.currentPosf, null);
                // A new line is planned only when idle, or after at least one step when the
                // snapped angle changed, so holding one direction does not replan every frame.
                if (!motionInfo.isMoving || (motionInfo.HasMovedStep() && lastAngle != curAngle))
                {
                    blSendMove = true;
                    int nextToPosOff = MapCodeInfoX.TileSplit * 3;//小格子多走一格，优化拐弯笨拙的情况
                    GridPosVo cur1 = motionInfo.GridPos;
                    GridPosVo next = mapCodeInfo.FindGridByAngle(cur1, curAngle, LastBombGridId);
                    DataModel.FaceDir = (int)System.Math.Floor(angle);
                    // A result equal to the start grid counts as no way forward, so the fallback
                    // re-snaps to 4 directions and tries the main axis.
                    if (next.Equals(cur1))
                    {
                        blSendMove = false;
                        nextToPosOff = MapCodeInfoX.TileSplit;//原路返回走就走一格(还原成正常走一格的距离)
                        MapCodeInfo.MaxDir = 4;
                        curDirId = MapCodeInfo.ToDirId(angle);
                        float almostAngle = MapCodeInfo.DirToAngle(curDirId);
                        if (almostAngle != motionInfo.angle)
                        {
                            float   eachAngle = MapCodeInfo.EachAngle;
                            float   maxAngle = 8f;
                            // Signed gap between the raw angle and the axis. Example: raw 100 with
                            // axis 90 gives a1 = 10 > 8, so the next direction is tried; raw 95
                            // gives 5 and stays on the axis. With axis 0, raw 350 gives 350, which
                            // wraps to -10, so the previous direction is tried.
                            float a1   = angle - almostAngle;
                            //  先测试去最主要的方向走
                            {
                                //万一返回走还是不行
                                next = bigGridInfo.FindGridByAngle(cur, almostAngle, LastBombGridId);
                                if (next.Equals(cur))
                                {
                                    // The axis is blocked, so the hero nudges toward the side the
                                    // input leans to, but only when it leans more than 8 degrees.
                                    curAngle = almostAngle;
                                    if (a1 >= 180)
                                    {
                                        a1 -= 360;
                                    }
                                    if (a1 > maxAngle)
                                    {
                                        almostAngle += eachAngle;
                                    }
                                    else if (a1 < -maxAngle)
                                    {
                                        almostAngle -= eachAngle;
                                    }
                                    next = bigGridInfo.FindGridByAngle(cur, almostAngle, LastBombGridId);
                                    if (!next.Equals(cur))
                                    {
                                        blSendMove = true;
                                        curAngle = almostAngle;
                                    }
                                }
                                else
                                {
                                    blSendMove = true;
                                }
                            }
                        }
                    }
                    if (blSendMove)
                    {
                        UnityEngine.Vector3 nextToPos    = mapCodeInfo.FindPosByAngle(cur1, curAngle, LastBombGridId);
                        // A line starts only when the target differs in x or z from the current
                        // toPos; the angle is then recorded and the move is sent with its move
                        // line.
                        if (nextToPos.x != motionInfo.toPos.x || nextToPos.z != motionInfo.toPos.z)
                        {
                            lastAngle        = curAngle;
                            motionInfo.angle = curAngle;
                            motionInfo.MoveLine(motionInfo.currentPos, nextToPos);
                            SendGridPos(GetPosGridId(), false);
                        }
                    }
                }
            }
            else
            {
                if (blSendMove)
                {
                    // Input released after a move: a zero-length line at the current position
                    // stops the hero, and its cell is sent once.
                    blSendMove = false;
                    int     curLine        = GetPosGridId();
                    UnityEngine.Vector3 fromPos = motionInfo.currentPos;
                    bool isMove    = true;
                    motionInfo.MoveLine(fromPos, fromPos);
                    if (isMove)
                    {
                        SendGridPos(curLine, false);
                    }
                }
            }
        }
        else
        {
                if (MathUtil.IsZero(vector))
                {
                    // Non-motion mode: zero input stops the hero and, if a move was flagged,
                    // reports the data model's cell and records it in lastGridId.
                    StopMove();
                    if (blSendMove)
                    {
                        gridPosParser.GridX = DataModel.CellX;
                        gridPosParser.GridZ = DataModel.CellZ;
                        lastGridId = gridPosParser.gridId;
                        NetworkMgr.Instance.SendPlayerMoveReqs(this);
                        blSendMove = false;
                    }
                } else
                {
                    blSendMove = true;
                    MapCodeInfo.MaxDir = 8;
                    float curAngle   = MapCodeInfo.ToAngle(vector.x, vector.z);
                    int curDirId     = MapCodeInfo.ToDirId(curAngle);
                    float oldAngle   = MapCodeInfo.DirToAngle(curDirId);
                    // The first try uses the cell from the world position; the fallback below
                    // switches to the data model's cell.
                    GridPosVo cur        = mapCodeInfo.ToGridPos(position);
                    GridPosVo next       = mapCodeInfo.FindGridByAngle(cur, oldAngle, LastBombGridId);
                    DataModel.FaceDir = (int)System.Math.Floor(curAngle);
                    if (next.Equals(cur))
                    {
                        MapCodeInfo.MaxDir = 4;
                        curDirId        = MapCodeInfo.ToDirId(curAngle);
                        float almostAngle = MapCodeInfo.DirToAngle(curDirId);
                        float   eachAngle   = MapCodeInfo.EachAngle;
                        float   maxAngle    = 8f;
                        float a1       = curAngle - almostAngle;
                        cur.GridX           = DataModel.CellX;
                        cur.GridZ           = DataModel.CellZ;
                        //  先测试去最主要的方向走
                        //万一返回走还是不行
                        next = bigGridInfo.FindGridByAngle(cur, almostAngle, LastBombGridId);
                        if (next.Equals(cur))
                        {
                            oldAngle = almostAngle;
                            if (a1 >= 180)
                            {
                                a1 -= 360;
                            }
                            if (a1 > maxAngle)
                            {
                                almostAngle += eachAngle;
                            }
                            else if (a1 < -maxAngle)
                            {
                                almostAngle -= eachAngle;
                            }
                            next = bigGridInfo.FindGridByAngle(cur, almostAngle, LastBombGridId);
                            if (next.Equals(cur))
                            {
                                // Both tries failed: the raw angle is kept and no move is flagged.
                                oldAngle = curAngle;
                                blSendMove = false;
                            }
                            else
                            {
                                oldAngle = almostAngle;
                            }
                        }
                    }
                    // Rebuilt from the chosen angle, so the behaviour tree moves along the snapped
                    // or fallback direction instead of the raw input.
                    vector = MapCodeInfo.ToVector3D(oldAngle);
                    BHTreeData.SetMoveData(vector);
                    gridPosParser.GridX = DataModel.CellX;
                    gridPosParser.GridZ = DataModel.CellZ;
                    if (blSendMove)
                    {
                        // lastGridId is updated only when a move was flagged.
                        lastGridId = gridPosParser.gridId;
                    }
                }
        }
    }
    
    public override void SetDelTime(int time, GridPosVo pos)
    {
        base.SetDelTime(time, pos);
        // A negative GridX leads to a revive request, at most one per 3 real seconds; a request at
        // 10.0 s blocks others until after 13.0 s.
        if (pos.GridX < 0)
        {
            if (UnityEngine.Time.realtimeSinceStartup > lastReviveTime + 3)
            {
                lastReviveTime = UnityEngine.Time.realtimeSinceStartup;
                NetworkMgr.Instance.SendPlayerReviveReq();
            }
        }
    }
    protected override void OnDeathAfter()
    {
        // Any pending timer is cancelled first, so only one dead-panel timer is queued.
        if (delayTimeID > 0)
        {
            TimerHeap.DelTimer(delayTimeID);
        }
        delayTimeID = TimerHeap.AddTimer(GameConfig.ShowDeadPanelTime, 0, ShowDeadPanel);
    }
    /// <summary>
    /// 显示死亡界面
    /// </summary>
    void ShowDeadPanel()
    {
        if (delayTimeID > 0)
        {
            TimerHeap.DelTimer(delayTimeID);
        }
        // Nothing is shown once the battle is over.
        if (!Singleton<BattleDataModelOL>.Instance.IsOver)
        {
            if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                if (DataModel.BattlePoint > 0)
                {
                    // Shows survival time rounded up: DeadTime 42.3 with BirthTime 30.0 gives 13.
                    Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DeadPanel, UnityEngine.Mathf.CeilToInt(DataModel.DeadTime - DataModel.BirthTime));
                }
                else
                {
                    // With no battle points left in room mode, the hero is hidden and the view
                    // moves to another player instead of opening the panel.
                    DoDisabled();
                    Singleton<PlayerMgrOL>.Instance.LookNextPlayer(false);
                }
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DeadPanel, UnityEngine.Mathf.CeilToInt(DataModel.DeadTime - DataModel.BirthTime));
            }
            Singleton<EventManager>.Instance.FireEvent("GamePlayerDeadMessage", this, null);
        }
    }
}
#endregion

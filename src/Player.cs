/*
 * Drives one player unit: it places the unit on the grid, loads and reskins its model, and runs a
 * per-frame loop. Each frame the loop keeps its name label and minimap marker on screen, tracks
 * its cell, picks up props, toggles grass stealth and checks whether a dying unit is touched.
 * Pickups and buffs change the data model and notify the UI through events, but only for the Hero.
 * Death runs in stages: OnDying starts a timer that ends in SetDead, which passes the killer to
 * the behaviour tree data. OnDeath then hands out rewards, drops props and sets a timer for the
 * dead panel or OnRelife. Dispose cancels any pending timer and releases the UI objects and
 * effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : Fighter
{
    /// <summary>
    /// Shared counter for the IDs handed out. The first Player built gets 10001, the next 10002,
    /// and so on.
    /// </summary>
    static int id = 10001;
    /// <summary>
    /// Holds -1 until the constructor assigns the next counter value.
    /// </summary>
    public int ID = -1;
    public string PlayerName;
    public System.Random PlayerRandom;
    public CharacterController characterCtrl { get; protected set; }
    public UnityEngine.NavMeshAgent NavMeshAgent { get; protected set; }
    public PlayerDataModel DataModel;
    /// <summary>
    /// Set while stealth comes from a skill. While it is set, the per-frame grass check cannot turn
    /// stealth off; see SetStealth.
    /// </summary>
    bool isStealthSkill;
    /// <summary>
    /// Comes from PlayerMgr.PlayerModelMats, a cache keyed by the resource model object. Players
    /// whose models map to the same key share this list, so changing a shader here affects each of
    /// them.
    /// </summary>
    protected List<Material> materials;
    protected Shader normalShader;
    private Shader stealthShader;
    private Shader deadShader;
    /// <summary>
    /// Timer for the dead panel or the relife, whichever OnDeath started. 0 means no timer.
    /// </summary>
    private uint delayTimeID;
    /// <summary>
    /// Timer that turns dying into dead. ClearDying resets it to 0 once it is deleted.
    /// </summary>
    private uint dyingDelayTimeID;
    private GameObject nameLblGo;
    private Transform nameLblTF;
    private GameObject miniMapPointGo;
    private Transform miniMapPointTF;
    private FxNode dyingFxNode1;
    private FxNode dyingFxNode2;
    private FxNode playerTopSpeedFxNode;

    FxNode roleFx;
    /// <summary>
    /// Order matters. DataModel must be set before InitBase reads its cell, and LoadModel must fill
    /// _resModel before AddResModelToContainer uses it. The cast goes through object because a
    /// generic T cannot be cast straight to PlayerDataModel, and "as" gives null when arg is of
    /// another type.
    /// </summary>
    public override void InitData<T>(T arg)
    {
        DataModel = (System.Object)arg as PlayerDataModel;
        InitBase();
        LoadModel();
        //load model
        AddResModelToContainer(DataModel.Cfg.Scale);
        modelContainerTF.Rotate(new Vector3(0, 180, 0));
    }

    protected override void InitBase()
    {
        base.InitBase();
        // Puts the unit at the world centre of the cell stored in the data model, and keeps that
        // point as its born position.
        Vector3 targetPos = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
        position = targetPos;
        m_bornPosition = targetPos;
        _modelContainer.name = "Player";

        // Both components go on the model container, so they move with the whole unit and not with
        // the swappable model.
        InitCharacterCtrl();

        InitNavMeshAgent();
    }

    public Player(UnitType type) : base(type)
    {
        // Seeding with the ID gives each player a reproducible random sequence; the same ID always
        // yields the same numbers.
        ID = id++;
        PlayerRandom = new System.Random(ID);
        // Only the Hero uses the locally stored name. Every other player gets a generated one.
        PlayerName = (this is Hero) ? LocalDataMgr.PlayerName : StrUtil.GetName();
    }

    protected virtual void InitCharacterCtrl()
    {
        // Removes any earlier controller first, so calling this again does not stack several
        // controllers on the container.
        if (characterCtrl != null)
        {
            GameObject.DestroyImmediate(characterCtrl);
            characterCtrl = null;
        }
        characterCtrl = _modelContainer.AddComponent<CharacterController>();
        // A 1° slope limit and a step offset of 0 stop the controller from climbing slopes or
        // steps.
        characterCtrl.slopeLimit = 1f;
        characterCtrl.stepOffset = 0;
        // Height 0.84 centred at 0.42 puts the capsule between the container origin and 0.84 above
        // it.
        characterCtrl.center = new Vector3(0, 0.42f, 0);
        characterCtrl.radius = 0.2f;
        characterCtrl.height = 0.84f;
    }

    protected virtual void InitNavMeshAgent()
    {
        // An agent already on the container is reused with its current settings. Only a newly
        // added agent gets the values below.
        NavMeshAgent = _modelContainer.GetComponent<UnityEngine.NavMeshAgent>();
        if (NavMeshAgent == null)
        {
            NavMeshAgent = _modelContainer.AddComponent<UnityEngine.NavMeshAgent>();
            NavMeshAgent.radius = 0.01f;
            NavMeshAgent.height = 1f;
            // These very large values let the agent reach its speed and face its heading almost at
            // once.
            NavMeshAgent.acceleration = 100000000f;
            NavMeshAgent.angularSpeed = 100000000f;
            NavMeshAgent.stoppingDistance = 0.15f;
        }
    }
    protected override void LoadModel()
    {
        base.LoadModel();

        m_resName = DataModel.ModelName;
        _resModel = Singleton<GameResPool>.Instance.GetPlayerUnitRes(m_resName);
        // The role effect is optional and is attached only when both the config and its resource
        // exist.
        if(DataModel.RoleFxCfg != null && DataModel.RoleFxCfg.Res != null)
        {
            roleFx = Singleton<FxManager>.Instance.Add(modelContainerTF, DataModel.RoleFxCfg.Res, FxType.UI);
        }
        // The materials are read from the SkinnedMeshRenderer only the first time a model object
        // is seen. After that the cached list is reused.
        if(!Singleton<PlayerMgr>.Instance.PlayerModelMats.TryGetValue(ResModel,out materials))
        {
            materials = new List<Material>(ResModel.GetComponentInChildren<SkinnedMeshRenderer>().materials);
            Singleton<PlayerMgr>.Instance.PlayerModelMats.Add(ResModel,materials);
        }

        // Resets every material to the normal shader, which clears any stealth or dead shader left
        // from the object's last use.
        for (int i = 0; i < materials.Count; i++)
        {
            materials[i].shader = Singleton<GameResMgr>.Instance.NormalShader;
        }

        normalShader = Singleton<GameResMgr>.Instance.NormalShader;
        stealthShader = Singleton<GameResMgr>.Instance.StealthShader;
        deadShader = Singleton<GameResMgr>.Instance.DeadShader;

        // Animator and behaviour tree objects are created only here, once the model is in place.
        animator = _resModel.GetComponent<Animator>();
        bhTreeData = new FighterBHTreeData(this);
        bhTreeMgr = new BHTreeManager(this);
    }

    public override void Update()
    {
        //Name
        if(Camera.main != null && UICamera.currentCamera != null && nameLblGo == null)
        {
            nameLblGo = BattlePanel.Instance.GetNameLbl();
            nameLblGo.GetComponent<UILabel>().text = PlayerName;
            nameLblTF = nameLblGo.transform;

            // A non-Hero label starts hidden if the unit is already stealthed. The Hero's label is
            // always shown.
            if (DataModel.UnitType != UnitType.Hero)
            {
                nameLblGo.SetActive(!DataModel.IsStealth);
            }
            else
            {
                nameLblGo.SetActive(true);
            }
        }

        if (Camera.main != null && UICamera.currentCamera != null && nameLblTF != null)
        {
            // Projects the world position onto the screen, drops the depth and adds the vertical
            // offset. The UI camera then turns that screen point back into a UI world position.
            Vector3 uiPos = Camera.main.WorldToScreenPoint(position);
            uiPos.z = 0;
            nameLblTF.position = UICamera.currentCamera.ScreenToWorldPoint(uiPos + new Vector3(0, CommonValue.nameYOffset, 0));
        }

        //Mini Map
        if (Camera.main != null && UICamera.currentCamera != null && miniMapPointGo == null)
        {
            miniMapPointGo = BattlePanel.Instance.GetMiniMapPoint(ID.ToString(), DataModel.UnitType);
            miniMapPointTF = miniMapPointGo.transform;
        }
        if (Camera.main != null && UICamera.currentCamera != null && miniMapPointTF != null)
        {
            // Offsets the position by half a cell on x and z before scaling. For example, world
            // (12.5, 0, 8.5) becomes (12, 0, 9), which maps to (12/24·249, 9/16·165) = (124.5,
            // 92.8125) on the minimap.
            Vector3 pos = position - new Vector3(0.5f, 0, -0.5f);
            //MiniMap Canvas x
            Vector2 localPos = new Vector2(pos.x / 24f * 249,
                pos.z / 16f * 165);
            miniMapPointTF.localPosition = new Vector3(localPos.x, localPos.y, 0);

            //arrow
            Player topPlayer = Singleton<PlayerMgr>.Instance.GetTheTop();
            if (this == topPlayer)
            {
                if (!miniMapPointTF.GetChild(1).gameObject.activeInHierarchy)
                {
                    miniMapPointTF.GetChild(0).gameObject.SetActive(false);
                    miniMapPointTF.GetChild(1).gameObject.SetActive(true);
                }
            }
            else
            {
                if (miniMapPointTF.GetChild(1).gameObject.activeInHierarchy)
                {
                    miniMapPointTF.GetChild(0).gameObject.SetActive(true);
                    miniMapPointTF.GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        // Runs the base update after the UI work and before the cell and stealth logic below.
        base.Update();

        if (!DataModel.IsDying && !DataModel.IsDead)
        {
            //Update cell pos
            int cellX = 0;
            int cellZ = 0;
            // GetCell writes the cell that holds the current position into cellX and cellZ, and
            // the data model is kept in step with it.
            Singleton<SceneInterface>.Instance.GetCell(position, ref cellX, ref cellZ);
            DataModel.CellX = cellX;
            DataModel.CellZ = cellZ;

            int gridID = GridPosVo.MergeGridId(cellX, cellZ);
            // A prop on the unit's cell is picked up at once unless the prop is still flying.
            if (Singleton<SceneMgr>.Instance.PropDic.ContainsKey(gridID))
            {
                Prop prop = Singleton<SceneMgr>.Instance.PropDic[gridID];
                if (!prop.DataModel.IsFlying)
                {
                    Singleton<SceneMgr>.Instance.PickUpProp(this, prop);
                }
            }

            #region Stealth
            // Stealth is on only while the cell is one of the grass cells. The list is scanned in
            // full each frame until a match is found.
            bool beStealth = false;
            for (int i = 0; i < Singleton<SceneInterface>.Instance.GrassMapCellList.Count; i++)
            {
                if (Singleton<SceneInterface>.Instance.GrassMapCellList[i].m_cellX == cellX
                    && Singleton<SceneInterface>.Instance.GrassMapCellList[i].m_cellZ == cellZ)
                {
                    beStealth = true;
                    break;
                }
            }
            SetStealth(beStealth);
            #endregion
        }

        // A dying unit dies at once when another living, non-dying player stands on the same cell.
        // That player is recorded as the killer.
        if (DataModel.IsDying && !DataModel.IsDead)
        {
            for (int i = 0; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; i++)
            {
                if (ID != Singleton<PlayerMgr>.Instance.OtherPlayers[i].ID
                    && !Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsDying
                    && !Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsDead
                    && Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.CellX == DataModel.CellX
                    && Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.CellZ == DataModel.CellZ)
                {
                    DataModel.KillerID = Singleton<PlayerMgr>.Instance.OtherPlayers[i].ID;
                    SetDead();
                }
            }
        }

        // The effect is created once when the top speed is reached and marked dead once speed
        // drops below it. The null check stops a new copy being made every frame.
        if(DataModel.TotalSpeed >= GameConfig.PlayerTopSpeed)
        {
            if(playerTopSpeedFxNode == null)
            {
                playerTopSpeedFxNode = Singleton<FxManager>.Instance.Add(modelContainerTF, "fx_tiaoyue02", FxType.UI);
            }
        }
        else
        {
            if(playerTopSpeedFxNode != null)
            {
                playerTopSpeedFxNode.IsDead = true;
                playerTopSpeedFxNode = null;
            }
        }
    }

    public void DoSimpleMove(Vector3 dir)
    {
        // Movement is ignored while dying, dead or flying.
        if (!DataModel.IsDying && !DataModel.IsDead && !DataModel.IsFlying)
        {
            dir = MathUtil.MakeStraight(dir);
            modelContainerTF.rotation = Quaternion.LookRotation(dir);

            RaycastHit hit;
            // The ray starts half a unit above the feet and runs 1 unit forward. When something is
            // hit within 0.5 of the origin, CheckMoveDir replaces the direction.
            Vector3 rayOri = position + new Vector3(0, 0.5f, 0);
            if (Physics.Raycast(rayOri, modelContainerTF.forward,out hit, 1f)) //1m
            {
                if (Vector3.Distance(rayOri, hit.point) <= 0.5f)
                {
                    dir = MathUtil.CheckMoveDir(dir);
                }
            }
            // Flattening and normalizing makes the distance depend only on TotalSpeed × deltaTime,
            // whatever length dir had.
            dir.y = 0;
            dir = dir.normalized;
            Vector3 curPosition = position;

            characterCtrl.Move(dir * DataModel.TotalSpeed * Time.deltaTime);
        }
    }
    public CreateBombResult CreateBomb(out Bomb newBomb)
    {
        newBomb = null;
        // Counts this player's bombs already on the field. No bomb is made once that count reaches
        // TotalBallNum.
        int curBombCount = Singleton<BombMgr>.Instance.GetPlayerBombCount(ID);
        if (DataModel.IsDying || DataModel.IsDead || curBombCount >= DataModel.TotalBallNum)
        {
            return CreateBombResult.Invalid;
        }
        newBomb = Singleton<BombMgr>.Instance.CreateBomb(ID, DataModel.CellX, DataModel.CellZ,
            DataModel.TotalBallPower, DataModel.IsBallStealth, DataModel.BombCfg, DataModel.BombFxCfg);
        // A null result from BombMgr is reported as Repetition, not Invalid.
        if (newBomb == null)
        {
            return CreateBombResult.Repetition;
        }
        else
        {
            if(Type == UnitType.Hero)
            {
                // The number of bombs left after this one, clamped at 0. For example, with
                // TotalBallNum 3 and one bomb already down, 3 − 1 − 1 = 1.
                curBombCount = DataModel.TotalBallNum - curBombCount - 1;
                Singleton<EventManager>.Instance.FireEvent("BombLaydown", this, new IntResultEventArgs()
                {
                    Result = (curBombCount >= 0) ? curBombCount : 0
                });
            }
            return CreateBombResult.OK;
        }
    }
    public bool PickUpAddBombNum()
    {
        // The result shows whether the total was under the cap before the pickup. BallNum goes up
        // by one either way.
        bool hasAdd = DataModel.TotalBallNum < GameConfig.PlayerTopBallNum;
        DataModel.BallNum = DataModel.BallNum + 1;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs()
            {
                Result = DataModel.TotalBallNum
            });
        }
        return hasAdd;
    }
    public bool PickUpAddPowerNum()
    {
        // Like PickUpAddBombNum: the cap is checked before the increment, and BallPower always
        // goes up.
        bool hasAdd = DataModel.TotalBallPower < GameConfig.PlayerTopBallPower;
        DataModel.BallPower = DataModel.BallPower + 1;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs()
            {
                Result = DataModel.TotalBallPower
            });
        }
        return hasAdd;
    }
    public void SetBuffBallNum(int newNum)
    {
        // Buff values replace the previous buff; they are not added to it. The Hero's UI gets the
        // new total.
        DataModel.BuffBallNum = newNum;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallNumChange", this, new IntResultEventArgs()
            {
                Result = DataModel.TotalBallNum
            });
        }
    }
    public void SetBuffBallPower(int newNum)
    {
        DataModel.BuffBallPower = newNum;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("BallPowerChange", this, new IntResultEventArgs()
            {
                Result = DataModel.TotalBallPower
            });
        }
    }
    public void SetBuffSpeed(float newNum)
    {
        DataModel.BuffSpeed = newNum;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs()
            {
                Result = DataModel.TotalSpeed
            });
        }
    }
    public void PickUpAddHuDunSkill()
    {
        // Each of these pickups replaces whatever prop skill was held and sets its charge count: 1
        // for HuDun, Kuangbao and Needle, 3 for JiaoShui and GhostTrap.
        DataModel.PropSkillType = PropSkillType.HuDun;
        DataModel.PropNum = 1;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs()
            {
                Result = DataModel.PropNum
            });
        }
    }
    public void PickUpAddJiaoShuiSkill()
    {
        DataModel.PropSkillType = PropSkillType.JiaoShui;
        DataModel.PropNum = 3;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs()
            {
                Result = DataModel.PropNum
            });
        }
    }
    public void PickUpAddKuangbaoSkill()
    {
        DataModel.PropSkillType = PropSkillType.Kuangbao;
        DataModel.PropNum = 1;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs()
            {
                Result = DataModel.PropNum
            });
        }
    }
    public void PickUpAddGhostTrapSkill()
    {
        DataModel.PropSkillType = PropSkillType.GhostTrap;
        DataModel.PropNum = 3;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs()
            {
                Result = DataModel.PropNum
            });
        }
    }
    public void PickUpAddNeedleSkill()
    {
        DataModel.PropSkillType = PropSkillType.Needle;
        DataModel.PropNum = 1;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs()
            {
                Result = DataModel.PropNum
            });
        }
    }

    public bool CastPickUpSkill()
    {
        // A dead unit, or one with no charges left, casts nothing and returns false.
        if (!DataModel.IsDead && DataModel.PropNum > 0)
        {
            switch (DataModel.PropSkillType)
            {
                case PropSkillType.JiaoShui:
                    // Placing props uses a charge only when CreateProp succeeds.
                    if (Singleton<SceneMgr>.Instance.CreateProp(ID, DataModel.CellX, DataModel.CellZ, PropConfig.Get(1001)))
                    {
                        DataModel.PropNum = DataModel.PropNum - 1;
                    }
                    break;
                case PropSkillType.GhostTrap:
                    if (Singleton<SceneMgr>.Instance.CreateProp(ID, DataModel.CellX, DataModel.CellZ, PropConfig.Get(1002)))
                    {
                        DataModel.PropNum = DataModel.PropNum - 1;
                    }
                    break;
                case PropSkillType.HuDun:
                    // HuDun and Kuangbao always use a charge and apply their buff straight away.
                    DataModel.PropNum = DataModel.PropNum - 1;
                    EatHuDun();
                    break;
                case PropSkillType.Kuangbao:
                    DataModel.PropNum = DataModel.PropNum - 1;
                    EatKuangbao();
                    break;
                case PropSkillType.Needle:
                    // Needle does something only while dying. It uses a charge, cancels the dying
                    // timer and effects through ClearDying, and brings the unit back to idle.
                    if (DataModel.IsDying)
                    {
                        DataModel.PropNum = DataModel.PropNum - 1;
                        DataModel.HelpCount++;

                        ClearDying();
                        PlayAction("idle");
                        DataModel.IsDying = false;
                        if (Type == UnitType.Hero)
                        {
                            Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs()
                            {
                                Result = false
                            });
                        }
                        Singleton<FxManager>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_03", FxType.SelfDestroyAndDisable,3);
                    }
                    break;
                default:
                    {
                        Debug.LogError("CastPickUpSkill");
                        return false;
                    }
            }

            // Any known skill type reaches this point, even one that spent no charge. The Hero
            // still gets the sound and a charge-count update.
            if (Type == UnitType.Hero)
            {
                SoundManager.instance.PlayEffectSound(SoundType.UseProp);
                Singleton<EventManager>.Instance.FireEvent("PropNumChange", this, new IntResultEventArgs()
                {
                    Result = DataModel.PropNum
                });
            }

            return true;
        }
        return false;
    }

    public bool CastHeroSkill()
    {
        // The && short-circuits, so no skill request reaches SkillMgr while dying or dead.
        return !DataModel.IsDying && !DataModel.IsDead
            && Singleton<SkillMgr>.Instance.ReqCastSkill(DataModel.SkillCfg, this);
    }

    public void EatHuDun()
    {
        Singleton<BuffMgr>.Instance.AddBuff(ID, 2004, 0, 0, 0);
    }
    public void EatKuangbao()
    {
        //KuangBaoBuffConfig

        BuffConfig buffCfg = BuffConfig.Get(2006);
        // BuffTime is divided by 1000 to give the effect's lifetime, so 5000 gives 5.
        Singleton<FxManager>.Instance.Add(modelContainerTF, "fx_kuangbao01", FxType.SelfDestroyAndDisable, buffCfg.BuffTime / 1000f);

        // Passes the top ball count and power, plus the gap between PlayerTopSpeed and the base
        // Speed. For example, with top speed 8 and speed 5 that gap is 3.
        Singleton<BuffMgr>.Instance.AddBuff(ID, 2006, (int)GameConfig.PlayerTopBallNum, (int)GameConfig.PlayerTopBallPower,
            GameConfig.PlayerTopSpeed - DataModel.Speed);
    }
    public void EatJiaoShui()
    {
        SoundManager.instance.PlayEffectSound(SoundType.EatJiaoShui);
        // Passes 1 − Speed as the speed value, so with speed 4 the value is −3.
        Singleton<BuffMgr>.Instance.AddBuff(ID, 2005, 0, 0, 1 - DataModel.Speed);
    }
    public void EatGhostTrap()
    {
        SoundManager.instance.PlayEffectSound(SoundType.EatGhostTrap);
        Singleton<BuffMgr>.Instance.AddBuff(ID, 2011, 0, 0, 0);
    }
    public bool EatShoeAddSpeed()
    {
        // As with the other pickups, the result reflects the speed before the increase, which is
        // always applied.
        bool hasAdd = DataModel.Speed < GameConfig.PlayerTopSpeed;
        DataModel.Speed += GameConfig.ShoeAddSpeed;
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("SpeedChange", this, new FloatResultEventArgs()
            {
                Result = DataModel.TotalSpeed
            });
        }
        return hasAdd;
    }

    public void OnDying(int killerID)
    {
        // Invincible, dying or dead units ignore the call, so repeated hits do not restart the
        // dying timer.
        if (!DataModel.IsInvincible && !DataModel.IsDying && !DataModel.IsDead)
        {
            // Snaps the unit to the centre of its current cell.
            this.position = Singleton<SceneInterface>.Instance.CellPosToVector3(DataModel.CellX, DataModel.CellZ);
            DataModel.KillerID = killerID;
            dyingFxNode1 = Singleton<FxManager>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_01", FxType.SelfDestroyAndDisable, 3);
            dyingFxNode2 = Singleton<FxManager>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_02", FxType.SelfDestroyAndDisable, 3);

            // Unless ClearDying deletes this timer first (for example through a Needle revive), it
            // calls SetDead after DyingTime.
            dyingDelayTimeID = TimerHeap.AddTimer((uint)GameConfig.DyingTime, 0, SetDead);

            int curPoint = DataModel.BattlePoint;
            // The lost points are the battle points minus half of them rounded up. For example, 7
            // gives 7 − 4 = 3 and 0 gives 0.
            DataModel.LostBattlePoint = curPoint - Mathf.CeilToInt(curPoint / 2f);

            DataModel.IsDying = true;

            if (Type == UnitType.Hero)
            {
                Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs()
                {
                    Result = true
                });
                PlayAction("struggle");
                modelContainerTF.eulerAngles = new Vector3(0, 180, 0);
            }
        }
    }
    public void ClearDying()
    {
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
        // Resetting the ID to 0 keeps Dispose from deleting the same timer again.
        TimerHeap.DelTimer(dyingDelayTimeID);
        dyingDelayTimeID = 0;
    }

    void SetDead()
    {
        ClearDying();
        // The death goes through the behaviour tree data, using the killer recorded by OnDying or
        // by the touch check in Update.
        BHTreeData.SetDead(DataModel.KillerID);
    }

    public virtual void OnDeath(int killerID)
    {
        Player killerPlayer = Singleton<PlayerMgr>.Instance.GetPlayer(killerID);
        // The victim's own streak of 3 or more kills gives the killer a ShutDown message and bonus
        // points.
        if (DataModel.ContinuousKillCount >= 3)
        {
            //"ShutDown"
            Singleton<PopMessageItemMgr>.Instance.ShowMsg(killerPlayer.PlayerName + killerPlayer.DataModel.KillCount + "ShutDown", killerPlayer.PlayerName, PlayerName, "z-zhongjie", "ShutDown");
            killerPlayer.DataModel.AddBattlePoint((int)GameConfig.StopContinusKillPoint, Vector3.zero);
        }

        DataModel.OnDeath(killerPlayer, DataModel.LostBattlePoint);
        
        if (Type == UnitType.Hero)
        {
            Singleton<EventManager>.Instance.FireEvent("HeroDying", this, new BoolResultEventArgs()
            {
                Result = false
            });
        }

        Singleton<BuffMgr>.Instance.ClearByPlayerID(ID);

        // Killing another player gives kill credit, tier messages and kill drops. A self-kill
        // (killerID equals ID) only drops point props in a different range.
        if (ID != killerID)
        {
            SoundManager.instance.PlayEffectSound(SoundType.Poke);
            killerPlayer.DataModel.OnKill(this, DataModel.LostBattlePoint);

            // The soul effect is shown only when the current Hero is the killer.
            if (killerID == Singleton<PlayerMgr>.Instance.CurHero.ID)
            {
                Singleton<FxManager>.Instance.CreateFlySoul(this, killerPlayer);
            }

            KillTipsConfig tipCfg = null;
            Dictionary<int, KillTipsConfig> tips = KillTipsConfig.Get();
            // Keeps the last tier whose StartCount the killer's streak reaches and stops at the
            // first tier it does not reach. This finds the highest tier only if the dictionary
            // lists tiers in ascending StartCount order. It runs after OnKill, so it reads the
            // killer's counters as OnKill left them.
            foreach (KeyValuePair<int, KillTipsConfig> kv in tips)
            {
                if (killerPlayer.DataModel.ContinuousKillCount >= kv.Value.StartCount)
                {
                    tipCfg = kv.Value;
                }
                else
                {
                    break;
                }
            }
            if (tipCfg != null)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(killerPlayer.PlayerName + killerPlayer.DataModel.KillCount, killerPlayer.PlayerName, PlayerName, tipCfg.Res, tipCfg.Sound);
                killerPlayer.DataModel.AddBattlePoint(tipCfg.Point, Vector3.zero);
            }

            List<GridCell> prop_listRes = new List<GridCell>();
            Singleton<SceneInterface>.Instance.GetStandRange(position, prop_listRes, GameConfig.KillDropPropRange);
            Singleton<SceneMgr>.Instance.CreateBeKilledProp(ID, prop_listRes, DataModel);

            // This is a battle-wide kill count, so only the very first kill of the battle gives
            // the first-blood bonus.
            Singleton<BattleDataModel>.Instance.KillCount += 1;
            if (Singleton<BattleDataModel>.Instance.KillCount == 1)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(killerPlayer.PlayerName + killerPlayer.DataModel.KillCount + "FB", killerPlayer.PlayerName, PlayerName, "z-diyidixue", "FB");
                killerPlayer.DataModel.AddBattlePoint((int)GameConfig.FirstBloodPoint, Vector3.zero);
            }
        }
        else
        {
            List<GridCell> prop_listRes = new List<GridCell>();
            Singleton<SceneInterface>.Instance.GetStandRange(position, prop_listRes, GameConfig.DeadDropPropRange);
            Singleton<SceneMgr>.Instance.CreatePointProp(ID, prop_listRes, DataModel);
        }
        // Gives every material of the model the dead shader. OnRelife later restores the normal
        // shader.
        for (int i = 0; i < materials.Count; i++)
        {
            materials[i].shader = deadShader;
        }

        // Each listed config ID plays its own death sound, and any other ID plays the default one.
        switch (DataModel.Cfg.Id)
        {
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
        Singleton<FxManager>.Instance.Add(modelContainerTF, "fx_beipaopaokunzhu_03", FxType.SelfDestroyAndDisable, 3);
        PlayAction("dead");

        // The agent is turned off while dead and turned back on in OnRelife.
        if (NavMeshAgent != null)
        {
            NavMeshAgent.enabled = false;
        }

        // The Hero gets the dead panel after a delay. Every other player comes back by itself
        // after RelifeTime.
        if (Type == UnitType.Hero)
        {
            delayTimeID = TimerHeap.AddTimer(GameConfig.ShowDeadPanelTime, 0, ShowDeadPanel);
        }
        else
        {
            delayTimeID = TimerHeap.AddTimer(GameConfig.RelifeTime, 0, DoRelife);
        }
    }
    void ShowDeadPanel()
    {
        TimerHeap.DelTimer(delayTimeID);
        if(!Singleton<BattleDataModel>.Instance.IsOver)
        {
            // Passes the time between birth and death rounded up, so 42.3 gives 43. The panel is
            // not shown once the battle is over.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DeadPanel,Mathf.CeilToInt(DataModel.DeadTime - DataModel.BirthTime));
        }
    }
    void DoRelife()
    {
        // No relife happens once the battle is over, so the unit stays dead.
        if (!Singleton<BattleDataModel>.Instance.IsOver)
        {
            OnRelife(DataModel.Cfg.Id);
        }
    }

    public virtual void OnRelife(int configID)
    {
        // Cancels both timers first, so neither a pending relife nor a pending SetDead can fire
        // after the unit is back.
        TimerHeap.DelTimer(delayTimeID);
        TimerHeap.DelTimer(dyingDelayTimeID);
        dyingDelayTimeID = 0;
        BHTreeData.ReLife();
        // The old config ID is kept before DataModel.ReLife runs, so a change of config can be
        // detected and the model swapped.
        int prevID = DataModel.Cfg.Id;
        DataModel.ReLife(configID);

        if (prevID != configID)
        {

            ChangeModel();
        }

        // Needed after ChangeModel too, since ChangeModel does not set any shader itself.
        for (int i = 0; i < materials.Count; i++)
        {
            materials[i].shader = normalShader;
        }

        // The int overload of Random.Range excludes its upper bound, so the index stays inside the
        // born cell list.
        int randomIndex = UnityEngine.Random.Range(0, Singleton<SceneInterface>.Instance.BornMapCellList.Count);
        position = Singleton<SceneInterface>.Instance.CellPosToVector3(Singleton<SceneInterface>.Instance.BornMapCellList[randomIndex].m_cellX,
            Singleton<SceneInterface>.Instance.BornMapCellList[randomIndex].m_cellZ);
        int cellX = 0;
        int cellZ = 0;
        // Reads the cell back from the new world position so the data model cell matches what
        // GetCell reports.
        Singleton<SceneInterface>.Instance.GetCell(position, ref cellX, ref cellZ);

        DataModel.CellX = cellX;
        DataModel.CellZ = cellZ;

        Singleton<FxManager>.Instance.Add(position, "fx_fuhuo", FxType.SelfDestroyAndDisable, 1);
        Singleton<BuffMgr>.Instance.AddBuff(ID, 2013, 0, 0, 0);

        PlayAction("idle");

        if (NavMeshAgent != null)
        {
            NavMeshAgent.enabled = true;
        }
        
    }

    protected void ChangeModel()
    {
        // Returns the current model to the pool before fetching the new one. The materials list
        // and animator are then rebuilt for the new model, using the same per-model cache as
        // LoadModel.
        base.ReturnResToPool();
        m_resName = DataModel.ModelName;
        _resModel = Singleton<GameResPool>.Instance.GetPlayerUnitRes(m_resName);
        AddResModelToContainer(DataModel.Cfg.Scale);
        if (!Singleton<PlayerMgr>.Instance.PlayerModelMats.TryGetValue(ResModel, out materials))
        {
            materials = new List<Material>(ResModel.GetComponentInChildren<SkinnedMeshRenderer>().materials);
            Singleton<PlayerMgr>.Instance.PlayerModelMats.Add(ResModel, materials);
        }

        animator = _resModel.GetComponent<Animator>();
    }

    public void SetStealth(bool beStealth,bool isSkill = false)
    {
        // The grass check in Update calls this without isSkill. While skill stealth is active,
        // those calls return here, so stealth from a skill lasts until the skill itself turns it
        // off. For example, (true, true) sets the latch, a later (false) call from Update does
        // nothing, and (false, true) clears the latch.
        if (isStealthSkill && !isSkill)
        {
            return;
        }
        isStealthSkill = (isSkill) ? beStealth : false;

        // Work is done only when the state changes, so calling this every frame with the same
        // value costs nothing.
        if (DataModel.IsStealth != beStealth)
        {
            DataModel.IsStealth = beStealth;
            if (beStealth)
            {
                // The Hero stays visible to itself as a half-transparent model with the stealth
                // shader. Other players hide their model and name label.
                if (DataModel.UnitType == UnitType.Hero)
                {
                    for (int i = 0; i < materials.Count; i++)
                    {
                        materials[i].shader = stealthShader;
                        Color c = materials[i].color;
                        c.a = 0.5f;
                        materials[i].color = c;
                    }
                }
                else
                {
                    ResModel.SetActive(false);
                    if (nameLblGo != null)
                    {
                        nameLblGo.SetActive(false);
                    }
                }

            }
            else
            {
                // Leaving stealth restores full opacity and the normal shader for the Hero, and
                // shows the model and label again for others.
                if (DataModel.UnitType == UnitType.Hero)
                {
                    for (int i = 0; i < materials.Count; i++)
                    {
                        materials[i].shader = normalShader;
                        Color c = materials[i].color;
                        c.a = 1;
                        materials[i].color = c;
                    }
                }
                else
                {
                    ResModel.SetActive(true);
                    if (nameLblGo != null)
                    {
                        nameLblGo.SetActive(true);
                    }
                }
            }
        }

    }

    public override void Dispose()
    {
        base.Dispose();
        // Only non-zero timer IDs are deleted, since 0 marks that no timer is pending.
        if (delayTimeID != 0)
        {
            TimerHeap.DelTimer(delayTimeID);
        }
        if (dyingDelayTimeID != 0)
        {
            TimerHeap.DelTimer(dyingDelayTimeID);
            dyingDelayTimeID = 0;
        }
        if (nameLblGo != null)
        {
            GameObject.DestroyImmediate(nameLblGo);
        }
        if (miniMapPointGo != null)
        {
            // Removes the marker under the same ID string it was requested with in Update.
            BattlePanel.Instance.RemoveMiniMapPoint(ID.ToString());
            miniMapPointGo = null;
            miniMapPointTF = null;
        }
        if(playerTopSpeedFxNode != null)
        {
            // Effects are marked dead here and not destroyed directly; the references are then
            // cleared.
            playerTopSpeedFxNode.IsDead = true;
            playerTopSpeedFxNode = null;
        }
        if(roleFx != null)
        {
            roleFx.IsDead = true;
            roleFx = null;
        }
    }

}

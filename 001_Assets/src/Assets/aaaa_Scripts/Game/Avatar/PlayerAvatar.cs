/*
 * Specializes the shared avatar for the human-controlled rider. On initialization it wires the
 * magnet to the avatar's physics, attributes and flags, then loads road attribute set 0 and stacks
 * the equipped role, snowboard and weapon bonuses onto it. Each frame OnUpdate re-copies those
 * attributes when physics reports a road that maps to a different attribute set, advances a
 * one-way camera-rail sequence driven by the versus manager's state, and retries a deferred weapon
 * upgrade. Attack targeting scans ghosts ahead of the player and records the chosen one in the
 * shared flags, which also gate weapon upgrades and tutorial pushes. Weapon equipping runs
 * InitWeapon, then InitAttackAction, and then removes the previous weapon's stat bonus before
 * adding the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAvatar : Avatar
{
    /// <summary>
    /// Signature of OnAvatarScoreAddEvent; it receives the points added in one OnAddPoints call,
    /// not the running score.
    /// </summary>
    public delegate void OnAvatarScoreAdd(int addedPoints);
    /// <summary>
    /// Threshold for the partial distance counters; when one passes it, OnIncreaseTravelledDistance
    /// calls the matching dispatcher, which zeroes that counter (the accident-free counter uses
    /// &gt;=, the others use &gt;).
    /// </summary>
    public const int DISPATCH_DISTANCE_EVENTS_DISTANCE = 50;
    /// <summary>
    /// Score bucket size: DispatchPointsEvent fires when an addition moves the score into a new
    /// multiple of 50.
    /// </summary>
    public const int DISPATCH_POINTS_EVENT_POINTS = 50;

    public PlayerAvatarEffects fxContainer;
    [HideInInspector]
    public PlayerAvatarMagnet magnet;
    
    public override bool IsPlayer
    {
        get
        {
            return true;
        }
    }

    public OnAvatarScoreAdd OnAvatarScoreAddEvent;

    private float autoAddDeltaTime;

    /// <summary>
    /// Objects parented under the player from outside; ReturnExternallyAttachedGameObjects detaches
    /// the ones still inside the player hierarchy on reset.
    /// </summary>
    List<GameObject> externallyAttachedGameObjects = new List<GameObject>();


    /// <summary>
    /// Last road index reported by physics, and the attribute-set index it mapped to; both start at
    /// -1 until InitAvatarVO sets them to 0.
    /// </summary>
    int lastRoadAvatarInd = -1;
    int lastRoadInd = -1;


    //上一次平台hit forward
    private Vector2[] oldRoadForwardArr = new Vector2[4];
    /// <summary>
    /// XZ point compared against the current ground hit in UpdateForward; ResetForawrd sets it, and
    /// every slot of oldRoadForwardArr, to (0,1).
    /// </summary>
    private Vector2 lastRoadHit;

    /// <summary>
    /// Magnet fields are assigned before magnet.Initialize is called, so that call already sees
    /// this avatar's physics, attributes and flags; InitAvatarVO runs last.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        magnet = GetComponent<PlayerAvatarMagnet>();
        magnet.player = this;
        magnet.physics = physics;
        magnet.attributes = attributes;
        magnet.flags = flags;



        RegisterUsedMaterialsInLightningManager();

        if (fxContainer)
            fxContainer.Initialize();
        

        magnet.Initialize();

        collisionBroadcaster.Initialize(this);

        //复制avatar
        InitAvatarVO();
    }

    /// <summary>
    /// Borrowed objects are detached and normal physics restored first; on a continue (newGame
    /// false) the player also gets the shield invulnerability window from attributes.
    /// </summary>
    protected override void OnReset(bool newGame)
    {
        ReturnExternallyAttachedGameObjects();

        magnet.Reset();

        //restore regular physics, and will be adjusted below if needed
        DisableRagdoll();

        if (!newGame)
        {
            flags.SetDamageInvulnerabilityTime(attributes.ShieldInvulnerabilityResetTime);
        }
        //更新高度信息
        ResetForawrd();
    }

    #region AVATAR VO
    private void InitAvatarVO()
    {

        // Starting from road 0 and set 0 means UpdateAvatarVO copies again only once physics
        // reports another road.
        lastRoadAvatarInd = 0;
        lastRoadInd = 0;
        CopyRoadAvatarVO(LevelRoad.instance.GetAvataraVO(lastRoadAvatarInd));

    }

    /// <summary>
    /// Two-level change check: only a new road index triggers a lookup, and only a different
    /// attribute-set index triggers a copy. Example: going from road 3 to road 4 where both map to
    /// set 1 updates lastRoadInd to 4 but copies nothing.
    /// </summary>
    private void UpdateAvatarVO()
    {
        // No road tracking happens until physics reports difficulty data.
        if (physics.HasDifficulty())
        {
            int newRoadInd = physics.GetRoadInd();
            if (lastRoadInd != newRoadInd)
            {
                lastRoadInd = newRoadInd;
                int newRoadAvatarInd = LevelRoad.instance.GetAvatarVOInd(lastRoadInd);
                if (newRoadAvatarInd != lastRoadAvatarInd)
                {
                    lastRoadAvatarInd = newRoadAvatarInd;

                    CopyRoadAvatarVO(LevelRoad.instance.GetAvataraVO(lastRoadAvatarInd));
                }
            }


        }
    }

    /// <summary>
    /// After the base copies the road's attribute set, the role, snowboard and weapon bonuses are
    /// applied on top of it in that order.
    /// </summary>
    protected override void CopyRoadAvatarVO(RoadAvatarAttributeVO vo)
    {
        base.CopyRoadAvatarVO(vo);

        //添加人物属性
        CopyAvatar();

        //添加滑板属性
        CopySnowboard();

        //添加武器
        CopyWeapon();

    }

    /// <summary>
    /// Picks one of the role's five level-table ids from its item level and adds that level's
    /// start-boost values and life to the attributes.
    /// </summary>
    private void CopyAvatar()
    {
        int id = GameDataManager.getVali(G_DataType.ROLE_DATA, false);
        DataRoleVO datarole = DataCenter.GetDataRole(id);
        int itemLevel = DataItemCenter.GetItemLevel(id);
        int[] levels = new int[] { datarole.level1Id, datarole.level2Id, datarole.level3Id, datarole.level4Id, datarole.level5Id };
        // Turns the 1-based item level into an index and clamps it. Level 3 gives index 2
        // (level3Id), level 0 or below gives level1Id, and level 7 gives level5Id.
        itemLevel = Mathf.Clamp(itemLevel - 1, 0, levels.Length - 1);
        itemLevel = levels[itemLevel];
        DataRoleLevelVO datarolelevel = DataCenter.GetDataRoleLevel(itemLevel);

        attributes.SpeedVersusStartAdd += datarolelevel.SpeedVersusStartAdd;
        attributes.SpeedVersusStartTime += datarolelevel.SpeedVersusStartTime;
        attributes.SpeedVersusStartAcc += datarolelevel.SpeedVersusStartAcc;
        attributes.lifeMax += datarolelevel.life;
    }

    /// <summary>
    /// Uses the same level lookup as CopyAvatar, for the equipped snowboard; the two engine
    /// multipliers are multiplied in and every other stat is added.
    /// </summary>
    private void CopySnowboard()
    {
        int id = GameDataManager.getVali(G_DataType.SNOWBOARD_DATA, false);
        DataSnowboardVO datasnowboard = DataCenter.GetDataSnowboard(id);
        int itemLevel = DataItemCenter.GetItemLevel(id);
        int[] levels = new int[] { datasnowboard.level1Id, datasnowboard.level2Id, datasnowboard.level3Id, datasnowboard.level4Id, datasnowboard.level5Id };
        itemLevel = Mathf.Clamp(itemLevel - 1, 0, levels.Length - 1);
        itemLevel = levels[itemLevel];
        DataSnowboardLevelVO datasnowboardlevel = DataCenter.GetDataSnowboardLevel(itemLevel);

        attributes.engineSpeedMul *= datasnowboardlevel.engineSpeedMul;
        attributes.engineAccMul *= datasnowboardlevel.engineAccMul;
        attributes.Acceleration += datasnowboardlevel.Acceleration;

        attributes.avatarSpeedMax += datasnowboardlevel.avatarSpeedMax;
        attributes.avatarSpeedMin += datasnowboardlevel.avatarSpeedMin;
        attributes.viewSpeedMax += datasnowboardlevel.viewSpeedMax;

        attributes.InputRotationSpeed += datasnowboardlevel.InputRotationSpeed;
        attributes.AvatarRotationSpeed += datasnowboardlevel.AvatarRotationSpeed;
        attributes.InputAvatarRotationSpeed += datasnowboardlevel.InputAvatarRotationSpeed;
        attributes.MaxAvatarFloorRotation += datasnowboardlevel.MaxAvatarFloorRotation;
        attributes.RoadRotationSpeed0 += datasnowboardlevel.RoadRotationSpeed0;
        attributes.RoadRotationSpeed1 += datasnowboardlevel.RoadRotationSpeed1;

        attributes.colliderDistance += datasnowboardlevel.colliderDistance;

    }

    /// <summary>
    /// appliedWeaponLevel is cleared first, so with no weapon (id 0 or below) InitWeaponEquip has
    /// nothing to subtract later. Otherwise the weapon level's attack and range are added and that
    /// level is remembered.
    /// </summary>
    private void CopyWeapon()
    {
        appliedWeaponLevel = null;
        int id = GameDataManager.getVali(G_DataType.EQUIP_WEAPON_DATA, false);
        if (id <= 0)
            return;
        int itemLevel = DataItemCenter.GetItemLevel(id);
        DataWeaponLevelVO dataweaponlevel = DataCenter.GetDataWeaponLevel(id, itemLevel);

        attributes.attackForce += dataweaponlevel.attack;
        attributes.attackWidth += dataweaponlevel.rangeW;
        attributes.attackHeight += dataweaponlevel.rangeH;
        appliedWeaponLevel = dataweaponlevel;
    }

    #endregion

    /// <summary>
    /// Per-frame order: road attributes, then the camera sequence, then hit handling, then any
    /// deferred weapon upgrade.
    /// </summary>
    protected override void OnUpdate()
    {
        //更新平台，复制属性
        UpdateAvatarVO();
        //更新电影镜头
        UpdateCameraMovie();
        //更新hit
        UpdateHit();
        //更新武器
        UpdateUpgradeWeapon();

    }

    //视角移动方式
    private enum VersusMovieType
    {
        None = 0,
        Start,
        Versus,
        End
    }
    /// <summary>
    /// Current camera-sequence stage. The code here only moves it forward (None, Start, Versus,
    /// End), so each rail prefab is instantiated at most once per component.
    /// </summary>
    private VersusMovieType versusMovieType = VersusMovieType.None;
    //更新镜头电影
    private void UpdateCameraMovie()
    {
        // Without a versus manager the sequence stays where it is.
        if (VersusMgr.instance == null)
            return;
        VersusState state = VersusMgr.instance.GetState();
        switch (versusMovieType)
        {
            case VersusMovieType.None:
                if (state == VersusState.start)
                {
                    GameObject.Instantiate(LevelRoad.instance.GetCameraAtt().startRail);
                    versusMovieType = VersusMovieType.Start;
                }
                break;
            case VersusMovieType.Start:
                if (state == VersusState.versus)
                {
                    versusMovieType = VersusMovieType.Versus;
                }
                break;
            case VersusMovieType.Versus:
                if (state == VersusState.end)
                {
                    // The end rail waits until the engine speed multiplier drops to zero or below;
                    // until then the stage stays Versus and this check repeats every frame.
                    if (flags.engineSpeedMultiplier <= 0)
                    {
                        GameObject.Instantiate(LevelRoad.instance.GetCameraAtt().endRail);
                        versusMovieType = VersusMovieType.End;
                    }
                }
                break;
            case VersusMovieType.End:
                break;
        }

    }

    protected override void OnUpdateFlags()
    {
        // The magnet is not updated while warping.
        if (avatarStateMachine.GetCurrentState() != ActionCode.Warp)
        {
            magnet.UpdateMagnet();
        }
    }

    /// <summary>
    /// Sprint, warp and grind counters are checked only while the avatar is in the matching state.
    /// The accident-free and vehicle dispatchers zero their counter only under an extra condition,
    /// so they may be called on every increase until that condition holds.
    /// </summary>
    protected override void OnIncreaseTravelledDistance(float amount)
    {
        if (flags.travelledDistanceSinceLastAccidentPartial >= DISPATCH_DISTANCE_EVENTS_DISTANCE)
            DispatchTravelledDistanceWithoutAccidentEvent();

        if (flags.travelledDistancePartial > DISPATCH_DISTANCE_EVENTS_DISTANCE)
            DispatchReachedDistanceEvent();

        switch (avatarStateMachine.GetCurrentState())
        {
            case ActionCode.Sprinting:
                if (flags.sprintingDistancePartial > DISPATCH_DISTANCE_EVENTS_DISTANCE)
                    DispatchSprintingDistanceEvent();
                break;

            case ActionCode.Warp:
                if (flags.warpDistancePartial > DISPATCH_DISTANCE_EVENTS_DISTANCE)
                    DispatchWarpDistanceEvent();
                break;

            case ActionCode.Grind:
                if (flags.grindDistancePartial > DISPATCH_DISTANCE_EVENTS_DISTANCE)
                    DispatchGrindDistanceEvent();
                break;
        }

        if (flags.vehicleDistancePartial > DISPATCH_DISTANCE_EVENTS_DISTANCE)
            DispatchVehicleDistanceEvent();

        if (flags.reaperCloseDistancePartial > DISPATCH_DISTANCE_EVENTS_DISTANCE)
            DispatchReaperCloseDistanceEvent();
    }

    protected override void OnAddSkullies(int amount, PickupLocationType skullyLocation)
    {
    }

    protected override void OnAddPoints(int amount)
    {
        // score already includes amount, so this compares the 50-point bucket before and after.
        // 140 to 160 gives 2 against 3 and fires; 160 to 190 gives 3 against 3 and does not.
        if ((flags.score - amount) / DISPATCH_POINTS_EVENT_POINTS != flags.score / DISPATCH_POINTS_EVENT_POINTS)
            DispatchPointsEvent();

        if (OnAvatarScoreAddEvent != null)
            OnAvatarScoreAddEvent(amount);

    }

    //---------- GAME DISPATCHERS

    public void DispatchPointsEvent() { }

    public void DispatchPlayerIsDead()
    {

    }

    public void DispatchPlayerRespawn()
    {
    }

    public void DispatchReachedDistanceEvent()
    {
        flags.travelledDistancePartial = 0f;
    }

    public void DispatchTravelledDistanceWithoutAccidentEvent()
    {
        // The counter is zeroed only once more than 1 unit has been covered since the last
        // accident.
        if (flags.travelledDistanceSinceLastAccident > 1f)
            flags.travelledDistanceSinceLastAccidentPartial = 0f;
    }

    public void DispatchGrindDistanceEvent()
    {
        flags.grindDistancePartial = 0f;
    }

    public void DispatchWarpDistanceEvent()
    {
        flags.warpDistancePartial = 0f;
    }

    public void DispatchSprintingDistanceEvent()
    {
        flags.sprintingDistancePartial = 0f;
    }

    public void DispatchVehicleDistanceEvent()
    {
        // The counter is zeroed only while a vehicle is active and its total distance exceeds 1.
        if (ActiveVehicle != null && flags.vehicleDistance > 1f)
            flags.vehicleDistancePartial = 0f;
    }

    public void DispatchReaperCloseDistanceEvent()
    {
        flags.reaperCloseDistancePartial = 0f;
    }

    protected override void OnVehicleEquipped(Vehicle vehicle, Vehicle previousVehicle)
    {
    }


    /// <summary>
    /// Every hit clears side-impact speed and grants 0.5 s of side-impact invulnerability. Sound
    /// and smack happen only outside the Die state, and a diamond NPC is collected and returned to
    /// its pool in either case.
    /// </summary>
    protected override void OnAvatarHitAvatar(Avatar otherAvatar)
    {
        bool inCoolDownPhaseOfDeath = avatarStateMachine.GetCurrentState() == ActionCode.Die;

        flags.sideImpactSpeed = 0;
        flags.sideImpactInvulnerabilityTime = 0.5f;

        if (!inCoolDownPhaseOfDeath)
        {
            SndIdInGame[] randomHitSound = new SndIdInGame[]
            {
                SndIdInGame.HIT_NPC_01, SndIdInGame.HIT_NPC_02
            };

            // Random.Range with int bounds excludes the upper bound, so the index is 0 or 1.
            SoundManager.Instance.PlayFx(randomHitSound[Random.Range(0, randomHitSound.Length)]);

            flags.SmackedNpc(GetSmackDirection(otherAvatar.trans));
        }

        if(otherAvatar is NpcAvatar){
            NpcAvatar npc = otherAvatar as NpcAvatar;
            if(npc.npcType == NpcType.NpcDiamond){
                SoundManager.Instance.PlayFx(SndIdInGame.NPC_PICK_DIAMOND);
                
                NpcOnCamera.instance.GetItem(otherAvatar.trans.position);
                NpcPool.Instance.ReturnNpc(npc);
            }
        }

    }

    private void RegisterUsedMaterialsInLightningManager()
    {
        Renderer[] renderers = trans.gameObject.GetComponentsInChildren<Renderer>(true);
    }

    public void AddExternallyAttachedGameObjects(GameObject go)
    {
        externallyAttachedGameObjects.Add(go);
    }

    /// <summary>
    /// Only objects that still exist and are still below the player get unparented; destroyed or
    /// already moved ones are skipped, and the list is cleared either way.
    /// </summary>
    public void ReturnExternallyAttachedGameObjects()
    {
        for (int i = 0; i < externallyAttachedGameObjects.Count; i++)
        {
            GameObject go = externallyAttachedGameObjects[i];
            
            if (go && IsInPlayerHierachy(go))
                go.transform.parent = null;
        }
        
        externallyAttachedGameObjects.Clear();
    }

    /// <summary>
    /// The walk starts at the object's parent, so the player's own object is not counted as inside
    /// its hierarchy.
    /// </summary>
    private bool IsInPlayerHierachy(GameObject go)
    {
        Transform trans = go.transform.parent;
        while (trans != null)
        {
            if (trans == this.trans)
                return true;
            
            trans = trans.parent;
        }
        
        return false;
    }
    
    public void EnableRagdoll()
    {

        // Global time runs at 1.35 while ragdolled; DisableRagdoll sets it back to 1, and OnReset
        // calls DisableRagdoll.
        Time.timeScale = 1.35f;
        physics.DisableCharController();
        avatarAnimation.EnterDeadState();
    }

    public void DisableRagdoll()
    {
        
        Time.timeScale = 1f;
        avatarAnimation.ExitDeadState();
        physics.EnableCharController();
    }

    #region public methods

    public bool HasDifficultyVO()
    {
        return physics.HasDifficulty();
    }

    #endregion


    /// <summary>
    /// With auto road rotation, input is only scaled and forward is left untouched. With no
    /// steering, the flat heading turns toward the given forward by at most road speed × deltaTime
    /// degrees (90 at 0.02 s gives 1.8°). With steering, forward takes the player's current
    /// heading. Only x and z are written, so y is kept.
    /// </summary>
    public override void GetAvatarInputTargetRotation(ref float hor, ref Vector3 forward)
    {
        hor = avatarInput.HorizontalRotation;
        if (flags.isAutoRoadRot)
        {
            hor *= attributes.ShiftSpeedControlMul;
            return;
        }
        if (hor == 0)
        {
            Vector3 rotForward = forward;
            // Both directions are flattened to the XZ plane before LookRotation, so slope does not
            // affect the turn.
            rotForward.y = 0;
            rotForward.Normalize();
            Quaternion avatarQuat = Quaternion.LookRotation(rotForward);
            rotForward = trans.forward;
            rotForward.y = 0;
            rotForward.Normalize();
            avatarQuat = Quaternion.RotateTowards(Quaternion.LookRotation(rotForward), avatarQuat, GetRoadRotationSpeed() * Time.deltaTime);
            rotForward = avatarQuat * Vector3.forward;
            forward.x = rotForward.x;
            forward.z = rotForward.z;
        }
        else
        {
            forward.x = trans.forward.x;
            forward.z = trans.forward.z;
        }
    }

    /// <summary>
    /// Index 1 selects RoadRotationSpeed1; any other value, including 0, falls back to
    /// RoadRotationSpeed0.
    /// </summary>
    private float GetRoadRotationSpeed()
    {
        switch (flags.roadRotationSpeedIndex)
        {
            case 1:
                return attributes.RoadRotationSpeed1;
            default:
                break;
        }
        return attributes.RoadRotationSpeed0;
    }

    private void UpdateForward()
    {
        if (physics.lastChunkBelowHitInfo.chunk != null)
        {
            Vector3 newRoadHit = physics.lastChunkBelowHitInfo.hitPoint;
            // The history changes only when the ground hit lies more than 8 units from lastRoadHit
            // in the XZ plane.
            if (Vector2.Distance(lastRoadHit, new Vector2(newRoadHit.x, newRoadHit.z)) > 8f)
            {
                newRoadHit = physics.lastChunkBelowHitInfo.hitForward;
                for (int i = 1; i < oldRoadForwardArr.Length; i++)
                {
                    oldRoadForwardArr[i].x = oldRoadForwardArr[i - 1].x;
                    oldRoadForwardArr[i].y = oldRoadForwardArr[i - 1].y;
                }

                // Slot 0 takes the latest road forward, with its z stored in the Vector2's y.
                oldRoadForwardArr[0].x = newRoadHit.x;
                oldRoadForwardArr[0].y = newRoadHit.z;
            }
        }
    }

    /// <summary>
    /// (0,1) in XZ points along +Z.
    /// </summary>
    private void ResetForawrd()
    {
        for (int i = 0; i < oldRoadForwardArr.Length; i++)
        {
            oldRoadForwardArr[i].x = 0;
            oldRoadForwardArr[i].y = 1;
        }

        lastRoadHit.x = 0;
        lastRoadHit.y = 1;
    }

    public override void SetEffectSite(bool isLeftVal)
    {
        BorderEffect.instanc.SetEffectSite(isLeftVal);
    }

    public override void PlayEffect(bool isPlay)
    {
        BorderEffect.instanc.PlayEffect(isPlay);
    }

    /// <summary>
    /// After the base handling, the level road is marked as ended and the follow camera switches to
    /// its versus-end setting.
    /// </summary>
    protected override void OnVersusEnd()
    {
        base.OnVersusEnd();
        //对决结束  镜头拉回设置
        LevelMgr.instance.levelFlags.isLevelRoadEnd = true;
        CameraFollowPlayer.Instance.SetCameraVersusEnd();
    }



    private void UpdateHit()
    {
    }

    protected override void SetViewAttackTarget(bool isShow, Vector3 vec)
    {
        base.SetViewAttackTarget(isShow, vec);
        PortMgr.portUI.GameViewSetAttackTarget(isShow, vec);
     }

    /// <summary>
    /// Ghosts are scanned in manager order, and the first one that is running, not hurt or tripped,
    /// and inside the attack rectangle along the road forward is locked as hitType Allow with its
    /// index. While sprinting, the scan stops at the first such ghost and falls through to clearing
    /// the target.
    /// </summary>
    protected override void CheckAttackAvatar()
    {
        base.CheckAttackAvatar();

        ActionCode hornowState = avatarStateMachine.GetCurrentState();
        TrackChunkHitInfo hitInfo = physics.lastChunkBelowHitInfo;

        //检查前方ghost
        int ghostCount = GhostManager.Instance.GetGhostCount();
        GhostAvatar ghostAvatar;
        float dis;
        for (int ghostInd = 0; ghostInd < ghostCount; ghostInd++)
        {
            ghostAvatar = GhostManager.Instance.GetAvatar(ghostInd);
            if (ghostAvatar.avatarStateMachine.GetCurrentState() == ActionCode.Run
                && ghostAvatar.flags.hitType != AvatarHitType.Hurt
                && ghostAvatar.flags.hitType != AvatarHitType.Trip)
            {
                dis = Vector3.Distance(trans.position, ghostAvatar.trans.position);
                if (hornowState == ActionCode.Sprinting)
                {
                    break;
                }
                else
                {
                    if (CheckAttackRect(hitInfo.hitForward, ghostAvatar.trans.position - trans.position))
                    {
                        //教学时，有ghost锁定
                        if (flags.isTeach && !flags.teachAllowGhostLock)
                        {
                            // In a tutorial that disallows ghost lock, this returns before
                            // touching hitType, so the previous target state stays.
                            return;
                        }

                        flags.hitType = AvatarHitType.Allow;
                        flags.hitAvatarIndex = ghostAvatar.avatarInd;

                        //显示瞄准目标
                        SetViewAttackTarget(ghostAvatar.trans.position);

                        //教学锁定时
                        if (flags.isTeach && flags.teachGhostPushId > 0)
                        {
                            PortMgr.portUI.StartPush(flags.teachGhostPushId);
                        }

                        return;
                    }
                }
            }
        }

        //没有avatar时
        flags.hitType = AvatarHitType.None;

        //不显示瞄准目标
        SetViewAttackTarget();

    }

    /// <summary>
    /// Set when UpgradeWeapon is called mid-attack; UpdateUpgradeWeapon then retries every frame
    /// until hitType is None or Allow.
    /// </summary>
    bool waitUpgradeWeapon = false;
    /// <summary>
    /// Weapon level whose stats are currently added into attributes; null when none is.
    /// </summary>
    private DataWeaponLevelVO appliedWeaponLevel;

    /// <summary>
    /// 初始化武器
    /// </summary>
    public void InitWeapon()
    {
        // With id 0 the current weapon object is kept as it is.
        int id = GameDataManager.getVali(G_DataType.EQUIP_WEAPON_DATA, false);
        if (id == 0)
            return;

        //移除武器
        if (weapon != null)
        {
            GameObject.Destroy(weapon.gameObject);
        }

        weapon = CharBuilder.Instance.BuildWeapon(id, weaponRightParent);
    }

    /// <summary>
    /// 初始化攻击
    /// </summary>
    public void InitAttackAction()
    {
        int id = GameDataManager.getVali(G_DataType.EQUIP_WEAPON_DATA, false);

        if (id == 0)
            return;

        AttackType type = GetAttackType();
        attackAction = CreatAttack(type);

        attackAction.InitAttack(this);
    }

    /// <summary>
    /// Only AttackShield yields a shield attack; every other value, including None, falls back to a
    /// stick attack.
    /// </summary>
    private IAttack CreatAttack(AttackType attackType)
    {
        switch (attackType)
        {
            case AttackType.None:
                break;

            case AttackType.AttackStick:
                return new AttackStick();

            case AttackType.AttackShield:
                return new AttackShield();

            default:
                break;
        }
        return new AttackStick();
    }

    //获取攻击方式
    private AttackType GetAttackType()
    {
        int id = GameDataManager.getVali(G_DataType.EQUIP_WEAPON_DATA, false);
        // Ids 1112 and 1113 select the shield attack; every other id uses the stick.
        if (id == 1112 || id == 1113)
            return AttackType.AttackShield;
        return AttackType.AttackStick;
    }

    /// <summary>
    /// 商店购买武器完成
    /// </summary>
    /// <param name="isBuy"></param>
    public void BuyWeaponComplete(bool isBuy)
    {
        if (isBuy)
        {
            //武器安装
            InitWeaponEquip();

            //攻击开始
            AttackStart();
        }
    }

    /// <summary>
    /// 武器安装
    /// </summary>
    public void InitWeaponEquip()
    {
        //1 武器准备
        InitWeapon();

        //2 攻击方式
        InitAttackAction();

        //3 参数设置
        if (appliedWeaponLevel != null)
        {
            // Removing the previous weapon's bonus before CopyWeapon adds the current one keeps
            // repeated equips from stacking attack and range.
            attributes.attackForce -= appliedWeaponLevel.attack;
            attributes.attackWidth -= appliedWeaponLevel.rangeW;
            attributes.attackHeight -= appliedWeaponLevel.rangeH;
        }
        CopyWeapon();
    }



    /// <summary>
    /// 皮肤升级时调用
    /// </summary>
    public void UpgradeWeapon()
    {
        // An upgrade applies only outside an attack (hitType None or Allow); otherwise it is
        // deferred to UpdateUpgradeWeapon.
        if (flags.hitType == AvatarHitType.None || flags.hitType == AvatarHitType.Allow)
        {
            //可以升级
            waitUpgradeWeapon = false;

            //武器安装
            InitWeaponEquip();

            //显示对应武器状态
            SetWeapon(false);
        }
        else
        {
            //不可升级，等待
            waitUpgradeWeapon = true;
        }

    }

    private void UpdateUpgradeWeapon()
    {
        if (waitUpgradeWeapon)
        {
            UpgradeWeapon();
        }
    }

    protected override void AttackFirstStart()
    {
        base.AttackFirstStart();
        CheckAttackPush();
    }

    protected override void AttackAgainStart()
    {
        base.AttackAgainStart();
        CheckAttackPush();
    }

    /// <summary>
    /// In a tutorial with a positive attack count, teachAttackStart is cleared on the first attack
    /// start. From then on each attack start pushes once hitCount reaches the count; for example,
    /// after CallPushSetAttack(3, id) the push fires once hitCount is 3 or more.
    /// </summary>
    private void CheckAttackPush()
    {
        //教学时
        if (flags.isTeach && flags.teachAttackCount > 0)
        {
            flags.teachAttackStart = false;
        }

        //教学时
        if (flags.isTeach && !flags.teachAttackStart && flags.teachAttackPushId > 0)
        {
            if (flags.hitCount >= flags.teachAttackCount)
            {
                PortMgr.portUI.StartPush(flags.teachAttackPushId);
            }
        }
    }

    #region 教学用接口
    //-------create to push set teach----------------------------------//

    /// <summary>
    /// 教学状态
    /// </summary>
    /// <param name="isTeach"></param>
    public void CallPushSetTeach(bool isTeach)
    {
        flags.isTeach = isTeach;
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    /// <param name="isPause"></param>
    public void CallPushSetPause(bool isPause)
    {
        PauseManager.Instance.SetPause(isPause);
    }

    /// <summary>
    /// lock ghost
    /// </summary>
    /// <param name="lockPushId"></param>
    public void CallPushSetLockGhost(int lockPushId)
    {
        flags.teachGhostPushId = lockPushId;
    }

    /// <summary>
    /// 教学中 允许ghostlock
    /// </summary>
    /// <param name="bln"></param>
    public void CallPushSetTeachAllowGhostLock(bool bln)
    {
        flags.teachAllowGhostLock = bln;
    }

    /// <summary>
    /// hit level poster push
    /// </summary>
    /// <param name="hitPushId"></param>
    public void CallPushSetHitPush(int hitPushId)
    {
        flags.teachChangePushId = hitPushId;
    }

    /// <summary>
    /// 攻击教学
    /// </summary>
    /// <param name="attackCount"></param>
    public void CallPushSetAttack(int attackCount, int attackPushId)
    {
        flags.teachAttackCount = attackCount;
        flags.teachAttackPushId = attackPushId;
        flags.teachAttackStart = true;
    }
    /// <summary>
    /// 武器试用
    /// </summary>
    /// <param name="weaponId"></param>
    public void CallPushTryWeapon(int weaponId)
    {
        // Writes the trial weapon into the equip slot, so later reads of EQUIP_WEAPON_DATA return
        // it, then re-equips.
        GameDataManager.setVal(G_DataType.EQUIP_WEAPON_DATA, weaponId);
        InitWeaponEquip();
    }
    #endregion
}

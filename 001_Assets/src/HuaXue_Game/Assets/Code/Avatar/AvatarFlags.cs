/*
 * Holds the running state of one avatar and keeps it moving from frame to frame. Reset clears it
 * in three tiers: a new game clears everything, a new life clears the death and per-life counters,
 * and every call clears hits, timers, shift and rail, vehicle, portal and warp flags. UpdateFlags
 * counts the timers down and ends speed-ups, speed-downs and warps when they run out. It then
 * tracks floor and air time before updating the race state, the shift angle and the border flag.
 * The hit methods raise flags that the matching Handled methods clear. Reset and UpdateFlags read
 * avatar, physics and attributes, so those must be assigned before either is called.
 */
using UnityEngine;

/// <summary>
/// The running state of one avatar (player, ghost or npc): race progress, counters, timers and the "hit" flags that
/// items and collisions raise for the state machine's events. Avatar.Update calls UpdateFlags once a frame.
/// </summary>
public class AvatarFlags : MonoBehaviour
{
    // a side impact speed fades out at this rate (units per second)
    private const float SIDE_IMPACT_SPEED_FADE = 4f;

    /// <summary>
    /// These three references are not assigned in this class. Reset needs attributes, UpdateFlags
    /// needs physics and attributes, and the warp code reaches avatar.
    /// </summary>
    [HideInInspector]
    public Avatar avatar;
    [HideInInspector]
    public AvatarPhysics physics;
    [HideInInspector]
    public AvatarAttributes attributes;

    public int updateFrame = 0;

    #region Race
    /// <summary>
    /// UpdateVersus moves this from start to versus once VersusMgr reports versus. Any state other
    /// than start or versus counts as the race being over.
    /// </summary>
    public VersusState versusState = VersusState.start;
    public int levelRoundCount = 0;
    public int rankingCurr = 0;
    public int rankingTotal = 0;

    // speed multipliers: engine (npc speed schedule, braking at the end of the race) and ghost route
    public float engineSpeedMultiplier = 1f;
    public float ghostSpeedMultiplier = 1f;

    public SpeedUpType speedUpType = SpeedUpType.NONE;
    public SpeedDownType speedDownType = SpeedDownType.NONE;
    /// <summary>
    /// Seconds left on the current speed-up or speed-down. They are set only through SetSpeedUp and
    /// SetSpeedDown, and count down only while their type is not NONE.
    /// </summary>
    private float speedUpTime = 0f;
    private float speedDownTime = 0f;
    #endregion

    #region Distances
    /// <summary>
    /// Reset never clears travelledInitDistance, rankingTotal or lastChunkCount.
    /// </summary>
    public float travelledInitDistance = 0f;
    public float travelledDistance = 0f;
    public float travelledDistancePartial = 0f;
    public float travelledDistanceInCurrentLife = 0f;
    public float travelledDistanceSinceLastAccident = 0f;
    public float travelledDistanceSinceLastAccidentPartial = 0f;
    public float sprintingDistance = 0f;
    public float sprintingDistancePartial = 0f;
    public float warpDistance = 0f;
    public float warpDistancePartial = 0f;
    public float grindDistance = 0f;
    public float grindDistancePartial = 0f;
    public float vehicleDistance = 0f;
    public float vehicleDistancePartial = 0f;
    public float reaperCloseDistance = 0f;
    public float reaperCloseDistancePartial = 0f;
    public int lastChunkCount = 0;
    #endregion

    #region Score and pickups
    public int score = 0;
    public int collectedCoins = 0;
    public int collectedCoinsCombo = 0;
    public int collectedCoinsPortal = 0;
    public float lastCollectedCoinsTime = 0f;
    public int collectedBucks = 0;
    public int collectedShields = 0;
    public int hitedPenguins = 0;
    public int hitedPenguinsCombo = 0;
    public float lastHitPenguinsTime = 0f;
    public int killGhostCount = 0;
    public BaseItem lastItemHit = null;
    public float lastItemHitTime = 0f;
    #endregion

    #region Life, energy and fuel
    /// <summary>
    /// Filled to attributes.lifeMax on a new game and again by Resurrected.
    /// </summary>
    public int life = 0;
    public float energy = 0f;
    public bool energyStop = false;
    public int phoneCost = 0;
    public float nitroFuel = 0f;
    public float adrenaline = 0f;
    public float adrenalineTime = 0f;
    public float adrenalineTimePartial = 0f;
    #endregion

    #region Attack
    public AvatarHitType hitType = AvatarHitType.None;
    public int hitCount = 0;
    public int hitAvatarIndex = -1;     // -1: the player, >= 0: a ghost
    public float hitEndTime = 0f;
    public float avatarWeaponHideTime = 0f;
    #endregion

    #region Teaching (set by the tutorial pushes)
    public bool isTeach = false;
    public bool teachAllowGhostLock = false;
    public bool teachAttackStart = false;
    public int teachAttackCount = 0;
    public int teachAttackPushId = 0;
    public int teachChangePushId = 0;
    public int teachGhostPushId = 0;
    #endregion

    #region Death
    public AvatarDeathType deathType = AvatarDeathType.None;
    public float deadTime = 0f;
    public TrackChunk killedOnChunk = null;
    public bool resurrected = false;
    public int numberOfUsedResurrects = 0;
    public int usedShieldsSinceLastDead = 0;
    public int usedSafetySpringsSinceLastDead = 0;
    public int usedLuckyBreaksSinceLastDead = 0;
    public bool useSafetySpring = false;
    public bool touchedByLava = false;
    public bool touchedByAcid = false;
    public Vector3 ragdollImpactForce = Vector3.zero;
    public Vector3 ragdollImpactAngularVelocity = Vector3.zero;
    public float deathCamVerticalInitialDistance = 0f;
    #endregion

    #region Invulnerability and impacts
    public float damageInvulnerabilityTime = 0f;
    /// <summary>
    /// Signed value from SmackedNpc that fades at SIDE_IMPACT_SPEED_FADE per second. For example, 2
    /// reaches 0 after 0.5 seconds whatever its sign.
    /// </summary>
    public float sideImpactSpeed = 0f;
    public float sideImpactInvulnerabilityTime = 0f;
    public float hitRecoveryTime = 0f;
    #endregion

    #region Movement
    public float airTime = 0f;
    public float lastOnFloorTime = 0f;
    public TrackChunk lastOnFloorChunk = null;
    public Vector3 jumpFromPosition = Vector3.zero;
    public float hitWallStateTime = 0f;
    public float hitWallBounceDirection = 0f;
    public float brakingTime = 0f;
    public float brakingDirection = 0f;
    public float sprintingTimer = 0f;
    public float verticalElasticityTime = 0f;
    public float verticalElasticityTime2 = 0f;

    // shifting: the body turns towards shiftAngle while the avatar crosses a shift item
    public float shiftAngle = 0f;
    public Quaternion shiftQuat = Quaternion.identity;
    public bool isAutoRoadRot = false;
    /// <summary>
    /// Target of the shift turn, set by SetShiftRot. UpdateShift eases shiftAngle towards it.
    /// </summary>
    private float shiftAngleTarget = 0f;

    public int roadRotationSpeedIndex = 0;

    // the avatar slides along the border of the track
    public bool avatarBorder = false;
    #endregion

    #region Rail, vehicle, portal, warp, accelerator
    public bool railHit = false;
    public Transform railTransform = null;
    public Spline railHitSpline = null;
    public float railHitDisFromMountPoint = 0f;
    public float railHitTotalDistance = 0f;
    public float railHitRailMeshSizeDiv2 = 0f;

    public bool vehicleHit = false;
    public VehicleType vehicleHitVehicleType = VehicleType.NONE;
    public Vehicle vehicleHitVehicle = null;
    public int vehicleId = 0;
    public NpcType vehicleNpcType = NpcType.NONE;

    public bool portalEnterHit = false;
    public bool portalExitHit = false;
    public float portalTime = 0f;

    public bool warpHit = false;
    public bool isWarp = false;
    public bool exitWarp = false;
    public float warpTime = 0f;
    /// <summary>
    /// Remembers whether this warp replaced the avatar with the bolt, so EndWarp calls RemoveBolt
    /// only for a bolt it showed.
    /// </summary>
    private bool warpWithBolt = false;

    public float acceleratorTime = 0f;
    #endregion

    #region Reset
    /// <summary>
    /// Passing newGame also runs the newLife block. A new life without a new game keeps the score,
    /// the distances, life, energy and fuel.
    /// </summary>
    public void Reset(bool newGame, bool newLife)
    {
        if (newGame)
        {
            versusState = VersusState.start;
            levelRoundCount = 0;
            rankingCurr = 0;
            engineSpeedMultiplier = 1f;
            ghostSpeedMultiplier = 1f;

            travelledDistance = 0f;
            travelledDistancePartial = 0f;
            travelledDistanceSinceLastAccident = 0f;
            travelledDistanceSinceLastAccidentPartial = 0f;
            sprintingDistance = sprintingDistancePartial = 0f;
            warpDistance = warpDistancePartial = 0f;
            grindDistance = grindDistancePartial = 0f;
            vehicleDistance = vehicleDistancePartial = 0f;
            reaperCloseDistance = reaperCloseDistancePartial = 0f;

            score = 0;
            collectedCoins = collectedCoinsCombo = collectedCoinsPortal = 0;
            lastCollectedCoinsTime = 0f;
            collectedBucks = collectedShields = 0;
            hitedPenguins = hitedPenguinsCombo = 0;
            lastHitPenguinsTime = 0f;
            killGhostCount = 0;

            // Life and energy start full from the attributes, so attributes must be set before a
            // new game.
            life = attributes.lifeMax;
            energy = attributes.energyMax;
            energyStop = false;
            phoneCost = 0;
            nitroFuel = 0f;
            adrenaline = adrenalineTime = adrenalineTimePartial = 0f;

            resurrected = false;
            numberOfUsedResurrects = 0;

            ResetRoadRotation();
        }

        if (newGame || newLife)
        {
            travelledDistanceInCurrentLife = 0f;
            deathType = AvatarDeathType.None;
            deadTime = 0f;
            killedOnChunk = null;
            usedShieldsSinceLastDead = 0;
            usedSafetySpringsSinceLastDead = 0;
            usedLuckyBreaksSinceLastDead = 0;
            useSafetySpring = false;
            touchedByLava = false;
            touchedByAcid = false;
            ragdollImpactForce = Vector3.zero;
            ragdollImpactAngularVelocity = Vector3.zero;
        }

        hitType = AvatarHitType.None;
        hitCount = 0;
        hitEndTime = 0f;
        avatarWeaponHideTime = 0f;

        speedUpType = SpeedUpType.NONE;
        speedUpTime = 0f;
        speedDownType = SpeedDownType.NONE;
        speedDownTime = 0f;

        damageInvulnerabilityTime = 0f;
        sideImpactSpeed = 0f;
        sideImpactInvulnerabilityTime = 0f;
        hitRecoveryTime = 0f;

        airTime = 0f;
        // Set to the current time rather than 0, so the time since the last floor contact starts
        // at zero after a reset.
        lastOnFloorTime = Time.time;
        hitWallStateTime = 0f;
        brakingTime = 0f;
        sprintingTimer = 0f;
        portalTime = 0f;
        lastItemHit = null;

        shiftAngle = shiftAngleTarget = 0f;
        shiftQuat = Quaternion.identity;
        isAutoRoadRot = false;
        avatarBorder = false;

        railHit = false;
        // Clears the vehicle flag and the vehicle reference but leaves vehicleHitVehicleType as it
        // was.
        VehicleHitHandled();
        portalEnterHit = false;
        portalExitHit = false;
        // Removes a bolt that is still shown. exitWarp is cleared afterwards so that a reset is
        // not read as a warp that just ended.
        EndWarp();
        exitWarp = false;
        acceleratorTime = 0f;
    }

    // after a resurrection the avatar goes on with a full life
    public void Resurrected()
    {
        life = attributes.lifeMax;
        deathType = AvatarDeathType.None;
        deadTime = 0f;
    }

    // the avatar was put somewhere else on the track
    public void PositionWasResetted()
    {
        airTime = 0f;
        lastOnFloorTime = Time.time;
        // The new position becomes the jump origin, and the fade-out of a side impact does not
        // carry over.
        jumpFromPosition = avatar.trans.position;
        sideImpactSpeed = 0f;
        railHit = false;
    }

    // reads the road rotation speed chosen in the options
    public void ResetRoadRotation()
    {
        roadRotationSpeedIndex = DataItemCenter.GetRoadRotationSpeedIndex();
    }
    #endregion

    #region Update
    /// <summary>
    /// Timers are counted down first, then floor and air time are tracked. UpdateVersus,
    /// UpdateShift and UpdateBorder run last, in that order.
    /// </summary>
    public void UpdateFlags(float dt)
    {
        // Each timer is clamped at 0 so it never goes negative. For example, 0.01 left with dt
        // 0.02 gives 0, not -0.01.
        damageInvulnerabilityTime = Mathf.Max(0f, damageInvulnerabilityTime - dt);
        sideImpactInvulnerabilityTime = Mathf.Max(0f, sideImpactInvulnerabilityTime - dt);
        hitRecoveryTime = Mathf.Max(0f, hitRecoveryTime - dt);
        hitEndTime = Mathf.Max(0f, hitEndTime - dt);
        acceleratorTime = Mathf.Max(0f, acceleratorTime - dt);
        sideImpactSpeed = Mathf.MoveTowards(sideImpactSpeed, 0f, SIDE_IMPACT_SPEED_FADE * dt);

        // the weapon is put away a while after an attack
        if (avatarWeaponHideTime > 0f)
        {
            // The weapon is hidden exactly once, on the frame the time runs out, and the time is
            // then pinned at 0.
            avatarWeaponHideTime -= dt;
            if (avatarWeaponHideTime <= 0f)
            {
                avatarWeaponHideTime = 0f;
                avatar.SetWeapon(false);
            }
        }

        if (speedUpType != SpeedUpType.NONE)
        {
            // When the time runs out, SetSpeedUp(NONE) also zeroes the leftover time. With 0.1
            // left and dt 0.15, it ends this frame.
            speedUpTime -= dt;
            if (speedUpTime <= 0f)
            {
                SetSpeedUp(SpeedUpType.NONE, 0f);
            }
        }

        if (speedDownType != SpeedDownType.NONE)
        {
            speedDownTime -= dt;
            if (speedDownTime <= 0f)
            {
                SetSpeedDown(SpeedDownType.NONE, 0f);
            }
        }

        if (isWarp)
        {
            // When a warp runs out, EndWarp removes the bolt and exitWarp is raised. exitWarp
            // stays true until WarpHit or Reset clears it.
            warpTime -= dt;
            if (warpTime <= 0f)
            {
                EndWarp();
                exitWarp = true;
            }
        }

        // On the floor, airTime resets and the floor time is refreshed. In the air, airTime grows
        // by dt each frame.
        if (physics.IsOnFloor())
        {
            airTime = 0f;
            lastOnFloorTime = Time.time;
            // Keeps the last chunk that was known when physics reports no chunk below.
            if (physics.lastChunkBelowHitInfo.chunk != null)
            {
                lastOnFloorChunk = physics.lastChunkBelowHitInfo.chunk;
            }
        }
        else
        {
            airTime += dt;
        }

        UpdateVersus(dt);
        UpdateShift(dt);
        UpdateBorder();
    }

    private void UpdateVersus(float dt)
    {
        if (versusState == VersusState.start)
        {
            // Waits in start while there is no VersusMgr or it is not yet in versus.
            if (VersusMgr.instance && VersusMgr.instance.GetState() == VersusState.versus)
            {
                versusState = VersusState.versus;
            }
        }
        else if (versusState == VersusState.versus)
        {
            // energy drains while racing
            if (!energyStop && energy > 0f)
            {
                // Energy only drains while energyStop is false, and it stops at 0. With energyMax
                // 100 and energyLoseSpeed 8, it runs out after 12.5 seconds.
                energy = Mathf.Max(0f, energy - attributes.energyLoseSpeed * dt);
            }
        }
        else
        {
            // the race is over: the engine fades out in VersusEndTime seconds
            if (attributes.VersusEndTime > 0f)
            {
                // The step is dt / VersusEndTime, so the multiplier goes from 1 to 0 in
                // VersusEndTime seconds. With 1 second and dt 0.02, that takes 50 frames.
                engineSpeedMultiplier = Mathf.MoveTowards(engineSpeedMultiplier, 0f, dt / attributes.VersusEndTime);
            }
            else
            {
                // A VersusEndTime of zero or less stops the engine at once, which also avoids
                // dividing by it.
                engineSpeedMultiplier = 0f;
            }
        }
    }

    private void UpdateShift(float dt)
    {
        // AvatarRotationSpeed is in degrees per second. With a target of 30, a speed of 40 and dt
        // 0.5, shiftAngle goes 0, 20, 30.
        shiftAngle = Mathf.MoveTowards(shiftAngle, shiftAngleTarget, attributes.AvatarRotationSpeed * dt);
        shiftQuat = Quaternion.AngleAxis(shiftAngle, Vector3.up);
    }

    // on the floor within borderGap of the track's edge
    private void UpdateBorder()
    {
        TrackChunkHitInfo info = physics.lastChunkBelowHitInfo;

        // Needs a chunk below, floor contact and a positive half width. With halfWidth 5 and
        // borderGap 1.2, the avatar is at the border once |pathTangetDistance| is 3.8 or more, on
        // either side.
        avatarBorder = info.chunk != null && physics.IsOnFloor() && info.waypoint.halfWidth > 0f &&
            Mathf.Abs(info.pathTangetDistance) >= info.waypoint.halfWidth - attributes.borderGap;
    }
    #endregion

    #region Speed
    /// <summary>
    /// A NONE type forces the time to 0, so the timer cannot keep a cleared speed-up alive.
    /// </summary>
    public void SetSpeedUp(SpeedUpType type, float time)
    {
        speedUpType = type;
        speedUpTime = type == SpeedUpType.NONE ? 0f : time;
    }

    // the speed item (from the game screen's button, or used by a ghost)
    public void SetSpeedUpItem()
    {
        // Lasts SpeedItemStartTime seconds, after which UpdateFlags clears it.
        SetSpeedUp(SpeedUpType.SPEED_ITEM_START, attributes.SpeedItemStartTime);
    }

    public void SetSpeedDown(SpeedDownType type, float time)
    {
        speedDownType = type;
        speedDownTime = type == SpeedDownType.NONE ? 0f : time;
    }

    // turns the body by angle degrees (0 ends the shift)
    public void SetShiftRot(float angle)
    {
        // isAutoRoadRot goes false as soon as the target is 0, while shiftAngle still eases back
        // to 0 over the next frames.
        shiftAngleTarget = angle;
        isAutoRoadRot = angle != 0f;
    }
    #endregion

    #region Hits
    public void SetDamageInvulnerabilityTime(float time)
    {
        damageInvulnerabilityTime = time;
    }

    public void SmackedNpc(float direction)
    {
        // The signed direction is stored directly as the impact speed, and UpdateFlags then fades
        // it out.
        sideImpactSpeed = direction;
    }

    /// <summary>
    /// This overload records only the type and drops any vehicle reference left from an earlier
    /// hit.
    /// </summary>
    public void VehicleHit(VehicleType type)
    {
        vehicleHit = true;
        vehicleHitVehicleType = type;
        vehicleHitVehicle = null;
    }

    /// <summary>
    /// This overload takes the type from the vehicle and keeps a reference to it until
    /// VehicleHitHandled.
    /// </summary>
    public void VehicleHit(Vehicle vehicle)
    {
        vehicleHit = true;
        vehicleHitVehicleType = vehicle.vehicleType;
        vehicleHitVehicle = vehicle;
    }

    public void VehicleHitHandled()
    {
        vehicleHit = false;
        vehicleHitVehicle = null;
    }

    // the avatar touched a rail: grinding starts where it touched and lasts the length of the rail's spline
    public void RailHit(RailNew rail)
    {
        // The contact distance, the total spline length and half the rail mesh height are copied
        // now, so the grind can run from these values.
        railHit = true;
        railTransform = rail.transform;
        railHitSpline = rail.spline;
        railHitDisFromMountPoint = rail.GetDistanceFromContactPoint();
        railHitTotalDistance = rail.spline.lengthTotal;
        railHitRailMeshSizeDiv2 = rail.GetMeshHeight() * 0.5f;
    }

    public void RailHitHandled()
    {
        railHit = false;
    }

    /// <summary>
    /// Each portal flag stays raised until its Handled method or Reset clears it.
    /// </summary>
    public void PortalEnterHit()
    {
        portalEnterHit = true;
    }

    public void PortalEnterHitHandled()
    {
        portalEnterHit = false;
    }

    public void PortalExitHit()
    {
        portalExitHit = true;
    }

    public void PortalExitHitHandled()
    {
        portalExitHit = false;
    }

    // a warp lasts duration seconds; with a bolt the avatar is shown as the warp bolt meanwhile
    public void WarpHit(float duration, float speed, bool withBolt)
    {
        // Raises the warp and starts its countdown, and clears exitWarp from any earlier warp.
        warpHit = true;
        isWarp = true;
        exitWarp = false;
        warpTime = duration;
        warpWithBolt = withBolt;
        if (withBolt)
        {
            // The bolt is shown at once and removed by EndWarp when the time runs out or on Reset.
            avatar.ReplaceAvatarWithBolt();
        }
    }

    private void EndWarp()
    {
        // Checks avatar for null because EndWarp is also reached from Reset.
        if (warpWithBolt && avatar != null)
        {
            avatar.RemoveBolt();
        }
        warpWithBolt = false;
        warpHit = false;
        isWarp = false;
        warpTime = 0f;
    }

    // an accelerator pad: a sprint of duration seconds
    public void AcceleratorHit(float duration, float velocityMultiplier, float accelerationMultiplier, float gravityMultiplier, bool reorientAvatar, Quaternion rotation)
    {
        // Sets acceleratorTime and a SPRINTING speed-up of the same length, and UpdateFlags counts
        // both down.
        acceleratorTime = duration;
        SetSpeedUp(SpeedUpType.SPRINTING, duration);
    }
    #endregion
}

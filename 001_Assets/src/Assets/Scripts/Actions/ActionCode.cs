/// <summary>
/// 角色状态机的状态 (IAction 的 stateName).
/// 各版本的代码给同一状态起了不同的名字, 这些名字是同一个值的别名 (A = B).
/// DEAD_MIN 之前是活着的状态, 之后是死亡状态 (Avatar.Alive: state &lt; DEAD_MIN).
/// </summary>
public enum ActionCode
{
    // 地面滑行 (正常状态): ActSliding, 鬼的 ActGhostSliding (None)
    Sliding,
    None = Sliding,
    NONE = Sliding,
    NORMAL = Sliding,
    Walking = Sliding,
    IDLE = Sliding,
    Run = Sliding,
    WALK = Sliding,
    ski = Sliding,
    ACT_RUNNING = Sliding,

    // 攻击鬼: ActAttack
    Attack,

    // 加速冲刺: ActSpriting, ActGhostSprinting
    Sprinting,
    SPRINT = Sprinting,
    WALK_FAST = Sprinting,
    run = Sprinting,

    // 跳跃: ActJumping, ActGhostJumping
    Jumping,
    JUMPING = Jumping,
    JumpingUp = Jumping,
    ActionJump = Jumping,

    // 二段跳: ActDoubleJumping, ActGhostDoubleJumping
    DoubleJumping,
    DOUBLE_JUMPING = DoubleJumping,
    DoubleJump = DoubleJumping,

    // 空中: ActOnAir
    OnAir,
    ON_AIR = OnAir,

    // 在水面上打水漂
    ON_SLIDABLE_WATER,

    // 刹车: ActBraking, ActGhostBraking
    Braking,
    BRAKING = Braking,
    BRAKE_FLOOR = Braking,
    BRAKE_RAIL,

    // 撞墙/跌倒: ActHitWall, ActGhostHitWall
    HitWall,
    HITTING_WALL = HitWall,
    slip = HitWall,
    CRASH = HitWall,

    // 在栏杆上滑行: ActGrinding
    Grinding,
    GRIND = Grinding,
    Grind = Grinding,
    RAIL = Grinding,
    ACT_GRINDING = Grinding,
    GrindingJumping,

    // 对战开始前等待: ActWaitingVersusStart
    WaitingStartVersus,
    VERSUS_START = WaitingStartVersus,
    Start = WaitingStartVersus,
    ActionStart = WaitingStartVersus,
    ActionReady = WaitingStartVersus,
    // 对战结束: ActVersusFinished
    VersusFinished,
    MobFinished,
    RACE,

    // 复活: ActPlayerRespawning
    PlayerRespawning,
    resurrect = PlayerRespawning,

    Slaloming,
    ACT_SLALOM = Slaloming,
    ACT_SIDEWALK,
    ACT_UPSIDEDOWN,
    SideImpact,
    SafetySpring,
    Stomping,
    StompingFake,
    TripFly,
    HurdleTable,
    Hover,
    SoarWayUp,
    ROLLING,
    ACCELLERATE,
    RunningSlide,
    HighJump,
    Tumbling,

    // 传送门
    Warp,
    WARP = Warp,
    PortalEnter,
    PortalExit,
    PortalTransition,

    // 载具
    SlidingVehicleSwitch,
    EquipBird,
    EquipJetpack,
    UsingJetpack,
    UnequipJetpack,

    SnowballSliding,
    SnowballJumping,
    SnowballDoubleJumping,
    SnowballOnAir,
    SnowballBraking,
    SnowballGrinding,
    SnowballGrindingJumping,
    SnowballHitWall,
    SnowballSprinting,
    SnowballEquipJetpack,

    SnowmobileSliding,
    SnowmobileJumping,
    SnowmobileDoubleJumping,
    SnowmobileOnAir,
    SnowmobileBraking,
    SnowmobileSideImpact,
    SnowmobileUsingNitro,
    SnowmobileEquipJetpack,

    // ---- 以下为死亡状态 ----
    DEAD_MIN,

    // 死亡: ActPlayerDead, ActNpcDead, ActGhostDead
    Dead,
    DEAD = Dead,
    DYING = Dead,
    Die = Dead,
    DeadByLava,
    PlayerDeadByLava = DeadByLava,
    DeadByAcid,
    DeadByFall,
}

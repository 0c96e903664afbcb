using UnityEngine;

/// <summary>
/// The tuning of one avatar: speeds, jumps, gravity, invulnerability times, attack and life.
/// The inspector holds the defaults; Avatar.CopyRoadAvatarVO copies a road's RoadAvatarAttributeVO over them
/// (the player per road, a ghost from its RoadGhostBuildVO).
/// </summary>
public class AvatarAttributes : MonoBehaviour
{
    public AvatarEngineVO[] engineList;				//引擎列表
    public float engineSpeedMul = 1f;				//引擎速度倍率
    public float engineAccMul = 1f;					//引擎加速度倍率
    public bool isBorderSpeed = true;				//是否是四周墙壁弹力速度增益
    public float borderGap = 1.2F;					//四周墙面碰撞距离，相当于宽度容错
    public float borderSpeedMul = 0.4F;				//四周墙面碰撞速度衰减
    public float SpeedVersusStartAdd = 60;			//起步加速，加速力度
    public float SpeedVersusStartTime = 2;			//起步加速，加速持续时间
    public float SpeedVersusStartAcc = 12;			//起步加速，减速力度
    public float SpeedSprintingAdd = 60;			//冲刺加速，加速力度
    public float SpeedSprintingTime = 0;			//冲刺加速，加速持续时间
    public float SpeedSprintingAcc = 12;			//冲刺加速，减速力度
    public float SpeedItemStartAdd = 60;			//道具加速，加速力度
    public float SpeedItemStartTime = 2;			//道具加速，加速持续时间
    public float SpeedItemStartAcc = 12;			//道具加速，减速力度
    public float SpeedSkillStartAdd = 60;			//技能加速，加速力度
    public float SpeedSkillStartTime = 0;			//技能加速，加速持续时间
    public float SpeedSkillStartAcc = 12;			//技能加速，减速力度
    public float SpeedNormalAcc = 12;				//正常取消加速时减速力度
    public float MaxSpeedRail = 60;					//进入滑轨时速度上限
    public float SpeedRailAcc = 100;				//进入滑轨时速度增加力度
    public float MaxSpeedNitro = 80;				//使用氮气时速度上限
    public float avatarSpeedMax = 80;				//角色本身最大速度
    public float avatarSpeedMin = 10;				//角色本身最小速度
    public float viewSpeedScale = 1;				//实际速度映射到显示速度的倍数
    public float viewSpeedMax = 60;					//显示速度限制，暂时无用
    public float animSlidingMustSpeedMax = 30;		//角色滑行动画强制速度最大值，此速度下会强制使用滑行动画
    public float animSlidingSpeedMin = 20;			//角色滑行动画最小速度
    public float animSlidingSpeedMax = 40;			//角色滑行动画最大速度
    public float animSprintSpeedMin = 30;			//角色冲刺动画最小速度
    public float animSprintSpeedMax = 50;			//角色冲刺动画最大速度
    public bool SpeedRotBln = true;					//根据角色旋转角度调整速度
    public float SpeedRotAcc = 1;					//根据角色旋转角度调整速度时，增加减少取决角色角度，加速度大函数上升和下降就更快
    public float ShiftSpeedMul = 0.2F;				//相对超越赛的速度倍率
    public float ShiftSpeedMax = 60;				//相对超越赛的速度上限
    public float ShiftSpeedResetMul = 0.2F;			//相对超越赛恢复速度的倍率
    public float ShiftSpeedResetMax = 60;			//相对超越赛恢复速度的上限
    public float ShiftSpeedControlMul = 2;			//相对超越赛的控制力度倍率
    public float SpeedShiftAdd = 60;				//相对超越赛的部分加速，加速力度
    public float SpeedShiftTime = 2;				//相对超越赛的部分加速，加速持续时间
    public float SpeedShiftAcc = 12;				//相对超越赛的部分加速，减速力度
    public float MaxSpeedVertical = 80;				//垂直速度上限
    public float MinSpeedVertical = -40;			//垂直速度下限
    public float roadSpeedMul = 4;					//将角色的每一段的正向朝角度映射到改值=90°生效
    public float roadYGap = 0.1F;					//赛道的误差值
    public bool roadYGapSpeedBln = true;			//附加距离的误差，和垂直速度不冲突
    public bool roadYSpeedBln = true;				//是否产生垂直速度
    public float Acceleration = 7;					//角色的正常加速度
    public float AccelerationNitro = 24;			//角色加速状态下的加速度
    public float AccelerationLower = 20;			//角色减速度
    public float VersusEndTime = 1;					//超越赛加速时间
    public float colliderDistance = 0;				//控制角色墙壁在碰撞体外侧的距离值，负数代表在碰撞体内部
    public float InputRotationSpeed = 40;			//控制偏转赛道角度速度
    public float AvatarRotationSpeed = 40;			//跟随赛道角度速度
    public float InputAvatarRotationSpeed = 40;		//在拖动状态下跟随赛道角度速度
    public float BorderRotationSpeed = 90;			//贴墙移动速度
    public float MaxAvatarFloorRotation = 45;
    public float RoadRotationSpeed0 = 50;			//圆环赛道的角度速度
    public float RoadRotationSpeed1 = 50;			//跳跃赛道的角度速度
    public float GravityFloor = -80;				//地面重力值
    public float GravityAir = -80;					//空中重力值
    public float JumpSpeedMul = 1;					//跳跃速度的倍率
    public float JumpSpeedMin = 20;					//最小跳跃速度		最小值和最大值之间是动态充能跳跃的范围
    public float JumpSpeedMax = 50;					//最大跳跃速度
    public float SecondJumpSpeed = 25;				//二段跳的跳跃值
    public float MinDoubleJumpSpeed = -20;
    public float JumpOnFloorTimeTolerance = 0.1F;	//碰地后跳跃起飞时间的容错
    public float AvatarHitWallBounceSpeed = 30;		//角色撞墙反弹速度
    public float AvatarHitWallBounceVerticalSpeed = 25;				//碰墙后的第一次垂直反弹速度
    public float AvatarHitWallSecondBounceVerticalSpeed = 14;		//碰墙后的第二次垂直反弹速度
    public float MinBounceDurationTime = 0.5f;						//碰墙后滑行时间下限
    public float MaxBounceDurationTime = 1.0f;						//碰墙后滑行时间上限
    public float EarlyStartDuration = 4;		//提前起步的时间
    public float EarlyStartSpeed = 1000;		//提前起步的速度
    public float PortalExitInvulnerabilityTime = 2;		//传送门无敌时间
    public float RespawnInvulnerabilityTime = 3;		//复活无敌时间
    public float ResurrectInvulnerabilityTime = 8;		//使用氧气瓶恢复生命值状态的无敌时间
    public float LuckyBreakInvulnerabilityTime = 3;		//从bad_luck被打破无敌时间
    public float ShieldInvulnerabilityTime = 3;		//护盾粒子持续时间
    public float ShieldInvulnerabilityResetTime = 10;		//角色弹开持续的时间，如果在此时间内撞击，将会使用撞击后无敌时间覆盖
    public float VehicleLostInvulnerabilityTime = 1;		//从交通工具跌落的无敌时间
    public float NitroFuelConsumptionRate = 25;		//氮气燃料消耗值
    public int energyMax = 100;				//无双值和血量值得上限
    public float energyLoseSpeed = 8;		//无双值消耗速度，也就是持续使用氮气的时间
    public int phoneCostMax = 100;			//烟雾值上限
    public int lifeMax = 100;				//生命值上限
    public int attackForce = 10;			//持续伤害的伤害值
    public float attackWidth = 10;			//持续伤害的范围宽度
    public float attackHeight = 16;			//持续伤害的范围高度
    public float attackMoveSpeed = 30;		//持续伤害盒子移动速度
    public float attackHitTime = 4;			//生效时间
    public float attackHitMoveDistanc = 3;	//盒子每次受击向后推移的距离进度百分比
    public float attackTripSpeed = 80;		//受击绊倒滑行的初速度
    public float attackTripTime = 1.6F;		//受击绊到滑行的距离
    public float attackTripResetTime = 10;	//受击绊倒后 惩罚状态的时间
    public float attackFlySpeed = 80;		//受击后飞走的速度
    public float attackFlyResetTime = 30;	//受击后飞出去，自动落地让角色捡起来的时间
    public float attackGameStartTime = 20;	//游戏开始之后多少秒，持续伤害才会出现
    public float hitWallGapTime = 3;		//撞墙后空3秒没有再次撞墙，设为已经安全通过障碍物
    public float hitWallMaxSpeed = 8;		//墙面推进速度达到8米/秒代表失去平衡
    public float hitWallMaxSpeedTime = 2;	//贴墙2秒超过10米/秒的速度，代表下一次碰撞将会撞到持续伤害道具
    public float avatarDeadTime = 3;	//开始苏醒到死亡的时间

    //出生点设置
    public Vector3 initSite = new Vector3(3f, 1f, 16f);		//赛道2航点的初始位置

    //掉出赛道：低于赛道平面这个距离（负数）并且在赛道外时判定坠落死亡
    public float AvatarDyingBelowFloorDistance = -10f;
    //得分加成百分比
    public float scoreAddScale = 0f;
    //踩踏落地时的溅射伤害半径
    public float StompSplashDamageRadius = 10f;
    //燃料进度条每帧减少的比例
    public float fuelSecondProgressReduceRatePreFrame = 0f;
    //道具持续时间加成（交通工具燃料上限的倍率加成）
    public float propTimeAddScale = 0f;
}

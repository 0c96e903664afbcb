/// <summary>
/// Declares the game's shared enumerations, three interfaces, two reflection-info structs and one
/// parameterless callback delegate, and none of it runs code. Enums with explicit values can be
/// cast to and from int, so keep those numbers fixed. The other enums number their members from
/// zero in declaration order, so inserting a member in the middle shifts every member after it.
/// </summary>
public enum ActRespawningState {
///////////////////////////////////////////////
// ACT_RESPAWNING States
///////////////////////////////////////////////
LINEAL,
PARABOLIC,
FALL,
END,
EXIT_PORTAL,
EXIT_PORTAL_END,
SPLINE
}
public enum AttackType {
None = 0,
AttackStick = 1,
AttackShield = 2,
}
/// <summary>
/// Values start at 2, so the default value 0 of this enum names no member.
/// </summary>
public enum AvatarAccessoryType {
	Snowboard = 2,
    Snowmobile = 3,
    Jetpack = 4,
    Bird = 5
}
/// <summary>
/// None is 0 and each later cause counts up by one, so Cut is 1 and KilledByPlayerSmash is 11.
/// </summary>
public enum AvatarDeathType {
	None = 0,
	Cut,
	BluntImpact,
	Lava,
	Acid,
	Impale,
	Explode,
	KilledByPlayerHit,
	FallIntoAbyss,
	Electrocuted,
	KilledByReaper,
	KilledByPlayerSmash,
	
}
public enum AvatarHitType {
None = 0,
Allow = 1,
Move = 2,
Hit = 3,
Hurt = 4,
Trip = 5
}
public enum AvatarRoadType {
    NONE,
    UP,
    DOWN,
}
public enum AvatarSkillType {
None = 0,
AutoSpeedUp = 1,
}
/// <summary>
/// Only the first two codes are numbered explicitly; EVN_ON_FLOOR follows as 2 and each later code
/// takes the next integer, so a code inserted mid-list renumbers all the codes below it.
/// </summary>
public enum EventCode {
EVN_NONE = 0,
EVN_JUMP = 1,
EVN_ON_FLOOR,
EVN_NOT_ON_FLOOR,
EVN_DJUMP,
EVN_ATTACK,
EVN_ATTACK_END,
EVN_TRIP_FLY,
EVN_TRIP_FLY_END,
EVN_HIT_WALL,
EVN_VEHICLE_HIT_WALL,
EVN_HIT_WALL_END,
EVN_SIDE_IMPACT,
EVN_SPRINT,
EVN_JUMP_TO_STOMP,
EVN_STOP_SPRINT,
EVN_WARP_HIT,
EVN_WARP_END,
EVN_PORTAL_ENTER_HIT,
EVN_PORTAL_ENTER_END,
EVN_PORTAL_EXIT_HIT,
EVN_PORTAL_EXIT_END,
EVN_BRAKE,
EVN_STOMP,
EVN_SLALOM,
EVN_SLALOM_FROM_BRAKE,
EVN_STOP_BRAKE,
EVN_TOUCH_RAIL,
EVN_TOUCH_LAVA,
EVN_TOUCH_ACID,
EVN_GRINDING_REACHS_END_OF_RAIL,
EVN_WATER_SKIP,
EVN_USE_JETPACK,
EVN_JETPACK_HIT,
EVN_STOP_USING_JETPACK,
EVN_UNEQUIP_JETPACK,
EVN_BIRD_HIT,
EVN_STOP_USING_BIRD,
EVN_SNOWBALL_HIT,
EVN_SNOWBALL_DESTROYED,
EVN_SNOWMOBILE_HIT,
EVN_SNOWMOBILE_BRAKE,
EVN_SNOWMOBILE_DESTROYED,
EVN_SNOWMOBILE_DJUMP,
EVN_RESPAWN,
EVN_SAFETY_SPRING,
EVN_ALWAYS,
EVN_VERSUS_START_END,
EVN_VERSUS_END_HIT,
EVN_DEAD_FALL,
EVN_DEAD_FALL_MOB_SNOWBALL,
EVN_DEAD
}
/// <summary>
/// Bundles an IDataSerializable instance, its factory, a reflected field with its element type, a
/// display name and two flags; it differs from DataSerializableNonInlineInfo only by the editable
/// flag.
/// </summary>
public struct DataSerializableArrayInfo {
public IDataSerializable data;
public IDataSerializableFactory factory;
public System.Reflection.FieldInfo field;
public System.Type elementType;
public string niceFieldName;
public bool editable;
public bool isIDataSerializable;
}
public struct DataSerializableNonInlineInfo {
public IDataSerializable data;
public IDataSerializableFactory factory;
public System.Reflection.FieldInfo field;
public System.Type elementType;
public string niceFieldName;
public bool isIDataSerializable;
}
public enum DecorationTarget {
None = 0,
Track,
Hill,
Wall,
Ceil
}
public enum ExtraSidewallMeshGeneratorType {
	None = 0,
	BigCave
}
public enum FromType {
Anim,
Nomal
}
public interface IDataSerializable {
void Serialize(DataSerializer dataSerializer);
}
/// <summary>
/// Converts between instances and integer type keys; GetTypes lists each key with a string label.
/// </summary>
public interface IDataSerializableFactory {
int GetSerializableType( IDataSerializable data );
IDataSerializable GetInstance( int type );
System.Collections.Generic.Dictionary<int, string> GetTypes();
}
public enum ItemGeneratorType {
None = 0,
Simple,
Random,
Coins,
CaveDecoration,
}
public enum ItemGoreType {
Spiky,
Slicy,
Woody,
Blunty
}
public enum ItemPlatformMoveType {
None,
Car
}
public enum ItemPlayerShiftType {
NONE,
RIGHT,
LEFT
}
public enum ItemRoadHitType {
Ghost,
Player
}
public enum LeaderboardTime {
	DAY,
	WEEK,
	ALL_TIME
}
public enum MoveAxis {
X,
Y
}
internal enum MovieType {
None = 0,
Player,
Snowboard,
Weapon,
}
public enum NPCDirection {
NONE,
SELF,
UP,
LEFT,
RIGHT
}
public enum NpcIALevel{
	EASY,
	NORMAL,
	HIGH,
	BEST,
	Default = NORMAL	// 没有单独配置的NPC用普通难度 (值也是 NpcManager.npcAILevel 的下标)
}
public enum PathCurve {
NONE = 0,
LINE,
PARABOLA
}
/// <summary>
/// Count comes last and equals 3, the number of layers before it, so it can size per-layer arrays.
/// </summary>
public enum PlayerCollisionLayer {
	Item,
	Pickup,
	NPC,
	Count
}
public interface Poolable {
	void Reset();
}
/// <summary>
/// The two levels use the gapped values 10 and 20; SnowTrailPool and SnowTrailTarget switch trails
/// off when quality equals LOW.
/// </summary>
public enum Quality {
LOW = 10,
STANDARD = 20
}
public enum ReaperState {
NearPlayer,
NearPlayerWaiting,
HitPlayer,
HitPlayerSuccess,
HitPlayerMiss
}
public enum SegmentItemReferenceType {
Default = 0,
Rail,
Selector,
}
public enum SegmentType {
None = 0,
Sequence,
}
public enum SidewallMeshGeneratorType {
	None = 0,
	Wall,
	Cave,
	Empty,
	Hill
}
public enum SndType {
MUSIC,
FX,
UI,
SND_FX,
SND_MUSIC,
SND_FX_OFTEN,
SND_GUI,
SND_AVATAR,
}
public delegate void SoundManagerCallback();
public enum SpeedDownType {
NONE,
BORDER
}
public enum TrackMeshGeneratorType {
	None = 0,
	Default,
	Empty,
	Water
}
public enum TrackPointGeneratorType {
	None = 0,
	Default
}
public enum VehicleInputMode {
Continuous = 0,
Single
}
public enum VersusState {
start = 0,
versus,
end
}
/// <summary>
/// Explicit values keep each interpolator's integer fixed even if the members are reordered.
/// </summary>
public enum WaypointInterpolatorType {
	CubicHermitSpline = 0,
	Lineal = 1,
	DeCasteljau = 2
}
public enum WaypointModifierType {
	None = 0,
	CaveLighting
}
public enum WeatherType {
None = 0,
Meteor = 1,
Lightning = 2,
Blizzard = 3,
}
public enum SndIdCredits {
SND_CREDITS_MUSIC_INTRO = 0,
SND_CREDITS_MUSIC_LOOP,
SND_CREDITS_CLICK
}

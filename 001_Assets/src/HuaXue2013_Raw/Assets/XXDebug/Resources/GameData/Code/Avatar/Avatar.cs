/*
 * Drives one racing character each frame and ties together its sibling components for input, state
 * machine, physics, flags, attributes and animation. Initialize must run first. It fetches those
 * siblings, links physics and flags back to this avatar, and records the default controller,
 * collider, shadow and model poses that later resets restore. Update then runs attack handling,
 * input, the state machine, flag timers, the ground shadow and animation, in that order. Vehicles
 * and a jetpack are docked as children and resize the controller; collisions are routed to items
 * or vehicles, and damage is filtered by invulnerability, vehicle resistance and a one-per-life
 * shield. Subclasses extend behaviour through the empty virtual On… hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Avatar : MonoBehaviour {
	/// <summary>
	/// Index sent, plus one, to the UI life display when this avatar loses life in
	/// SetAvatarHurtNum.
	/// </summary>
	public int avatarInd = 0;
	
	/// <summary>
	/// Window in seconds after the last recorded damaging hit during which the same item or
	/// collider is ignored; OnAvatarHitItem drops the remembered lists once lastDamageTime is older
	/// than this.
	/// </summary>
	private const float SAME_ITEM_DAMAGE_INVULNERABILITY_DURATION = 0.2f;
	/// <summary>
	/// Largest vertical gap between two avatars that CheckRect still accepts as an attack target; a
	/// gap of 2.5 returns false before any horizontal test.
	/// </summary>
	public const int ATTACK_NOLOCK_AVATAR_HEIGHT = 2;
	public virtual bool CanStomp { get { return true; } }
	
	/// <summary>
	/// Uses the first elasticity time while physics reports the avatar on the floor and the second
	/// one otherwise, so the value switches as soon as the avatar leaves the ground.
	/// </summary>
	public float VerticalElasticityTime { get { if(physics.IsOnFloor()) return flags.verticalElasticityTime; else return flags.verticalElasticityTime2; } }
	
	public bool Sprinting { get { return avatarStateMachine.GetCurrentState() == ActionCode.SPRINT; } }
	public bool Braking { get { return avatarStateMachine.GetCurrentState() == ActionCode.BRAKE_RAIL || avatarStateMachine.GetCurrentState() == ActionCode.BRAKE_FLOOR; } }
	/// <summary>
	/// Relies on ActionCode ordering: any state ordered below DEAD_MIN counts as alive, and any
	/// state at or above it does not.
	/// </summary>
	public bool Alive { get { return avatarStateMachine.GetCurrentState() < ActionCode.DEAD_MIN; } }
	/// <summary>
	/// True only in the DEAD state itself, not in other states at or above DEAD_MIN.
	/// </summary>
	public bool WillRespawn { get { return avatarStateMachine.GetCurrentState() == ActionCode.DEAD; } }
	/// <summary>
	/// Within shadowVisibleRadius of the player avatar the shadow is opaque; over the next
	/// shadowAlphaThresholdDistance it fades, and beyond the sum of both it is hidden.
	/// </summary>
	public float shadowVisibleRadius = 50f;
	public float shadowAlphaThresholdDistance = 25f;
	/// <summary>
	/// Warp is refused while a vehicle or jetpack is equipped or the warp flag is already set.
	/// </summary>
	public bool AllowWarp() { return ActiveVehicleType == VehicleType.NONE && flags.isWarp == false; }

	public DataRoleVO dataRoleVO;

	public GameObject shadow;
	public Transform shadowFromPoint;
	private Mesh shadowMesh;
	private Color32[] shadowColors;
	public Transform FlyingHangingTransform;
	public GameObject warpBoltPrefab;
	private GameObject warpBolt;
	public Transform weaponRightParent;//武器右手上的位置点
	public Transform weapon;//武器

	/// <summary>
	/// Optional; when set, it is ticked with the frame delta at the start of every Update.
	/// </summary>
	public IAttack attackAction;//Attack方法
	
	[HideInInspector] public CharacterController charController;
	/// <summary>
	/// Controller shape captured in Initialize and restored by ResetPlayerHit whenever the regular
	/// vehicle is unequipped.
	/// </summary>
	private float controlDefHeight = 2f;
	private float controlDefRadius = .5f;
	private Vector3 controlDefVenter = Vector3.zero;
	
	[HideInInspector] public Transform trans;
	[HideInInspector] public PlayerCollisionBroadcaster collisionBroadcaster;
	/// <summary>
	/// Broadcaster radius and offset captured in Initialize when the component exists, restored
	/// together with the controller shape.
	/// </summary>
	private float collisionDefRadius = 1f;
	private Vector3 collisionDefOffset = Vector3.zero;
	[HideInInspector] public AvatarInput avatarInput;
	[HideInInspector] public AvatarAnimation avatarAnimation;
	[HideInInspector] public AvatarStateMachine avatarStateMachine;
	[HideInInspector] public AvatarFlags flags;
	[HideInInspector] public AvatarAttributes attributes;
	[HideInInspector] public AvatarPhysics physics;
	
	protected Renderer shadowRenderer;
	protected Transform shadowTransform;
	private Vector3 shadowDefSize;
	
	protected Vehicle vehicle;
	protected VehicleJetpack vehicleJetpack;
	
	/// <summary>
	/// Items and colliders whose damage was absorbed within the invulnerability window; an item is
	/// stored when given, the collider only when the item is null.
	/// </summary>
	private List<BaseItem> lastDamagingItems = new List<BaseItem>();
	private List<Collider> lastDamagingColliders = new List<Collider>();
	
	public GameObject avatarGameObject;
	public Transform avatarSkeletonRootTransform;
	public Transform avatarSnowboardTransform;

	/// <summary>
	/// Local pose of the visible model captured in Initialize; ResetAvatarTransform and the hanging
	/// reparenting rely on it.
	/// </summary>
	[HideInInspector] public Vector3 avatarGameObjectDefaultPosition;
	[HideInInspector] public Quaternion avatarGameObjectDefaultRotation;
	[HideInInspector] public Vector3 flyingHangingTransformDefaultPosition;

	public float removeHealthResetGap = 2f;
	private float removeHealthTime = 0;
	
	private float lastDamageTime;

	/// <summary>
	/// Starts at the minimum so the first rail contact always passes the one-second throttle in
	/// OnControllerColliderHit.
	/// </summary>
	private DateTime lastRailCollisionTimeStamp = DateTime.MinValue;
	
	/// <summary>
	/// Prefers the regular vehicle; the jetpack is reported only when no regular vehicle is
	/// equipped.
	/// </summary>
	public Vehicle ActiveVehicle { get { return (vehicle != null) ? vehicle : vehicleJetpack; } }
	/// <summary>
	/// Returns the NPC type stored by UseVehicle, or NONE when nothing is equipped.
	/// </summary>
	public NpcType GetActiveVehicleToNpcType(){
		if( ActiveVehicle != null ){
			return flags.vehicleNpcType;
		}			
		return NpcType.NONE;
	}
	/// <summary>
	/// Non-null only when both slots are filled, in which case the jetpack is the one not in use.
	/// </summary>
	public Vehicle InactiveVehicle { get { return (vehicle != null && vehicleJetpack != null) ? vehicleJetpack : null; } }
	
	public void UseVehicle(VehicleType type) {
		UseVehicle(type, 0, NpcType.NONE);
	}
	
	/// <summary>
	/// Does nothing while any vehicle is equipped. Id and NPC type are stored only for SKULL
	/// vehicles before the flags are told of the hit; other types leave the stored values as they
	/// were.
	/// </summary>
	public void UseVehicle(VehicleType type, int id, NpcType npcType) {
		if(AllowVehicle(type)) {
			if(type == VehicleType.SKULL) {
				flags.vehicleId = id;
				flags.vehicleNpcType = npcType;
			}
			flags.VehicleHit(type);
		}
	}
	
	/// <summary>
	/// Permits any type as long as neither the vehicle slot nor the jetpack slot is filled.
	/// </summary>
	public bool AllowVehicle(VehicleType type) {
		return ActiveVehicleType == VehicleType.NONE;
	}

	/// <summary>
	/// Same priority as ActiveVehicle: the regular vehicle's type first, then the jetpack's, else
	/// NONE.
	/// </summary>
	public VehicleType ActiveVehicleType { get { return (vehicle != null) ? vehicle.vehicleType : ((vehicleJetpack != null) ? vehicleJetpack.vehicleType : VehicleType.NONE); } }

	public bool IsOnBird { get { return vehicle is VehicleBird; } }

	public virtual bool IsPlayer {
		get { return false; }
	}

	public virtual bool IsGhost {
		get { return false; }
	}
	
	/// <summary>
	/// Must run before the first Update. Expects AvatarInput, AvatarAnimation, AvatarStateMachine,
	/// AvatarPhysics, AvatarFlags, AvatarAttributes and CharacterController on the same object and
	/// shadow and avatarGameObject assigned; only the broadcaster and FlyingHangingTransform are
	/// checked for absence.
	/// </summary>
	public virtual void Initialize() {
		trans = base.transform;
		
		collisionBroadcaster = GetComponent<PlayerCollisionBroadcaster>();
		if(collisionBroadcaster) {
			collisionDefRadius = collisionBroadcaster.radius;
			collisionDefOffset = collisionBroadcaster.offset;
		}
		
		avatarInput = GetComponent<AvatarInput>();
		avatarAnimation = GetComponent<AvatarAnimation>();
		avatarStateMachine = GetComponent<AvatarStateMachine>();
		physics = GetComponent<AvatarPhysics>();
		flags = GetComponent<AvatarFlags>();
		attributes = GetComponent<AvatarAttributes>();
		charController = GetComponent<CharacterController>();
		
		// Captured before any vehicle is docked, since docking overwrites these controller values.
		controlDefHeight = charController.height;
		controlDefRadius = charController.radius;
		controlDefVenter = charController.center;
		
		// Physics and flags receive their shared references to this avatar and its siblings here
		// rather than looking them up.
		physics.avatar = this;
		physics.flags = flags;
		physics.attributes = attributes;
		physics.trans = trans;
		physics.charController = charController;
		physics.avatarInput = avatarInput;
		physics.avatarStateMachine = avatarStateMachine;
		
		flags.avatar = this;
		flags.physics = physics;
		flags.attributes = attributes;

		shadowRenderer = shadow.renderer;
		shadowTransform = shadow.transform;
		shadowDefSize = shadowTransform.localScale;
		// Reading MeshFilter.mesh gives this shadow its own mesh instance, so recolouring vertices
		// in UpdateShadow changes only this avatar's shadow; the colour buffer is sized to match
		// its vertex count.
		shadowMesh = shadow.GetComponent<MeshFilter>().mesh;
		shadowColors = new Color32[shadowMesh.vertexCount];
		
		avatarGameObjectDefaultPosition = avatarGameObject.transform.localPosition;
		avatarGameObjectDefaultRotation = avatarGameObject.transform.localRotation;
				
		// Recorded only when the hanging transform exists; MoveAvatarInsideFlyingHangingTransform
		// restores it.
		if(FlyingHangingTransform) flyingHangingTransformDefaultPosition = FlyingHangingTransform.localPosition;
		
		// The state machine is initialised before animation, and the weapon starts hidden.
		avatarStateMachine.InitStateMachine();
		avatarAnimation.Initialize();
		
		SetWeapon(false);
	}
	
	/// <summary>
	/// Skips everything until Initialize has found avatarInput. Input is updated before the state
	/// machine and marked processed right after it, so the state machine consumes this frame's
	/// input; flags, shadow and animation then update from the resulting state.
	/// </summary>
	private void Update() {
		if(!avatarInput)
			return;

		UpdateAttackAction();
		UpdateAttackAvatar();
		
		avatarInput.UpdateInput();
		avatarStateMachine.UpdateStateMachine();
		avatarInput.InputProcessed();
		
		UpdateFlags();
		UpdateShadow();
		avatarAnimation.UpdateAnimation();

		// Counts frames this avatar has been updated, after all per-frame work and before the
		// subclass hook.
		flags.updateFrame++;
		OnUpdate();
	}

	/// <summary>
	/// Sets the offset that IncreaseTravelledDistance subtracts from absolute positions.
	/// </summary>
	public void SetTravelledInitDistance(float absDistance) {
		flags.travelledInitDistance = absDistance;
	}
	
	/// <summary>
	/// absDistance is an absolute position; only the part beyond the start offset plus what is
	/// already counted is added to every counter. Example: init 10, travelled 30, absDistance 45
	/// adds 5; absDistance 38 adds 0, so moving back never lowers totals.
	/// </summary>
	public void IncreaseTravelledDistance(float absDistance) {
		float newDistance = Mathf.Max(absDistance - flags.travelledInitDistance - flags.travelledDistance, 0);
		flags.travelledDistance += newDistance;
		flags.travelledDistancePartial += newDistance;
		flags.travelledDistanceInCurrentLife += newDistance;
		flags.travelledDistanceSinceLastAccident += newDistance;
		flags.travelledDistanceSinceLastAccidentPartial += newDistance;
		
		// The same step is also credited to the counter of the current state; other states add to
		// no extra counter.
		switch(avatarStateMachine.GetCurrentState()) {
			case ActionCode.SPRINT: flags.sprintingDistance += newDistance; flags.sprintingDistancePartial += newDistance; break;
			case ActionCode.WARP: flags.warpDistance += newDistance; flags.warpDistancePartial += newDistance; break;
			case ActionCode.GRIND: flags.grindDistance += newDistance; flags.grindDistancePartial += newDistance; break;
		}
		
		// Vehicle distance grows only while the active vehicle reports itself active.
		if(ActiveVehicle != null && ActiveVehicle.IsActive()) {
			flags.vehicleDistance += newDistance;
			flags.vehicleDistancePartial += newDistance;
		}
		
		OnIncreaseTravelledDistance(newDistance);
	}
	
	/// <summary>
	/// Coin total and combo rise by amount; the portal counter only while the track manager reports
	/// being inside a portal. The time is stamped for every call.
	/// </summary>
	public void AddSkullies(int amount, PickupLocationType skullyLocation) {
		flags.collectedCoins += (amount);
		flags.collectedCoinsCombo += amount;
		
		if(TrackManager.Instance.InsidePortal)
			flags.collectedCoinsPortal += (amount);
		
		flags.lastCollectedCoinsTime = Time.time;
	
		OnAddSkullies(amount, skullyLocation);
	}
	
	/// <summary>
	/// Adds scoreAddScale percent on top, then rounds. Example: amount 100 with scale 15 gives 115;
	/// amount 3 with scale 10 gives 3.3, rounded to 3. The hook receives the rounded value.
	/// </summary>
	public void AddPoints(int amount) {
		float newAmount = amount;
		newAmount += 0.01f * attributes.scoreAddScale * amount;
		amount = Mathf.RoundToInt(newAmount);
		flags.score += amount;
		
		OnAddPoints(amount);
	}
	
	private void HideShadow() {
		if(shadowRenderer.enabled) {
			shadowRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Uses the ground hit physics recorded under the avatar; with no chunk nothing changes, so the
	/// shadow keeps its last state. For non-player avatars distance is measured to the player
	/// avatar; for the player it stays 0 and is always close enough.
	/// </summary>
	public void UpdateShadow() {
		TrackChunkHitInfo hitInfo = physics.lastChunkBelowHitInfo;
		
		if(hitInfo.chunk != null) {
			float distance = 0f;
			if(!IsPlayer&& CharHelper.GetAvatar()) distance = Vector3.Distance(trans.position, CharHelper.GetAvatar().trans.position);
			bool showShadow = distance < shadowVisibleRadius + shadowAlphaThresholdDistance;
			
			// Hidden when beyond the waypoint half width on either side without a platform, over a
			// floorless non-water track without a platform, when hitDistance is above 5 or below
			// -1, or when too far from the player.
			if((hitInfo.pathTangetDistance > hitInfo.waypoint.halfWidth && !hitInfo.hitPlatform) || 
				(hitInfo.pathTangetDistance < -hitInfo.waypoint.halfWidth && !hitInfo.hitPlatform) ||
				(!hitInfo.chunk.trackMeshGenerator.hasFloor && hitInfo.chunk.trackMeshGenerator.type != TrackMeshGeneratorType.Water && !hitInfo.hitPlatform) ||
				hitInfo.hitDistance > 5 || hitInfo.hitDistance < -1 ||
				!showShadow) {
				HideShadow();
			} else {
				if(!shadowRenderer.enabled) shadowRenderer.enabled = true;
				
				RaycastHit raycastHit;
				// Casts down up to 4 units on the layers in the mask, then lifts the shadow 0.1
				// along the surface normal and tilts it to that surface; if nothing is hit the
				// shadow keeps its previous pose.
				if(Physics.Raycast(shadowFromPoint.position, Vector3.down, out raycastHit, 4, 1 << 0 | 1 << 11 | 1 << 13)) {
					shadowTransform.position = raycastHit.point + raycastHit.normal * .1f;
					shadowTransform.rotation = Quaternion.FromToRotation(Vector3.up, raycastHit.normal); 
				}
				
				// Fades linearly past the visible radius. Example with radius 50 and threshold 25:
				// distance 60 gives alpha 1 - 10/25 = 0.6, byte 153, written to every vertex.
				if(distance > shadowVisibleRadius) {
					float alpha = 1f - Mathf.Clamp01((distance - shadowVisibleRadius) / shadowAlphaThresholdDistance);
					Color32 newShadowsColor = new Color32(255, 255, 255, (byte) (alpha * 255));
					
					for(int i = 0; i < shadowColors.Length; i++) {
						shadowColors[i] = newShadowsColor;
					}
					
					shadowMesh.colors32 = shadowColors;
				}
			}
		}
	}

	public void Resurrected() {
		flags.Resurrected();
	}
	
	/// <summary>
	/// Switches only when not already in VERSUS_START, so repeated calls do not restart the state.
	/// </summary>
	public void GotoVersusStart() {

		if(avatarStateMachine.GetCurrentState() != ActionCode.VERSUS_START)
		{
			avatarStateMachine.SwitchTo(ActionCode.VERSUS_START);
		}

	}

	/// <summary>
	/// versusState is the guard, so the body runs once until flags change the state again. Zeroing
	/// the hide timer and hiding the weapon removes it at once.
	/// </summary>
	public void SetVersusEnd()
	{
		if(flags.versusState != VersusState.end)
		{
			flags.versusState = VersusState.end;
			avatarAnimation.SetVersusEndMovie();
			
			flags.avatarWeaponHideTime = 0;
			SetWeapon(false);

			OnVersusEnd();
		}
	}
	
	//虚方法;

	protected virtual void OnVersusEnd()
	{
	}

	/// <summary>
	/// Flags, physics and input are cleared before the state switch. A new game outside the
	/// tutorial sends players and ghosts to the versus start; every other case goes to IDLE. Both
	/// vehicle slots are emptied, the damage memory is cleared and the model pose restored.
	/// </summary>
	public void Reset(bool newGame, bool newLife) {
		flags.Reset(newGame, newLife);
		physics.Reset();
		avatarInput.Reset();

		if(newGame && (!TrackManager.Instance.TutorialActive && (IsPlayer||IsGhost) )){
			GotoVersusStart();
		}else{
			avatarStateMachine.SwitchTo(ActionCode.IDLE);
		}
		
		UnequipVehicle(); UnequipJetpack();
		
		lastDamagingItems.Clear();
		lastDamagingColliders.Clear();
		lastDamageTime = 0f;

		ResetAvatarTransform();

		removeHealthTime = 0;
		
		OnReset(newGame);
	}

	/// <summary>
	/// Moves the root and then clears position-dependent state through PositionWasResetted.
	/// </summary>
	public void ResetTruckPosition(Vector3 vecVal, Quaternion quaVal)
	{
		transform.position = vecVal;
		transform.rotation = quaVal;
		
		PositionWasResetted();
	}
	
	/// <summary>
	/// The active vehicle's Y lock is released before flags and physics are told of the jump.
	/// </summary>
	public void PositionWasResetted() {
		if(ActiveVehicle) ActiveVehicle.UnlockPositionY();
		flags.PositionWasResetted();
		physics.PositionWasResetted();
	}
	
	/// <summary>
	/// JETPACK uses its own slot: an equipped jetpack is refuelled and reported as both new and
	/// previous, otherwise a new one is created. Other types refuel the active vehicle when its
	/// type matches; otherwise a new vehicle is created and replaces the regular one.
	/// </summary>
	public Vehicle EquipVehicle(VehicleType vehicleType) {
		if(vehicleType == VehicleType.JETPACK) {
			if(vehicleJetpack) {
				vehicleJetpack.Refuel(); OnVehicleEquipped(vehicleJetpack, vehicleJetpack); return vehicleJetpack;
			} else {
				return EquipJetpack((VehicleJetpack) VehicleFactory.Instance.CreateVehicle(vehicleType));
			}
		} else {
			if(ActiveVehicleType == vehicleType) {
				ActiveVehicle.Refuel(); OnVehicleEquipped(ActiveVehicle, ActiveVehicle); return ActiveVehicle;
			} else {
				return EquipVehicle(VehicleFactory.Instance.CreateVehicle(vehicleType));
			}
		}
	}
	
	/// <summary>
	/// previousVehicle is read before unequipping, so the hook sees what was active, which is the
	/// jetpack when no regular vehicle was equipped. Docking then resizes controller and collider
	/// for the new vehicle.
	/// </summary>
	public Vehicle EquipVehicle(Vehicle otherVehicle) {
		Vehicle previousVehicle = ActiveVehicle;
		
		UnequipVehicle();
		
		vehicle = otherVehicle;
		DockVehicleToAvatar(otherVehicle);
		vehicle.AddedToAvatar(this);
		
		OnVehicleEquipped(otherVehicle, previousVehicle);
		
		return vehicle;
	}
	
	/// <summary>
	/// Restores controller, collider and shadow size even when the slot is empty, then deactivates
	/// and releases the vehicle.
	/// </summary>
	public void UnequipVehicle() {
		ResetPlayerHit();
		shadowTransform.localScale = shadowDefSize;
		if(vehicle != null) {
			vehicle.VehicleDeactivated();
			vehicle.Unequip();
			vehicle = null;
		}
	}
	
	/// <summary>
	/// Same steps as EquipVehicle(Vehicle) for the jetpack slot; the previous value handed to the
	/// hook is the old jetpack, read before removal.
	/// </summary>
	private Vehicle EquipJetpack(VehicleJetpack otherJetpack) {
		Vehicle previousJetpack = vehicleJetpack;
		
		UnequipJetpack();
		
		vehicleJetpack = otherJetpack;
		DockVehicleToAvatar(otherJetpack);
		otherJetpack.AddedToAvatar(this);
		
		OnVehicleEquipped(otherJetpack, previousJetpack);
		
		return vehicleJetpack;
	}
	
	/// <summary>
	/// Unlike UnequipVehicle, it leaves controller, collider and shadow size as they are.
	/// </summary>
	public void UnequipJetpack() {
		if(vehicleJetpack != null) {
			vehicleJetpack.VehicleDeactivated();
			vehicleJetpack.Unequip();
			vehicleJetpack = null;
		}
	}
	
	private void ResetPlayerHit() {
		charController.height = controlDefHeight;
		charController.radius = controlDefRadius;
		charController.center = controlDefVenter;
		if(collisionBroadcaster) {
			collisionBroadcaster.radius = collisionDefRadius;
			collisionBroadcaster.offset = collisionDefOffset;
		}
	}
	
	/// <summary>
	/// Parents the vehicle under the avatar at its dock offset and rotation with unit scale, then
	/// adopts its shadow size, controller shape and, when present, broadcaster shape.
	/// </summary>
	private void DockVehicleToAvatar(Vehicle otherVehicle) {
		otherVehicle.transform.parent = trans;
		otherVehicle.transform.localPosition = otherVehicle.dockBoneOffset;
		otherVehicle.transform.localRotation = Quaternion.Euler(otherVehicle.dockBoneRotation);
		otherVehicle.transform.localScale = Vector3.one;
		shadowTransform.localScale = otherVehicle.shadowSize;
		charController.height = otherVehicle.controlHeight;
		charController.radius = otherVehicle.controlRadius;
		charController.center = otherVehicle.controlCenter;
		if(collisionBroadcaster) {
			collisionBroadcaster.radius = otherVehicle.collisionRadius;
			collisionBroadcaster.offset = otherVehicle.collisionOffset;
		}
	}
	
	public void HideVehicle() { if(vehicle != null) vehicle.Hide(); }
	public void ShowVehicle() { if(vehicle != null) vehicle.Show(); }
	
	public Transform FindBone(string boneName) {
		return FindBone(boneName, avatarSkeletonRootTransform);
	}
	
	/// <summary>
	/// Depth-first search by exact name: the node itself first, then children from last to first,
	/// so with duplicate names the match in the later branch wins. Returns null when nothing
	/// matches.
	/// </summary>
	public Transform FindBone(string boneName, Transform rootTransform) {
		if(rootTransform.name == boneName) return rootTransform; else {
			for(int i = rootTransform.childCount - 1; i >= 0; i--) {
				Transform t = FindBone(boneName, rootTransform.GetChild(i));
				if(t != null) return t;
			}
			
			return null;
		}
	}

	/// <summary>
	/// Starts a speed-up of the versus-start kind lasting SpeedVersusStartTime.
	/// </summary>
	public void VersusStartEndSpeed()
	{
		flags.SetSpeedUp(SpeedUpType.VERSUS_START_END_SPEED_ADD, attributes.SpeedVersusStartTime);
	}
	
	protected void UpdateFlags() {
		flags.UpdateFlags(Time.deltaTime);
		OnUpdateFlags();
	}

	/// <summary>
	/// Clamped at zero; a loss larger than the remaining life leaves 0.
	/// </summary>
	public void RemoveLife(int lifeNum)
	{
		flags.life = Mathf.Max(flags.life - lifeNum, 0);
	}

	/// <summary>
	/// Capped at lifeMax from the attributes.
	/// </summary>
	public void AddLife(int lifeNum)
	{
		flags.life = Mathf.Min(flags.life + lifeNum, attributes.lifeMax);
	}
	
	
	/// <summary>
	/// Rail contacts are handled at most once per second of wall-clock time from DateTime, which
	/// ignores the game time scale. The stamp is taken before the RailNew lookup, so a rail without
	/// that component still starts the wait. Every hit is then checked for items and vehicles.
	/// </summary>
	private void OnControllerColliderHit(ControllerColliderHit hit) {
		//判断是否撞上了轨道
		if(hit.collider.gameObject.tag=="Rail"){

			//每一秒钟执行一次
			if((DateTime.Now - lastRailCollisionTimeStamp).TotalMilliseconds > 1000){
				lastRailCollisionTimeStamp = DateTime.Now;
				
				RailNew railNew = hit.collider.gameObject.GetComponent<RailNew>();
				if(railNew!=null){
					railNew.OnCollisionEnterWithAvatar(hit.point);
					
					flags.RailHit(railNew);
				}

			}
		}
		CheckCollisionAgainstCollider(hit.collider);
	}
	
	private void OnTriggerEnter(Collider other) {
		CheckCollisionAgainstCollider(other);
	}
	
	/// <summary>
	/// Items take priority; only a collider without an item is checked for a vehicle, which is
	/// reported to the flags when it is in neither slot and can be equipped.
	/// </summary>
	private void CheckCollisionAgainstCollider(Collider other) {
		BaseItem otherItem = GetItemFromCollider(other);
		
		if(otherItem != null) {
			ItemHit(otherItem, other);
		} else {
			Vehicle otherVehicle = other.GetComponent<Vehicle>();
			
			if(otherVehicle != null) {
				if(otherVehicle != vehicle && otherVehicle != vehicleJetpack && otherVehicle.CanBeEquipped) {
					flags.VehicleHit(otherVehicle);
				}
			}
		}
	}
	
	/// <summary>
	/// Looks on the collider, then its parent, then its grandparent, matching the root, collider,
	/// mesh layout; deeper nesting is not found.
	/// </summary>
	private BaseItem GetItemFromCollider(Collider collider) {
		BaseItem otherItem = collider.GetComponent<BaseItem>();
		
		//prefab :: root->Collider->Mesh
		if(otherItem == null) {
			Transform parent = collider.transform.parent;
			if(parent) {
				otherItem = parent.GetComponent<BaseItem>();
				if(otherItem == null) {
					parent = parent.parent;
					if(parent) otherItem = parent.GetComponent<BaseItem>();
				}
			}
		}
		
		return otherItem;
	}
	
	/// <summary>
	/// The item reacts first, then the hit is recorded in flags; only non-trigger colliders go on
	/// to the damage filter, passed as non-damage with no collider.
	/// </summary>
	public void ItemHit(BaseItem item,Collider collider) {
		item.HitByAvatar(this, collider);
		
		flags.lastItemHit = item;
		flags.lastItemHitTime = Time.time;
		if(collider!=null && !collider.isTrigger) OnAvatarHitItem(item, null, false);
	}
		
	public void AvatarAccessoryChanged() {
		OnAvatarAccessoryChanged();
	}
	
	public void AvatarHit(Avatar otherAvatar) {
		OnAvatarHitAvatar(otherAvatar);
	}
	
	public bool ResistsHitWall() {
		return vehicle != null && vehicle.resistsHitWall;
	}

	public void reduceVehicleCDOnHitTrap()
	{

	}
		
	/// <summary>
	/// Decides whether a hit is absorbed and returns true when it is; the branches below are
	/// checked in order and only the first match applies.
	/// </summary>
	protected bool OnAvatarHitItem(BaseItem item, Collider collider, bool damage) {
		bool ignoreHit = false;
		bool detectCollision = true;
		
		// Damage from an item the avatar cannot destroy skips every absorption check, so ignoreHit
		// stays false.
		bool isSafeZone = damage && item != null && !item.destroyableByAvatar;
		
		// Example: damage recorded at 10.0 s; a hit at 10.15 keeps the memory, one at 10.25 clears
		// it first.
		if(lastDamagingItems.Count > 0 || lastDamagingColliders.Count > 0) {
			if(lastDamageTime + SAME_ITEM_DAMAGE_INVULNERABILITY_DURATION < Time.time) {
				lastDamagingItems.Clear();
				lastDamagingColliders.Clear();
			}
		}
		
		if(!isSafeZone) {
			// Repeat hit within the window: absorbed, and nothing is destroyed.
			if((item != null && lastDamagingItems.Contains(item)) || (collider != null && lastDamagingColliders.Contains(collider))) {
				ignoreHit = true;
				detectCollision = false;
			} else if(flags.damageInvulnerabilityTime > 0) {
				ignoreHit = true;
				if(vehicle == null || vehicle.damageResistance == 0) detectCollision = false; 
			} else if(vehicle != null && vehicle.damageResistance > 0) {
				if(damage || (item != null && item.itemType == ItemType.BOOST)) vehicle.VehicleDamaged();
				
				if(damage)
				{
					reduceVehicleCDOnHitTrap();
				}
				
				ignoreHit = true;
			} else if(damage && CanUseShields()) {
				flags.SetDamageInvulnerabilityTime(attributes.ShieldInvulnerabilityTime);
				flags.usedShieldsSinceLastDead++;
				
				ignoreHit = true;
			}
		}
		
		if(ignoreHit) {
			// Absorbed damage or boost hits are remembered once, the item if given else the
			// collider, and restart the window.
			if(damage || (item != null && item.itemType == ItemType.BOOST)) {
				if(!((item != null && lastDamagingItems.Contains(item)) || (collider != null && lastDamagingColliders.Contains(collider)))) {
					if(item != null) lastDamagingItems.Add(item);
					else lastDamagingColliders.Add(collider);
					lastDamageTime = Time.time;
				}
			}
			
			if(detectCollision) {
				if(item != null && item.destroyableByAvatar) {
					item.DestroyByAvatar(this);
				}
			}
		}
		
		return ignoreHit;
	}

	/// <summary>
	/// Each of these allows one use per life, judged by its counter since the last death being
	/// zero.
	/// </summary>
	public bool CanUseShields() {
		return flags.usedShieldsSinceLastDead == 0;
	}
	
	public bool CanUseSafetySprings() {
		return flags.usedSafetySpringsSinceLastDead == 0;
	}
	
	public bool CanUseLuckyBreakClover() {
		return flags.usedLuckyBreaksSinceLastDead == 0;
	}
	
	public bool CanSimulateHitWall() {
		ActionCode currentState = avatarStateMachine.GetCurrentState();
		if(currentState == ActionCode.IDLE) return true;
		else return false;
	}

	protected void OnAvatarHitDamager(BaseItem item) {
	}

	/// <summary>
	/// For the player, a collider carrying a Spear is told it hit the player.
	/// </summary>
	protected void OnAvatarHitDamager(Collider collider) {
		if(IsPlayer && collider.GetComponent<Spear>() != null) collider.GetComponent<Spear>().HitPlayer();
	}

	/// <summary>
	/// Tags other than the two listed map to Cut.
	/// </summary>
	private AvatarDeathType GetDeathReasonFromCollider(Collider collider) {
		switch(collider.tag) {
			case "Spear": return AvatarDeathType.Impale;
			case "Lightning": return AvatarDeathType.Electrocuted;
		}
		return AvatarDeathType.Cut;
	}
	
	protected virtual void OnAvatarHitAvatar(Avatar otherAvatar) {
	}
	
	/// <summary>
	/// Creates the bolt once at the avatar origin and hides the model; calls while a bolt exists do
	/// nothing. RemoveBolt reverses it.
	/// </summary>
	public void ReplaceAvatarWithBolt() {
		if(warpBoltPrefab != null && warpBolt == null) {
			warpBolt = (GameObject) Instantiate(warpBoltPrefab);
			
			warpBolt.transform.parent = trans;
			warpBolt.transform.localPosition = Vector3.zero;
			warpBolt.transform.localRotation = Quaternion.identity;
			
			avatarGameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Particles are started before the bolt object is destroyed, then the model is shown again.
	/// </summary>
	public void RemoveBolt() {
		if(warpBolt != null) {
			warpBolt.GetComponent<Bolt>().PlayParticles();
			Destroy(warpBolt);
			warpBolt = null;
			
			avatarGameObject.SetActive(true);
		}
	}
	
	protected virtual void OnVehicleEquipped(Vehicle vehicle, Vehicle previousVehicle) { }
	protected virtual void OnReset(bool newGame) { }
	protected virtual void OnIncreaseTravelledDistance(float amount)  { }
	protected virtual void OnAddPoints(int amount) { }
	protected virtual void OnAddSkullies(int amount, PickupLocationType skullyLocation) { }
	protected virtual void OnEndAirTime(float duration) { }
	protected virtual void OnUpdateFlags() { }
	protected virtual void OnUpdate() { }

	protected virtual void OnAvatarAccessoryChanged() { }

	
	/**
	 * *********
	 * DEBUG
	 * *********
	 */

	private void OnDrawGizmosSelected() {
		OnDrawGizmos();
	}
	
	/// <summary>
	/// Draws the last ground hit point and, from it, the hit normal in white, hit forward in red,
	/// avatar up in magenta and avatar forward in green, each scaled by 2.
	/// </summary>
	private void OnDrawGizmos() {
		if(physics != null && physics.lastChunkBelowHitInfo.chunk != null) {
			TrackChunkHitInfo info = physics.lastChunkBelowHitInfo;
			
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(info.hitPoint, .25f);
			
			Gizmos.color = Color.white;
			Gizmos.DrawLine(info.hitPoint, info.hitPoint + info.hitNormal * 2);
			
			Gizmos.color = Color.red;
			Gizmos.DrawLine(info.hitPoint, info.hitPoint + info.hitForward * 2);

			Gizmos.color = Color.magenta;
			Gizmos.DrawLine(info.hitPoint, info.hitPoint + trans.up * 2);

			Gizmos.color = Color.green;
			Gizmos.DrawLine(info.hitPoint, info.hitPoint + trans.forward*2);
		}
	}
	
	/// <summary>
	/// Runs only when the model is not already under the hanging transform. That transform is reset
	/// to its default pose first, and the model's local position is converted so it stays where its
	/// default position places it under the root.
	/// </summary>
	public void MoveAvatarInsideFlyingHangingTransform() {
		if(avatarGameObject.transform.parent != FlyingHangingTransform) {
			FlyingHangingTransform.localRotation = Quaternion.identity;
			FlyingHangingTransform.localPosition = flyingHangingTransformDefaultPosition;
			avatarGameObject.transform.parent = FlyingHangingTransform;
			avatarGameObject.transform.localRotation = avatarGameObjectDefaultRotation;
			avatarGameObject.transform.localPosition = FlyingHangingTransform.InverseTransformPoint(trans.TransformPoint(avatarGameObjectDefaultPosition));
		}
	}
	
	public void RemoveAvatarFromFlyingHangingTransform() {
		ResetAvatarTransform();
	}

	/// <summary>
	/// Moves the model back under the root if needed and restores its default local pose; Reset
	/// calls this every time.
	/// </summary>
	public void ResetAvatarTransform() {
		if(avatarGameObject.transform.parent != trans) {
			avatarGameObject.transform.parent = trans;
		}
		
		avatarGameObject.transform.localPosition = avatarGameObjectDefaultPosition;
		avatarGameObject.transform.localRotation = avatarGameObjectDefaultRotation;
	}

	public void HideAvatar() {
		avatarGameObject.SetActive(false);
	}
	
	public void ShowAvatar() {
		avatarGameObject.SetActive(true);
	}
	
	/// <summary>
	/// Toggles only when the active state differs from the requested one.
	/// </summary>
	public void HideSnowboard() {
		if(avatarSnowboardTransform.gameObject.activeSelf) {
			avatarSnowboardTransform.gameObject.SetActive(false);
		}
	}
	
	public void ShowSnowboard() {
		if(!avatarSnowboardTransform.gameObject.activeSelf) {
			avatarSnowboardTransform.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Unparents the snowboard so it no longer follows the avatar.
	/// </summary>
	public void SetSnowboardParentNull() {
		avatarSnowboardTransform.parent = null;
	}

	/// <summary>
	/// Sign of MathUtils.PointPlaneDistance for the other position, the waypoint tangent and the
	/// avatar position, mapped to 1 when positive and -1 otherwise, including zero.
	/// </summary>
	public float GetSmackDirection(Transform other) {
		Vector3 avatarPosition = trans.position;
		Vector3 otherPosition = other.position;
		float aux = MathUtils.PointPlaneDistance(otherPosition, physics.lastChunkBelowHitInfo.waypoint.tangent, avatarPosition);
		if(aux > 0)
			return 1;
		else
			return -1;
	}

	/// <summary>
	/// Only the player with a vehicle enters RACE; every other avatar, and a player without a
	/// vehicle, goes to IDLE.
	/// </summary>
	public void StartRace() {
		if(IsPlayer && ActiveVehicleType != VehicleType.NONE)
			avatarStateMachine.SwitchTo(ActionCode.RACE);
		else
			avatarStateMachine.SwitchTo(ActionCode.IDLE);
	}

	public virtual void GetAvatarInputTargetRotation(ref float hor, ref Vector3 forward)
	{

	}

	//特效相关;
	public virtual void SetEffectSite(bool isLeftVal)
	{

	}
	public virtual void PlayEffect(bool isPlay)
	{

	}

	//====================攻击相关;
	
	public virtual void AttackStart(){
		// Allow starts a combo with state Move and count 1; during Move or Hit each call adds to
		// hitCount and runs AttackAgainStart; other hit types ignore the call.
		if(flags.hitType == AvatarHitType.Allow)
		{
			AttackFirstStart();
		}else if(flags.hitType == AvatarHitType.Move || flags.hitType == AvatarHitType.Hit)
		{
			flags.hitCount++;
			AttackAgainStart();
		}
	}
	protected virtual void AttackFirstStart(){
		flags.hitType = AvatarHitType.Move;
		flags.hitCount = 1;
	}

	protected virtual void AttackAgainStart(){}
	
	/// <summary>
	/// Sets the weapon hide timer, clears the hit type and starts the hit end timer, during which
	/// UpdateAttackAvatar keeps the target marker hidden instead of searching.
	/// </summary>
	public void AttackEnd(){
		flags.avatarWeaponHideTime = 2;//2秒后武器消失;
		flags.hitType = AvatarHitType.None;
		flags.hitEndTime = attributes.attackHitTime; //播放时间
	}

	private void UpdateAttackAction(){//攻击Action管理;
		if( attackAction != null ){
			attackAction.Update(Time.deltaTime);
		}
	}
	
	public void SetWeapon(bool isShow){
		if( weapon != null && weapon.gameObject.activeSelf != isShow ){
			weapon.gameObject.SetActive(isShow);
		}
	}

	/// <summary>
	/// Attacks are considered only while the versus manager is in the versus state and level time
	/// has reached attackGameStartTime. While an attack plays or its end timer runs the marker is
	/// hidden; otherwise subclasses search for a target.
	/// </summary>
	private void UpdateAttackAvatar(){
		//如果版本为非轮次赛;
		if( VersusMgr.instance == null || VersusMgr.instance.GetState() != VersusState.versus  )return;
		//进入游戏一定时间内，不允许攻击;
		if( LevelMgr.instance.GetLevelTime() < attributes.attackGameStartTime ){
			return ;
		}
		//播放状态中不在攻击;
		if( flags.hitType == AvatarHitType.Move || flags.hitType == AvatarHitType.Hit ||
			flags.hitEndTime > 0)
		{
			SetViewAttackTarget();
		}else{
			CheckAttackAvatar();
		}
	}
	
	protected virtual void CheckAttackAvatar(){
	}
	
	
	/// <summary>
	/// Tests the ghost against a box in front of the player along the player's ground hit forward,
	/// returning the box depth through attackHeight.
	/// </summary>
	public bool CheckAttackRect(ref float attackHeight, Avatar playerAvatar, Avatar ghostAvatar){
		TrackChunkHitInfo playerHitInfo = playerAvatar.physics.lastChunkBelowHitInfo;
		return CheckRect(ref attackHeight, playerHitInfo.hitForward, ghostAvatar.trans.position - playerAvatar.trans.position);
	}
	
	public bool CheckAttackRect(Vector3 forwardVec, Vector3 ghostVec){
		float attackHeight = 0;
		return CheckRect(ref attackHeight, forwardVec, ghostVec);
	}
	
	/// <summary>
	/// Rejects targets more than 2 units above or below, then flattens both vectors and accepts
	/// when |x| ≤ attackWidth/2 and 0 ≤ z ≤ attackHeight. Example: width 4, height 6, target 3
	/// ahead and 1 aside gives x 1, z 3, inside; 1 behind gives z -1, outside. attackHeight is
	/// written only past the height check.
	/// </summary>
	private bool CheckRect(ref float attackHeight,Vector3 forwardVec, Vector3 ghostVec){
		if( Mathf.Abs(ghostVec.y) > ATTACK_NOLOCK_AVATAR_HEIGHT ){
			//当前位置有较大高度差;
			return false;
		}
		
		forwardVec.y = 0;
		forwardVec.Normalize();
		
		ghostVec.y = 0;
		float ghostDistance = ghostVec.magnitude;
		ghostVec.Normalize();
		
		//旋转ghost向量;
		ghostVec = Quaternion.FromToRotation(forwardVec, Vector3.forward) * ghostVec;
		ghostVec = ghostVec.normalized * ghostDistance;
		
		float halfWidth = attributes.attackWidth*0.5f;
		attackHeight = attributes.attackHeight;
		
		if( ghostVec.x <= halfWidth && ghostVec.x >= -halfWidth &&
			ghostVec.z <= attackHeight && ghostVec.z >= 0 ){
			return true;
		}else{
			return false;
		}
	}
	
	protected void SetViewAttackTarget(){
		SetViewAttackTarget(false, Vector3.zero);
	}
	/// <summary>
	/// Converts the world point to a UI point through the follow camera before showing the marker.
	/// </summary>
	protected void SetViewAttackTarget(Vector3 vec){
		vec = CameraFollowPlayer.Instance.GetUIPoint(vec);
		SetViewAttackTarget(true, vec);
	}
	
	protected virtual void SetViewAttackTarget(bool isShow, Vector3 vec)
	{}

	
	/// <summary>
	/// hitAvatarIndex -1 means the player avatar, 0 or above a ghost index; any other negative
	/// value gives null.
	/// </summary>
	public Avatar GetHitAvatar() {
		if( flags.hitAvatarIndex == -1 ){
			return CharHelper.GetAvatar();
		}else if( flags.hitAvatarIndex >= 0 ){
			return GhostManager.Instance.GetAvatar(flags.hitAvatarIndex);
		}
		return null;
	}
	
	/// <summary>
	/// Plays the sound, then animates the avatar chosen by hitAvatarIndex: 1 uses hurt animation 1,
	/// any other value animation 2. Life lost is this avatar's attackForce, and values above 2 are
	/// shown as big hits.
	/// </summary>
	public virtual void SetAvatarHurt(int hurtInd) {
		SoundManager.Instance.PlayFx(SndIdInGame.RESURRECTION);
		
		Avatar hitAvatar = GetHitAvatar();
		switch(hurtInd){
		case 1: hitAvatar.avatarAnimation.PlayAnim("AvatarHitTripHurt_1");break;
		case 2: hitAvatar.avatarAnimation.PlayAnim("AvatarHitTripHurt_2");break;
		default: hitAvatar.avatarAnimation.PlayAnim("AvatarHitTripHurt_2");break;
		}

		ParticleSystemManager.Instance.PlayHitEffect(hitAvatar.trans, Vector3.up);
		
		hitAvatar.SetAvatarHurtNum(attributes.attackForce,hurtInd > 2);
	}
	
	/// <summary>
	/// Life loss is clamped at zero, and the UI receives the one-based slot of the avatar that was
	/// hurt.
	/// </summary>
	private void SetAvatarHurtNum(int hurtNum,bool isBig)
	{
		RemoveLife(hurtNum);

		//更新血格子;
		PortMgr.portUI.GameViewRemoveLife(avatarInd+1, hurtNum, isBig);
	}

	/// <summary>
	/// Sets the trip hit type before the trip animation starts.
	/// </summary>
	public virtual void SetHrip(){//播放绊倒动画;
		
		flags.hitType = AvatarHitType.Trip;//攻击到绊倒中间状态
		
		avatarAnimation.PlayAnim("AvatarHitTrip");
	}
	public virtual void SetHripEnd(){
	}

	
	/// <summary>
	/// Copies road tuning values one by one from vo into attributes; attributes not assigned here
	/// keep their previous values.
	/// </summary>
	protected virtual void CopyRoadAvatarVO(RoadAvatarAttributeVO vo) {
		attributes.engineList = vo.engineList;
		attributes.isBorderSpeed = vo.isBorderSpeed;
		attributes.borderGap = vo.borderGap;
		
		attributes.borderSpeedMul = vo.borderSpeedMul;

		//拉杆速度相关;
		attributes.MaxSpeedRail = vo.MaxSpeedRail;
		attributes.SpeedRailAcc = vo.SpeedRailAcc;

		attributes.MaxSpeedNitro = vo.MaxSpeedNitro;

		attributes.avatarSpeedMax = vo.avatarSpeedMax;
		attributes.avatarSpeedMin = vo.avatarSpeedMin;
		attributes.viewSpeedScale = vo.viewSpeedScale;
		attributes.viewSpeedMax = vo.viewSpeedMax;
		
		attributes.animSlidingMustSpeedMax = vo.animSlidingMustSpeedMax;
		attributes.animSlidingSpeedMin = vo.animSlidingSpeedMin;
		attributes.animSlidingSpeedMax = vo.animSlidingSpeedMax;

		//能量冲刺;
		attributes.animSprintSpeedMin = vo.animSprintSpeedMin;
		attributes.animSprintSpeedMax = vo.animSprintSpeedMax;

		attributes.SpeedRotBln = vo.SpeedRotBln;
		attributes.SpeedRotAcc = vo.SpeedRotAcc;

		//冲刺段、氮气速度换算权重
		attributes.ShiftSpeedMul = vo.ShiftSpeedMul;
		attributes.ShiftSpeedMax = vo.ShiftSpeedMax;
		
		attributes.ShiftSpeedResetMul = vo.ShiftSpeedResetMul;
		attributes.ShiftSpeedResetMax = vo.ShiftSpeedResetMax;
		
		attributes.ShiftSpeedControlMul = vo.ShiftSpeedControlMul;
		
		attributes.SpeedShiftAdd = vo.SpeedShiftAdd;

		attributes.SpeedShiftTime = vo.SpeedShiftTime;
		attributes.SpeedShiftAcc = vo.SpeedShiftAcc;
		
		attributes.MaxSpeedVertical = vo.MaxSpeedVertical;
		attributes.MinSpeedVertical = vo.MinSpeedVertical;
		
		attributes.roadSpeedMul = vo.roadSpeedMul;
		attributes.roadYGap = vo.roadYGap;
		attributes.roadYGapSpeedBln = vo.roadYGapSpeedBln;
		
		attributes.roadYSpeedBln = vo.roadYSpeedBln;

		// SpeedVersusStartTime is the speed-up duration VersusStartEndSpeed uses.
		attributes.SpeedVersusStartAdd = vo.SpeedVersusStartAdd;
		attributes.SpeedVersusStartTime = vo.SpeedVersusStartTime;
		attributes.SpeedVersusStartAcc = vo.SpeedVersusStartAcc;
		
		attributes.SpeedSprintingAdd = vo.SpeedSprintingAdd;
		attributes.SpeedSprintingAcc = vo.SpeedSprintingAcc;
		
		attributes.SpeedNormalAcc = vo.SpeedNormalAcc;
		
		attributes.SpeedItemStartAdd = vo.SpeedItemStartAdd;
		attributes.SpeedItemStartTime = vo.SpeedItemStartTime;
		attributes.SpeedItemStartAcc = vo.SpeedItemStartAcc;

		//技能、技能时限、技能速度增加速度;
		attributes.SpeedSkillStartAdd = vo.SpeedSkillStartAdd;
		attributes.SpeedSkillStartTime = vo.SpeedSkillStartTime;
		attributes.SpeedSkillStartAcc = vo.SpeedSkillStartAcc;

		attributes.Acceleration = vo.Acceleration;
		attributes.AccelerationNitro = vo.AccelerationNitro;
		attributes.AccelerationLower = vo.AccelerationLower;
		
		attributes.VersusEndTime = vo.VersusEndTime;

		attributes.colliderDistance = vo.colliderDistance;
		
		attributes.InputRotationSpeed = vo.InputRotationSpeed;
		attributes.AvatarRotationSpeed = vo.AvatarRotationSpeed;
		attributes.InputAvatarRotationSpeed = vo.InputAvatarRotationSpeed;
		
		attributes.BorderRotationSpeed = vo.BorderRotationSpeed;
		
		attributes.MaxAvatarFloorRotation = vo.MaxAvatarFloorRotation;
		
		attributes.RoadRotationSpeed0 = vo.RoadRotationSpeed0;
		attributes.RoadRotationSpeed1 = vo.RoadRotationSpeed1;

		attributes.GravityFloor = vo.GravityFloor;
		attributes.GravityAir = vo.GravityAir;

		attributes.JumpSpeedMul     = vo.JumpSpeedMul;
		attributes.JumpSpeedMin     = vo.JumpSpeedMin;
		attributes.JumpSpeedMax     = vo.JumpSpeedMax;

		//二段跳
		attributes.SecondJumpSpeed  = vo.SecondJumpSpeed;
		attributes.MinDoubleJumpSpeed  = vo.MinDoubleJumpSpeed;

		//跳跃脚离地时间容忍度
		attributes.JumpOnFloorTimeTolerance = vo.JumpOnFloorTimeTolerance;
		
		attributes.AvatarHitWallBounceSpeed 		= vo.AvatarHitWallBounceSpeed;
		attributes.AvatarHitWallBounceVerticalSpeed = vo.AvatarHitWallBounceVerticalSpeed;
		attributes.AvatarHitWallSecondBounceVerticalSpeed= vo.AvatarHitWallSecondBounceVerticalSpeed;

		//反弹（碰墙）动作时长最大时长，最小时长
		attributes.MinBounceDurationTime = vo.MinBounceDurationTime;
		attributes.MaxBounceDurationTime = vo.MaxBounceDurationTime;

		attributes.EarlyStartDuration = vo.EarlyStartDuration;
		attributes.EarlyStartSpeed    = vo.EarlyStartSpeed;

		attributes.PortalExitInvulnerabilityTime= vo.PortalExitInvulnerabilityTime;
		attributes.RespawnInvulnerabilityTime = vo.RespawnInvulnerabilityTime;
		attributes.ResurrectInvulnerabilityTime = vo.ResurrectInvulnerabilityTime;
		attributes.LuckyBreakInvulnerabilityTime= vo.LuckyBreakInvulnerabilityTime;
		// ShieldInvulnerabilityTime is the invulnerability granted when the per-life shield
		// absorbs damage in OnAvatarHitItem.
		attributes.ShieldInvulnerabilityTime = vo.ShieldInvulnerabilityTime;
		attributes.ShieldInvulnerabilityResetTime = vo.ShieldInvulnerabilityResetTime;
		attributes.VehicleLostInvulnerabilityTime= vo.VehicleLostInvulnerabilityTime;
		
		//氮气每秒能量消耗;
		attributes.NitroFuelConsumptionRate = vo.NitroFuelConsumptionRate;

		attributes.energyMax = vo.energyMax;
		attributes.energyLoseSpeed = vo.energyLoseSpeed;

		attributes.phoneCostMax = vo.phoneCostMax;
		
		// lifeMax is the cap AddLife applies.
		attributes.lifeMax = vo.lifeMax;
		
		//攻击相关配置改变;
		attributes.attackForce = vo.attackForce;
		attributes.attackWidth = vo.attackWidth;
		attributes.attackHeight = vo.attackHeight;
		attributes.attackMoveSpeed = vo.attackMoveSpeed;
		attributes.attackHitTime = vo.attackHitTime;
		attributes.attackHitMoveDistanc = vo.attackHitMoveDistanc;
		attributes.attackTripSpeed = vo.attackTripSpeed;
		attributes.attackTripTime = vo.attackTripTime;
		attributes.attackTripResetTime = vo.attackTripResetTime;
		attributes.attackFlySpeed = vo.attackFlySpeed;
		attributes.attackFlyResetTime = vo.attackFlyResetTime;
		
		// Level time before which UpdateAttackAvatar allows no attack.
		attributes.attackGameStartTime = vo.attackGameStartTime;
		
		attributes.hitWallGapTime = vo.hitWallGapTime;
		attributes.hitWallMaxSpeed = vo.hitWallMaxSpeed;
		attributes.hitWallMaxSpeedTime = vo.hitWallMaxSpeedTime;
		
		attributes.avatarDeadTime = vo.avatarDeadTime;
		attributes.initSite = vo.initSite;
	}
}

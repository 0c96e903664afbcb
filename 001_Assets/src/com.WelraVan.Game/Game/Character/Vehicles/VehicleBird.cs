/*
 * Drives a bird vehicle that flies beside the player along the track. When it is removed from an
 * avatar or can no longer follow, it flies off and destroys itself. Each frame, Update picks a
 * path by state: a following bird with no avatar is steered toward an offset from the player's
 * current track waypoint. A failed follow check or a collision switches it for good to FlyingAway,
 * which moves it from a frozen frame until the fly-away clip ends. Offsets are read from
 * birdAnimationSample while the flyAnimation clips play, and the Animator only gets flap flags set
 * by Flap and timed down in UpdateAnimator.
 */
using UnityEngine;

public class VehicleBird : Vehicle 
{
	public Animator birdAnimator;

	public Animation flyAnimation;
	
	public AnimationClip flyToPlayerAnimationClip;
	private string flyToPlayerAnimationClipName;
	private AnimationState flyToPlayerAnimationClipState;
	
	public AnimationClip flyAwayAnimationClip;
	private string flyAwayAnimationClipName;
	private AnimationState flyAwayAnimationClipState;
	public VehicleBirdAnimationSample birdAnimationSample;
	
	public float flyAcceleration = 240;
	public float flapAcceleration = 240;
	public float flapDuration = 0.3f;
	public float flapCooldown = 0.1f;
	
	public float flySpeedBirdAlone = 80;
	public float flyRotationSpeedBirdAlone = 90;
	public float maxDescentSpeed = -15;
	public float floorHoveringDistance = 2;
	public float flyRollMaxAngle = 25;
	public float flyRollRotationSpeed = 360;
	
	public float raycastBirdWidth = 2;
	public float raycastBirdLen = 3;
	
	public float squawkMinTime = 5;
	public float squawkMaxTime = 20;
	
	private float flapTimer;
	private enum BirdState
	{
		FollowingPlayer,
		FlyingAway
	}
	private BirdState	state;
	private Transform	trans;
	private Vector3	flyAwayPosition;
	private Quaternion	flyAwayRotation;
	
	private TrackChunk lastBirdChunk;

	// used by the new animator system:
	private float flapTime = 0.0f;
	private float flapSlowTime = 0.0f;

	//Bird should fly to the side
	private float flySide;

	private float nextSquawkTime = 0;

	private TrackWaypoint lastWaypointOnChunkWithFloor;
	/// <summary>
	/// Plays and samples the follow clip before the first placement so the offsets already hold the
	/// clip's first frame; the side is drawn once, so a bird stays on one side of the track.
	/// </summary>
	protected override void OnVehicleAwake()
	{
		trans = transform;
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		flyToPlayerAnimationClipName = flyToPlayerAnimationClip.name;
		flyToPlayerAnimationClipState = flyAnimation[flyToPlayerAnimationClipName];
		flyAwayAnimationClipName = flyAwayAnimationClip.name;
		flyAwayAnimationClipState = flyAnimation[flyAwayAnimationClipName];
		flyAnimation.Play(flyToPlayerAnimationClipName, PlayMode.StopAll);
		flyAnimation.Sample();
		
		if(Random.value > 0.5f)
			flySide = 1;
		else
			flySide = -1;
		
		UpdateBirdPositionFromAnimation(true, false);
		
		state = BirdState.FollowingPlayer;
		
		// init the squawk "AI"
		nextSquawkTime = Random.Range(squawkMinTime, squawkMaxTime);
	}
	
	public override bool CanBeEquipped 
	{
		get 
		{ 
			return state == BirdState.FollowingPlayer;
		}
	}

	public override bool CanFly
	{
		get
		{
			return true;
		}
	}
	
	protected override void OnAddedToAvatar()
	{
		flapTimer = 0.0f;
	}
	
	protected override void OnRemovedFromAvatar()
	{
		FlyAwayFromTrack();
	}
	
	private void FlyAwayFromTrack()
	{
		// Guarded so repeated calls while already leaving do not restart the clip or reset the
		// frozen frame.
		if(state != BirdState.FlyingAway)
		{
			state = BirdState.FlyingAway;
			
			flyAwayPosition = trans.position;
			Vector3 forward = trans.forward;
			// Only the heading is kept: flattening the forward vector makes the fly-away frame
			// level.
			forward.y = 0;
			forward.Normalize();
			flyAwayRotation = Quaternion.LookRotation(forward, Vector3.up);
			
			Flap();
			
			// the bird shouldn't be a trigger when flying away from the track:
			collider.isTrigger = false;
			
			flyAnimation.Stop();
			flyAnimation.Play(flyAwayAnimationClipName, PlayMode.StopAll);
			flyAnimation.Sample();
			
			// Snaps straight to the first fly-away frame instead of gliding there from the follow
			// position.
			UpdateBirdPositionFromAnimation(true, true);
		}
	}

	public void FixedUpdate ()
	{
		
	}
	
	public override void Update() {
		base.Update();
		if(state == BirdState.FlyingAway)
			UpdateFlyAway();
		else if(avatar == null)
			UpdateFlyCloseToPlayer();
		UpdateAnimator();
		UpdateSquawk();
	}
	
	private void UpdateFlyAway()
	{
		Flap();
		UpdateBirdPositionFromAnimation(false, true);
		
		// The object is destroyed once the fly-away clip has played to its end.
		if(flyAwayAnimationClipState.time >= flyAwayAnimationClip.length)
			Destroy(gameObject);
	}
	
	private void UpdateFlyCloseToPlayer()
	{
		PlayerAvatar player = CharHelper.GetAvatar();
		if (!player) return;
		
		TrackChunk playerChunk = player.physics.lastChunkBelowHitInfo.chunk;
		// The bird keeps following only while the player is on the bird's last chunk or the next
		// one on the path, is alive, not boosted, warping, starting or ready, and not in a portal
		// or tutorial, with the follow clip still running; otherwise it leaves.
		if(playerChunk != null && (lastBirdChunk == null || 
				lastBirdChunk == playerChunk ||
				TrackManager.Instance.CurrentPath.GetNextChunk(lastBirdChunk) == playerChunk) &&
			player.flags.acceleratorTime <= 0.0f && 
			player.flags.warpTime <= 0.0f &&
			player.Alive && 
			player.avatarStateMachine.GetCurrentState() != ActionCode.ActionStart && 
			player.avatarStateMachine.GetCurrentState() != ActionCode.ActionReady &&
			flyToPlayerAnimationClipState.time < flyToPlayerAnimationClip.length &&
			!TrackManager.Instance.InsidePortal &&
			!TrackManager.Instance.TutorialActive)
		{
			lastBirdChunk = player.physics.lastChunkBelowHitInfo.chunk;

			Flap();
			flyToPlayerAnimationClipState.enabled = true;
			UpdateBirdPositionFromAnimation(false, false);
			if (CheckCollision())
				FlyAwayFromTrack();
		}
		else
		{
			FlyAwayFromTrack();
		}
	}
	
	private bool CheckCollision()
	{
		// Sweeps a sphere of radius raycastBirdWidth for raycastBirdLen along the bird's forward,
		// against every layer except 12.
		if(Physics.SphereCast(new Ray(trans.position, trans.forward), raycastBirdWidth, raycastBirdLen , ~(1 << 12)))
				return true;
		return false;
	}
	
	private void UpdateBirdPositionFromAnimation(bool firstTime, bool flyAway)
	{
		PlayerAvatar player = CharHelper.GetAvatar();
		if (!player) return;
		
		// With no chunk under the player there is no waypoint to follow, so the bird holds still
		// this frame.
		if(player.physics.lastChunkBelowHitInfo.chunk == null)
			return;
		
		Vector3 birdPosition;
		Vector3 birdTangent;
		Vector3 birdForward;
		if(flyAway)
		{
			birdPosition = flyAwayPosition;
			birdForward = flyAwayRotation * Vector3.forward;
			birdTangent = flyAwayRotation * Vector3.right;
		}
		else
		{
			TrackWaypoint trackWaypoint = player.physics.lastChunkBelowHitInfo.waypoint;
			// Over chunks without a floor the bird keeps the height of the last floored waypoint
			// and takes x and z from the current one, so it does not drop with the missing floor.
			if(player.physics.lastChunkBelowHitInfo.chunk.trackMeshGenerator.hasFloor)
			{
				lastWaypointOnChunkWithFloor = trackWaypoint;
			}
			else
			{
				lastWaypointOnChunkWithFloor.position.x = trackWaypoint.position.x;
				lastWaypointOnChunkWithFloor.position.z = trackWaypoint.position.z;
				trackWaypoint = lastWaypointOnChunkWithFloor;
			}
			birdTangent = trackWaypoint.tangent;
			birdTangent.y = 0.0f;
			birdTangent.Normalize();
			birdForward = trackWaypoint.forward;
			birdPosition = trackWaypoint.position;
		}
		// Example: forward 10, lateral 3, height 2 and flySide -1 put the bird 10 units ahead, 3
		// units along the negative tangent and 2 units up from the base point.
		Vector3 desiredBirdPosition =	birdPosition + 
						birdForward * birdAnimationSample.forwardDistance + 
						birdTangent * birdAnimationSample.lateralDistance * flySide +
						Vector3.up * birdAnimationSample.heightDistance;

		Quaternion desiredBirdRotation;
		if(flyAway)
		{
			// Flying away, it faces its direction of travel and keeps its current rotation when
			// already at the target, which avoids a zero look vector.
			if(desiredBirdPosition != trans.position)
				desiredBirdRotation = Quaternion.LookRotation( (desiredBirdPosition - trans.position).normalized, Vector3.up);
			else
				desiredBirdRotation = trans.rotation;
		}
		else
		{
			// Aims at a point one unit past the target along the track, so a bird that has caught
			// up still faces down the track.
			desiredBirdRotation = Quaternion.LookRotation( (desiredBirdPosition + birdForward - trans.position).normalized, Vector3.up);
		}
		
		if(firstTime)
		{
			trans.position = desiredBirdPosition;
			trans.rotation = desiredBirdRotation;
		}
		else
		{
			// At 80 units per second and a 0.02 second frame, the bird moves at most 1.6 units
			// toward the target.
			trans.position = Vector3.MoveTowards(trans.position, desiredBirdPosition, flySpeedBirdAlone * Time.deltaTime);
			trans.rotation = MathUtils.RotateTowards(
				trans.rotation,
				desiredBirdRotation,
				flyRotationSpeedBirdAlone * Time.deltaTime);
		}
	}
	
	public void UpdateFlying(float dt)
	{
		ConsumeFuel (dt);
		
		// update flap timer
		flapTimer -= dt;
		
		if(!IsLockedPositionY)
		{
			float birdAccelerationY = 0.0f;
			// Closer than floorHoveringDistance to the floor, the bird flaps every frame on top of
			// the timed flaps.
			if(floorHoveringDistance > 0 && avatar.physics.lastChunkBelowHitInfo.hitDistance < floorHoveringDistance)
			{
				Flap();
				birdAccelerationY = flyAcceleration;
			}
			
			// Flaps are re-armed every flapDuration plus flapCooldown; with the defaults 0.3 and
			// 0.1 the bird flaps every 0.4 seconds while its height is not locked.
			if(flapTimer <= 0.0f)
			{
				Flap();
				flapTimer = flapDuration + flapCooldown;
			}
			
			if(flapTimer > flapCooldown)
			{
				birdAccelerationY = flapAcceleration;
			}
			
			float birdHeightInTrack = avatar.physics.lastChunkBelowHitInfo.hitDistance;
		}
	}
	
	private bool ChunkWithCeilingAhead()
	{
		PlayerAvatar player = CharHelper.GetAvatar();
		if (player && player.physics.lastChunkBelowHitInfo.chunk != null)
		{
			// Looks 200 units ahead of the player's absolute track distance for a chunk whose side
			// walls have a ceiling.
			TrackChunkHitInfo aheadInfo = TrackManager.Instance.CurrentPath.GetChunkAheadInfo(player.physics.lastChunkBelowHitInfo.chunk, player.physics.lastChunkBelowHitInfo.waypoint.trackDistanceAbsolute, 200.0f);
			if (aheadInfo.chunk != null)
			{
				if (aheadInfo.chunk.sidewallMeshGenerator.hasCeiling )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool ShouldUnequipBird()
	{
		return ChunkWithCeilingAhead() || TrackManager.Instance.InsidePortal;
	}

	public override void Unequip()
	{
		if(gameObject)
		{
			// RemovedFromAvatar runs only while an avatar is set, so unequipping a free bird only
			// detaches it.
			if(avatar != null)
				RemovedFromAvatar();
			
			// reset bird parent
			trans.parent = null;
		}
	}
	#region bird animator/state machine
	
	void Flap()
	{
		// Keeps the flap flag up for 0.2 seconds of UpdateAnimator countdown; calling it every
		// frame holds the flag on.
		flapTime = 0.2f;
		birdAnimator.SetBool("flap", true);
	}
	
	void UpdateAnimator()
	{
		flapTime -= Time.deltaTime;
		flapSlowTime -= Time.deltaTime;
		
		birdAnimator.SetBool("flap", flapTime >= 0.0f);
		birdAnimator.SetBool("flapSlow", flapSlowTime >= 0.0f);
	}
	
	#endregion
	
	#region squawk "AI" code
	
	void UpdateSquawk()
	{
		nextSquawkTime -= Time.deltaTime;
		
		if(nextSquawkTime < 0.0f)
		{
			// Each time the countdown passes zero, a new wait between squawkMinTime and
			// squawkMaxTime is drawn, 5 to 20 seconds with the defaults.
			nextSquawkTime = Random.Range(squawkMinTime, squawkMaxTime);
		}
	}
	
	#endregion
	
	protected override int GetShopItemId()
	{
		return -1;
	}
}

using UnityEngine;

/// <summary>
/// Moves the avatar each frame. Engine speed drives it along trans.forward and gravity speed drives
/// it vertically. The result is then handed to the track for snapping and alignment before the
/// CharacterController applies it.
/// </summary>
public class AvatarPhysics : MonoBehaviour
{
    private float                engineSpeed = 0f;
    private float                gravitySpeed = 0f;
    private float                gravitySpeedOld = 0f;
    private float                gravitySpeedCount = 0f;

    private float                engineSpeedMax = 0f;
    private bool                isEndEngineBln = false;
    private float                endEngineSpeedMax = 0f;
    private float                endEngineSpeedMul = 0f;
    
    [HideInInspector]
    public Avatar avatar = null;
    [HideInInspector]
    public AvatarAttributes attributes = null;
    [HideInInspector]
    public AvatarFlags flags = null;
    [HideInInspector]
    public Transform trans = null;
    [HideInInspector]
    public CharacterController charController;
    [HideInInspector]
    public AvatarInput avatarInput;
    [HideInInspector]
    public AvatarStateMachine avatarStateMachine;

    public CollisionFlags lastMoveCollisionFlags = CollisionFlags.None;
    public TrackChunkHitInfo lastChunkBelowHitInfo = new TrackChunkHitInfo();

    private Vector3             backPosition = Vector3.zero;
    // determines if the physics engine should simulate a sidewall hit this frame (used by scripted sequences)
    public bool             simulateHitWall = false;
    public TrackChunkBehavior chunkBehaviorBelow = null;
    
    public bool HasDifficulty()
    {
        return chunkBehaviorBelow != null && chunkBehaviorBelow.chunk != null && chunkBehaviorBelow.chunk.segment != null;
    }

    public int GetRoadInd()
    {
        return chunkBehaviorBelow.chunk.segment.roadInd;
    }

	#region Reset / Init
    public void Reset()
    {
        lastChunkBelowHitInfo.Clear();
        simulateHitWall = false;
        
        SetEngineSpeed(0f);
        SetGravitySpeed(0f);

        avatar.avatarGameObject.transform.localRotation = Quaternion.identity;
    }

    public void PositionWasResetted()
    {
        SetEngineSpeed(0f);
        SetGravitySpeed(0f);

        // check curve position and rotation
        UpdateLastChunkBelowInfo();

        // reset rotation
        avatar.avatarGameObject.transform.localRotation = Quaternion.identity;
    }

    public void SetSimulateHitWall()
    {
        simulateHitWall = true;
    }

    public Vector3 GetSpeedVec()
    {
        return trans.forward * GetEngineSpeed();
    }
	#endregion

    /// <summary>
	/// Determines whether the avatar is on floor or collided with something during the last move.
	/// </summary>
	/// <returns><c>true</c> if the avatar is on floor or collided; otherwise, <c>false</c>.</returns>
    public bool HitSomething()
    {
        return IsOnFloor() || lastMoveCollisionFlags != CollisionFlags.None;
    }

	/// <summary>
	/// Determines whether the avatar is on floor or not.
	/// </summary>
	/// <returns><c>true</c> if the avatar is on floor; otherwise, <c>false</c>.</returns>
    public bool IsOnFloor()
    {
        // The RAIL state counts as floor whatever the hit info says. Otherwise the avatar needs a
        // chunk hit within 0.4 units, over either a floored chunk with positive half width or a
        // platform.
        bool isOnFloor = avatarStateMachine.GetCurrentState() == ActionCode.RAIL ||
         (lastChunkBelowHitInfo.chunk != null && lastChunkBelowHitInfo.hitDistance < 0.4f && 
            ((lastChunkBelowHitInfo.chunk.trackMeshGenerator.hasFloor && lastChunkBelowHitInfo.waypoint.halfWidth > 0f) || lastChunkBelowHitInfo.hitPlatform));
		return isOnFloor;
    }
    	
	#region Movement
    public void MoveAvatarOnFloor(float dt)
    {
        // Gravity restarts from zero every floor step, so UpdateGravity adds only one frame of
        // GravityFloor. For example, -20 with dt 0.02 gives a constant -0.4 push instead of a
        // build-up.
        SetGravitySpeed(0f);
        
        // update avatar speed
        UpdateSpeed(dt, true);

        // rotate returns useful steering information
        RotateAvatar(dt);

        // update avatar gravity
        UpdateGravity(dt, true);

        // move avatar
        MoveAvatar(dt, true, GetEngineSpeed());
    }

    public void MoveAvatarOnAir(float dt)
    {
        // update avatar speed
        UpdateSpeed(dt, false);

        // rotate returns useful steering information
        RotateAvatar(dt);

        // update avatar gravity
        UpdateGravity(dt, false);

        // move avatar
        MoveAvatar(dt, false, GetEngineSpeed());
    }

    /// <summary>
    /// Engine speed and rotation are left untouched here; the forward step uses hitMoveSpeed alone.
    /// </summary>
    public void MoveAvatarOnAirHit(float dt, float hitMoveSpeed)
    {
        UpdateGravity(dt, false);

        // move avatar
        MoveAvatar(dt, false, hitMoveSpeed);
    }

    public void MoveAvatarBraking(float dt)
    {
    }

    public void MoveAvatarOnFly(float dt)
    {
    }

    public void MoveAvatarSimple(float dt, bool isFloor)
    {
        // rotate returns useful steering information
        RotateAvatar(dt);

        // update avatar gravity
        UpdateGravity(dt, isFloor);

        MoveAvatar(dt, isFloor, GetEngineSpeed());
    }

    /// <summary>
    /// Writes the transform directly, bypassing the CharacterController, so only the track check
    /// constrains the pose.
    /// </summary>
    public void MoveAvatarSimple(Vector3 newPosition, Quaternion newRotation, bool avatarOnFloor)
    {        
        // overall path distance
        lastChunkBelowHitInfo = TrackManager.Instance.CurrentPath.CheckTrackCollisionAvatar(ref newPosition, ref newRotation, ref lastMoveCollisionFlags, -trans.up, trans.forward, avatarOnFloor, attributes.BorderRotationSpeed);

        // keep track of the behavior from the chunk where the avatar is currently on
        if (lastChunkBelowHitInfo.chunk != null)
        {
            chunkBehaviorBelow = TrackManager.Instance.CurrentPath.GetChunkBehavior(lastChunkBelowHitInfo.chunk);

            // update flags.lastChunkCount (avatar can be back/forward on the track)
            flags.lastChunkCount = chunkBehaviorBelow.trackCount;
        }
        else
        {
            chunkBehaviorBelow = null;
        }

        // accumulate traveled distance
        if (lastChunkBelowHitInfo.chunk != null)
        {
            avatar.IncreaseTravelledDistance(lastChunkBelowHitInfo.pathDistanceAbsolute);
        }

        trans.rotation = newRotation;
        trans.position = newPosition;
    }
	
	/// <summary>
	/// Moves the avatar using Unity's Character Controller, using engine speed.
	/// </summary>
	/// <param name="dt">The time elapsed since last update.</param>
	/// <param name="avatarOnFloor">Whether avatar is on floor.</param>
	/// <param name="engineSpeedVal">The forward speed to move with.</param>
    public void MoveAvatar(float dt, bool avatarOnFloor, float engineSpeedVal)
    {
        Vector3 newPosition = trans.position;

        // starts considering the avatar rotation dealt with on rotation section
        Quaternion newRotation = trans.rotation;

        // Cleared before the track check fills it by ref, so it holds only this step's track
        // contacts. The CharacterController.Move result is not stored in it.
        lastMoveCollisionFlags = CollisionFlags.None;

        // move avatar forward
        newPosition += trans.forward * engineSpeedVal * dt;

        // vertical movement from gravity acceleration
        newPosition += GetGravitySpeed() * dt * Vector3.up;

        // clamp avatar movement on y axis
        ClampGravity(dt, trans.position, ref newPosition);

        // after all avatar movements were calculated, ask TrackManager where the avatar is supposed to be, then overwrite and align its y axis to the normal
        lastChunkBelowHitInfo = TrackManager.Instance.CurrentPath.CheckTrackCollisionAvatar(ref newPosition, ref newRotation, 
            ref lastMoveCollisionFlags, -trans.up, trans.forward, avatarOnFloor, attributes.BorderRotationSpeed);
        
        // keep track of the behavior from the chunk where the avatar is currently on
        if (lastChunkBelowHitInfo.chunk != null)
        {
            chunkBehaviorBelow = TrackManager.Instance.CurrentPath.GetChunkBehavior(lastChunkBelowHitInfo.chunk);
            
            // update flags.lastChunkCount (avatar can be back/forward on the track)
            flags.lastChunkCount = chunkBehaviorBelow.trackCount;
        }
        else
        {
            chunkBehaviorBelow = null;
        }

        // accumulate traveled distance
        if (lastChunkBelowHitInfo.chunk != null)
        {
            avatar.IncreaseTravelledDistance(lastChunkBelowHitInfo.pathDistanceAbsolute);
		}

        trans.rotation = newRotation;
        // Moves by the delta, so colliders may stop the avatar short of newPosition even after the
        // track snap.
        charController.Move(newPosition - trans.position);
    }

    /// <summary>
    /// Moves the avatar along the trip
    /// </summary>
    public void MoveAvatarTrip(float dt, float engineSpeedVal, float roadGap)
    {
        // move avatar forward
        Vector3 pos = trans.position;        
        pos += trans.forward * engineSpeedVal * dt;
        trans.position = pos;

        // artificial Y movement
        if (roadGap > 0f)
        {
            // Snaps to the ground first so that roadGap is measured from the ground rather than
            // stacking on last frame's height.
            RestRoad();
            trans.position += Vector3.up * roadGap;
        }
    }

    public void RestRoad()
    {
        RaycastHit hit = new RaycastHit();
        // Searches from 2 units above down to 6 below on layers 0, 11 and 13. If the nearest hit
        // is a trigger, the position stays unchanged instead of looking further.
        bool hitted = Physics.Raycast(trans.position + Vector3.up*2f, -Vector3.up, out hit, 8f, 1 << 0 | 1 << 11 | 1 << 13);
        if (hitted && !hit.collider.isTrigger)
        {           
            trans.position = hit.point;
        }
    }
	#endregion
	
	#region Engine
    public void SetFixedSpeed(float value)
    {
        engineSpeedMax = engineSpeed = value;
    }

    public void SetEngineSpeed(float value)
    {
        engineSpeed = value;
    }

    public float GetEngineSpeed()
    {
        return engineSpeed;
    }

    public float GetEngineSpeedMax()
    {
        return engineSpeedMax;
    }
	
	// Engine is independent from acceleration inputted by gravity on slopes 
    public void UpdateSpeed(float dt, float changeSpeed)
    {
        // Relative change proportional to current speed. Speed 10, changeSpeed -0.5 and dt 0.1
        // give 9.5. A speed of zero stays zero.
        engineSpeed += engineSpeed * changeSpeed * dt;
    }

    public void UpdateSpeed(float dt, bool isFloor)
    {
        // The versus end takes over even in the air and skips every other speed rule.
        if (VersusMgr.instance && VersusMgr.instance.GetState() == VersusState.end)
        {
            UpdateVersusEndSpeed();
            return;
        }

        // no powers on air
        if (!isFloor)
        {
            return;
        }

        // The list must be non-empty; its last entry defines top speed.
        AvatarEngineVO[] eng = attributes.engineList;

        // max vehicle speed limit controlled by gravity
        float limit;

        if (flags.hitType == AvatarHitType.Hurt)
        {
            // A hurt avatar jumps straight to top-tier speed, without the engine and ghost
            // multipliers.
            engineSpeedMax = engineSpeed = eng[eng.Length - 1].speedMax * attributes.engineSpeedMul;
        }
        else
        {
            int i = 0;
            // Every tier below whose limit the speed still lies adds its own acceleration in the
            // same frame. Take tiers (max 10, acc 5) and (max 20, acc 2) with speed 8, dt 0.1 and
            // all multipliers 1: speed goes to 8.5 and then 8.7.
            for (; i < eng.Length; ++i)
            {
                limit = eng[i].speedMax * attributes.engineSpeedMul * flags.engineSpeedMultiplier * flags.ghostSpeedMultiplier;

                if (engineSpeed < limit)
                {
                    engineSpeed = Mathf.MoveTowards(engineSpeed, limit, eng[i].speedAcc * attributes.engineAccMul * dt);
                }
            }

            // final speed is max motorbike speed
            limit = eng[eng.Length - 1].speedMax * attributes.engineSpeedMul * flags.engineSpeedMultiplier * flags.ghostSpeedMultiplier;
            // The base cap; the rail and speed-up bonuses below add on top and stack.
            engineSpeedMax = limit;


            ActionCode state = avatarStateMachine.GetCurrentState();

            // super speed up flags
            if (state == ActionCode.RAIL)
            {
                engineSpeedMax += attributes.MaxSpeedRail;

                // MoveTowards also pulls speed down if it is above the rail cap.
                engineSpeed = Mathf.MoveTowards(engineSpeed, engineSpeedMax, attributes.SpeedRailAcc * dt);
            }

            if (flags.speedUpType != SpeedUpType.NONE)
            {
                switch (flags.speedUpType)
                {
                    case SpeedUpType.NONE:
                        break;
                    case SpeedUpType.SPRINTING:
                        engineSpeedMax += attributes.SpeedSprintingAdd;
                        engineSpeed = Mathf.MoveTowards(engineSpeed, engineSpeedMax, attributes.SpeedSprintingAcc * dt);
                        break;
                    case SpeedUpType.SPEED_VERSUS_START:
                        engineSpeedMax += attributes.SpeedVersusStartAdd;
                        engineSpeed = Mathf.MoveTowards(engineSpeed, engineSpeedMax, attributes.SpeedVersusStartAcc * dt);
                        break;
                    case SpeedUpType.SPEED_SHIFT:
                        // SPEED_SHIFT raises the cap by the sprint amount but accelerates with its
                        // own rate.
                        engineSpeedMax += attributes.SpeedSprintingAdd;
                        engineSpeed = Mathf.MoveTowards(engineSpeed, engineSpeedMax, attributes.SpeedShiftAcc * dt);
                        break;
                    case SpeedUpType.SPEED_ITEM_START:
                        engineSpeedMax += attributes.SpeedItemStartAdd;
                        engineSpeed = Mathf.MoveTowards(engineSpeed, engineSpeedMax, attributes.SpeedItemStartAcc * dt);
                        break;
                    case SpeedUpType.SPEED_SKILL_START:
                        engineSpeedMax += attributes.SpeedSkillStartAdd;
                        engineSpeed = Mathf.MoveTowards(engineSpeed, engineSpeedMax, attributes.SpeedSkillStartAcc * dt);
                        break;
                }

                switch (flags.speedDownType)
                {
                    case SpeedDownType.NONE:
                        break;
                    case SpeedDownType.BORDER:
                        break;
                }
            }
            else
            {
                // The check compares against engineSpeedMax, which may include the rail bonus, but
                // the decay target is the base limit.
                if (engineSpeed > engineSpeedMax)
                {
                    engineSpeed = Mathf.MoveTowards(engineSpeed, limit, attributes.SpeedNormalAcc * dt);
                }
            }
        }
    }

    /// <summary>
    /// The first call latches current speed and multiplier. Later calls scale the latched speed by
    /// the multiplier ratio: latched 30 at multiplier 1, now 0.5, gives 15. Lerp clamps, so a
    /// rising multiplier never exceeds 30. The latch survives Reset.
    /// </summary>
    private void UpdateVersusEndSpeed()
    {
        if (isEndEngineBln)
        {
            // Once speed is zero this branch is skipped, which also avoids dividing by a zero
            // latched multiplier.
            if (engineSpeed > 0)
            {
                engineSpeed = Mathf.Lerp(0, endEngineSpeedMax, flags.engineSpeedMultiplier / endEngineSpeedMul);
            }
        }
        else
        {
            isEndEngineBln = true;
            endEngineSpeedMul = flags.engineSpeedMultiplier;
            endEngineSpeedMax = engineSpeed;
            if (endEngineSpeedMul == 0)
            {
                engineSpeed = 0;
            }
        }
    }
	#endregion
	
	#region Gravity
    public float GetGravitySpeed()
    {
        return gravitySpeed;
    }

    public float GetGravitySpeedOld()
    {
        return gravitySpeedOld;
    }

    public void SetGravitySpeed(float value)
    {
        gravitySpeed = value;
        gravitySpeedCount = value;
    }

    public void UpdateGravity(float dt, bool isFloor)
    {
        // Saved before acceleration so callers can compare with the previous frame.
        gravitySpeedOld = gravitySpeed;

        float acceleration = isFloor ? attributes.GravityFloor : attributes.GravityAir;
        gravitySpeed += acceleration * dt;
    }

    private void ClampGravity(float dt, Vector3 oldVec, ref Vector3 newVec)
    {
        // Signed y delta despite the name; Clamp needs MinSpeedVertical <= MaxSpeedVertical.
        float avatarDownwardsSpeed = newVec.y - oldVec.y;
        avatarDownwardsSpeed = Mathf.Clamp(avatarDownwardsSpeed, attributes.MinSpeedVertical * dt, attributes.MaxSpeedVertical * dt);

        newVec.y = avatarDownwardsSpeed + oldVec.y;
    }
	#endregion
	
	#region Rotation & alignment
	/// <summary>
	/// Aligns the avatar based on its greather than 0 motion, a quaternion output from the input rotation and the output normal from the trackmanager hit check.
	/// </summary>
	/// <param name="dt">The time elapsed since last update.</param>
    private void RotateAvatar(float dt)
    {
        Vector3 hitForward = lastChunkBelowHitInfo.hitForward;
        Vector3 hitNormal = lastChunkBelowHitInfo.hitNormal;

        // LookRotation cannot use a zero forward vector.
        if (hitForward == Vector3.zero)
        {
            hitForward = Vector3.forward;
        }

        Quaternion rotation = Quaternion.LookRotation(hitForward, hitNormal);

        // check input normalized axis
        float avatarRotationAxis = 0f;
        // Input may replace hitForward, hence the normalize after.
        avatar.GetAvatarInputTargetRotation(ref avatarRotationAxis, ref hitForward);
        hitForward.Normalize();

        Quaternion targetRotation = Quaternion.LookRotation(hitForward, hitNormal);

        targetRotation = MathUtils.RotateTowards(trans.rotation, targetRotation, attributes.AvatarRotationSpeed * dt);

        // avatar can turn at most MaxAvatarFloorRotation away from the track direction
        float limit = Quaternion.Angle(rotation, targetRotation);
        if (limit > attributes.MaxAvatarFloorRotation)
        {
            // Pulls the turn back toward the track direction. At 60° with a 30° limit, t is 0.5,
            // giving roughly 30°.
            targetRotation = Quaternion.Lerp(rotation, targetRotation, attributes.MaxAvatarFloorRotation / limit);
        }

        // add player input on y axis            
        if (avatarRotationAxis != 0)
        {
            // Applied after the clamp and in local space, so direct input can push past
            // MaxAvatarFloorRotation this frame.
            targetRotation = targetRotation * Quaternion.AngleAxis(avatarRotationAxis * attributes.InputAvatarRotationSpeed * dt, Vector3.up);
        }

        trans.rotation = targetRotation;

        // rotation fix due to shifting        
        avatar.avatarGameObject.transform.localRotation = flags.shiftQuat;
    }
	
	/// <summary>
	/// Aligns the avatar's up axis with the floor normal, based on avatarOnFloor and its lastChunkBelowHitInfo data.
	/// </summary>
	/// <param name="avatarForward">Avatar's current forward vector.</param>
	/// <param name="avatarRotation">Avatar's current rotation.</param>
	/// <param name="avatarOnFloor">Whether the avatar is on floor or not.</param>
	/// <param name="deltaTime">The time elapsed from last end update.</param>
    public void AlignAvatarWithFloor(Vector3 avatarForward, ref Quaternion avatarRotation, bool avatarOnFloor, float deltaTime)
    {
        Vector3 avatarUp;

        if (avatarOnFloor && lastChunkBelowHitInfo.chunk != null)
        {
            avatarUp = lastChunkBelowHitInfo.hitNormal;
        }
        else    // straight align
        {
            avatarUp = Vector3.up;
        }

        // align avatar            
        Quaternion targetRotation = Quaternion.FromToRotation(avatarRotation * Vector3.up, avatarUp) * avatarRotation;

        avatarRotation = MathUtils.RotateTowards(avatarRotation, targetRotation, attributes.AvatarRotationSpeed * deltaTime);
    }
	
	/// <summary>
	/// Gets the avatar input rotation and adjust the player forward direction vector in the xz plane.
	/// </summary>
	/// <returns>The avatar input rotation.</returns>
	/// <param name="hor">The horizontal input axis.</param>
	/// <param name="avatarOnFloor">Whether the avatar is on floor or not.</param>
    public Quaternion GetAvatarInputTargetRotation(float hor, bool avatarOnFloor)
    {
        // update avatar's forward direction to xz plane
        Quaternion targetRotationSteer = Quaternion.AngleAxis(hor * attributes.MaxAvatarFloorRotation, Vector3.up);

        // target rotation is defined by mesh collision and user input
        Vector3 forward;
        Vector3 normal;

        if (avatarOnFloor)
        {
            forward = lastChunkBelowHitInfo.hitForward;
            normal = lastChunkBelowHitInfo.hitNormal;
        }
        else
        {
            forward = lastChunkBelowHitInfo.hitForward;
            // In the air, forward is flattened to the xz plane. A vertical hitForward becomes zero
            // here and falls back below.
            forward.y = 0f;
            forward.Normalize();
            normal = Vector3.up;
        }

        if (forward == Vector3.zero) forward = Vector3.forward;
        targetRotationSteer = targetRotationSteer * Quaternion.LookRotation(forward, normal);

        return targetRotationSteer;
    }

    public void UpdateLastChunkBelowInfo()
    {
        lastChunkBelowHitInfo.Clear();
        lastChunkBelowHitInfo = TrackManager.Instance.CurrentPath.GetChunkBelowInfo(trans.position, -trans.up, trans.forward, 1f);
    }
	#endregion

    #region CharacterController
    public void DisableCharController()
    {
		charController.enabled = false;
    }

    public void EnableCharController()
    {
		// Only changes the controller when it is disabled.
		if (!charController.enabled)
		{
			charController.enabled = true;
		}
    }
    
    public bool IsCharControllerEnabled()
    {
        return charController.enabled;
    }
	#endregion
	
    #region Helpers
    public bool IsColliderInFrontBig()
    {
        // Probes 2 units on all layers; trigger hits are ignored.
        RaycastHit[] aRays = Physics.RaycastAll(trans.position, trans.forward, 2f);
        for (int i = 0; i < aRays.Length; ++i)
        {            
            if (!aRays[i].collider.isTrigger)
                return true;
        }

        return false;
    }

    public bool IsColliderInFrontNearHead()
    {
        // The sphere starts a quarter of the controller height up and matches its radius.
        RaycastHit[] aRays = Physics.SphereCastAll(trans.position + Vector3.up * charController.height / 4f, charController.radius, trans.forward, 2f);
        for (int i = 0; i < aRays.Length; ++i)
        {
            if (!aRays[i].collider.isTrigger)
                return true;
        }

        return false;
    }

    #endregion
}

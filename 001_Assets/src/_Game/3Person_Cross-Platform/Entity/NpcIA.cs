/*
 * Decides NPC state changes from the blackboard at most once every updateGapTime seconds. Each
 * evaluation runs three checks in order, and each may replace the state it is given. CheckEvasion
 * casts rays ahead and to both sides and may move the NPC to a side. CheckJumpNoFloor forces a
 * jump before a chunk with no floor. CheckCloseToChunkBorder returns to idle near the track edge.
 * Because that border check runs last, it can override both earlier results.
 */
using UnityEngine;

public class NpcIA
{
	/// <summary>
	/// RAY_DISTANCE is the length of the forward rays. RAY_BOTH is both the length of the sideways
	/// rays and how far sideways the side-forward rays start.
	/// </summary>
	public const float RAY_DISTANCE = 32;
	public const float RAY_CENTER = 0.4f;//射线高度
	public const float RAY_UP = 1.6f;
	public const float RAY_BOTH = 8;
	
	public float updateGapTime = 0.1f;
	
	private float updateTime = 0;
	public bool allowJump = true;
	public float doubleJumpRandom = 1.0f;
	
	public NpcState Update(NpcBlackboard blackboard, NpcState currentState)
	{
		updateTime -= Time.deltaTime;
		if (updateTime <= 0)
		{
			currentState = CheckEvasion(blackboard, currentState);

                currentState = CheckJumpNoFloor(blackboard, currentState);
			
			currentState = CheckCloseToChunkBorder(blackboard, currentState);
			
			// The timer restarts from updateGapTime; with a value of 0 the checks run every frame.
			updateTime = updateGapTime;
		}
	
		return currentState;
	}

    private NpcState CheckEvasion( NpcBlackboard blackboard, NpcState currentState )
    {
        // The cooldown goes down by updateGapTime once per evaluation, not by elapsed time.
        blackboard.dontJumpToAvoidObstacleCooldownTime -= updateGapTime;
		
		// Evasion never interrupts a jump that is under way.
		if (currentState == NpcStates.doubleJump)
			return currentState;
	
		float leftHitDistance = 0f; 
		float rightHitDistance = 0f;
		Vector3 position = blackboard.position;
		TrackChunkHitInfo track = blackboard.lastHitInfo;
		
		NPCDirection hitDirection = NPCDirection.NONE;
		
		//Forward
		if (hitDirection == NPCDirection.NONE)
		{
			RaycastHit raycastHit;
			bool rayHit = Physics.Raycast(position, blackboard.forward, out raycastHit, RAY_DISTANCE, 10241);
			// IsBadHit returns true for a blocked ray. A clear forward ray marks SELF, which leads
			// to no state change.
			if (!IsBadHit(rayHit, raycastHit))
			{
				hitDirection = NPCDirection.SELF;
			}
		}
		
			if (hitDirection == NPCDirection.NONE)
			{
				// The -tangent (LEFT) probe runs only if a step of RAY_BOTH that way stays inside
				// the half-width: with a half-width of 10 and an offset of -1, -9 > -10 allows it.
				if (track.pathTangetDistance - RAY_BOTH > -track.waypoint.halfWidth)
				{
					RaycastHit raycastHit;
					bool rayHit = Physics.Raycast(position, -track.waypoint.tangent, out raycastHit, RAY_BOTH, 10241);
					if (!IsBadHit(rayHit, raycastHit))
					{
						RaycastHit rightFrontRaycastHit;
						// If the side is open, a forward ray from that side lane checks whether
						// the lane is clear. If it is blocked, the hit distance is kept for the
						// fallback choice.
						bool rightFrontRayHit = Physics.Raycast(position - track.waypoint.tangent * RAY_BOTH, blackboard.forward, out rightFrontRaycastHit, RAY_DISTANCE, 10241);
						if (!IsBadHit(rightFrontRayHit, rightFrontRaycastHit))
						{
							hitDirection = NPCDirection.LEFT;
						}
						else
						{
							leftHitDistance = rightFrontRaycastHit.distance;
						}
					}
				}
			}
				
			if (hitDirection == NPCDirection.NONE)
			{
				if (track.pathTangetDistance + RAY_BOTH < track.waypoint.halfWidth)
				{
					RaycastHit raycastHit;
					bool rayHit = Physics.Raycast(position, track.waypoint.tangent, out raycastHit, RAY_BOTH, 10241);
					if (!IsBadHit(rayHit, raycastHit))
					{
						RaycastHit leftFrontRaycastHit;
						bool leftFrontRayHit = Physics.Raycast(position + track.waypoint.tangent * RAY_BOTH, blackboard.forward, out leftFrontRaycastHit, RAY_DISTANCE, 10241);
						if (!IsBadHit(leftFrontRayHit, leftFrontRaycastHit))
						{
							hitDirection = NPCDirection.RIGHT;
						}
						else
						{
							rightHitDistance = leftFrontRaycastHit.distance;
						}
					}
				}
			}
			
			if (hitDirection == NPCDirection.NONE)
			{
				// When no lane is clear, the side whose forward obstacle is farther away wins.
				// Ties, and sides that were not probed (distance 0), go RIGHT.
				if ( leftHitDistance > rightHitDistance)
				{
					hitDirection = NPCDirection.LEFT;
				}
				else{
					hitDirection = NPCDirection.RIGHT;
				}
			}
				
				if (hitDirection == NPCDirection.LEFT)
			{
				blackboard.dontJumpToAvoidObstacleCooldownTime = 2;
				// Side targets are ±0.7 in the normalized lateral range, and obstacle jumps get a
				// 2-second cooldown.
				blackboard.alignTangentDistance = -0.7f;
				blackboard.moveDirection = -1;
				currentState = NpcStates.moveToTheSide;
				
				return currentState;
			}
			else if (hitDirection == NPCDirection.RIGHT)
			{
				blackboard.dontJumpToAvoidObstacleCooldownTime = 2;
				blackboard.alignTangentDistance = 0.7f;
				blackboard.moveDirection = 1;
				currentState = NpcStates.moveToTheSide;
				
				return currentState;
			}
			
			return currentState;
    }
    
    private bool IsBadHit(bool isRayHit, RaycastHit raycastHit)
    {
        if (isRayHit)
        {
            // A trigger counts as blocking only on layer 15; any solid collider counts as
            // blocking.
            if (raycastHit.collider.isTrigger)
            {
                if (raycastHit.transform.gameObject.layer == 15)
                {
                    return true;
                }
				return false;
            }
            return true;
        }
		return false;	
    }
    
    /// <summary>
    /// The jump fires when the NPC is within detectJumpDistance of the chunk's last waypoint, for
    /// example at track distance 96 with detectJumpDistance 5 and the last waypoint at 100.
    /// </summary>
    private NpcState CheckJumpNoFloor(NpcBlackboard blackboard, NpcState currentState)
    {
        //下一个chunk之前跳跃
        if (blackboard.lastHitInfo.waypoint.trackDistanceAbsolute + blackboard.detectJumpDistance > blackboard.lastHitInfo.chunk.LastWaypoint().trackDistanceAbsolute)
        {
            TrackChunkBehavior nextChunkBehavior = TrackManager.Instance.CurrentPath.GetNextChunkBehavior(blackboard.lastHitInfo.chunk);//取得下一关卡断块
            if (nextChunkBehavior != null)
            {
                if (!nextChunkBehavior.chunk.trackMeshGenerator.hasFloor)
                {
                    blackboard.Jump = true;
                    currentState = NpcStates.doubleJump;
                    return currentState;
                }
            }
        }
        return currentState;
    }
	
	//靠近chunk边沿时，转变路线状态
	private NpcState CheckCloseToChunkBorder(NpcBlackboard blackboard, NpcState currentState)
	{
		// The state returns to idle when the NPC is past maxChunkCenterDistance on one side and
		// the target lies even farther out on that side. With a limit of 0.9 and a position of
		// 0.95, a target of 1.0 gives idle, while a target of 0.7 keeps the state.
		if ((blackboard.normalizedTangentDistance > blackboard.maxChunkCenterDistance && blackboard.maxChunkCenterDistance < blackboard.alignTangentDistance)
		    ||(blackboard.normalizedTangentDistance < -blackboard.maxChunkCenterDistance && -blackboard.maxChunkCenterDistance > blackboard.alignTangentDistance))
		{
			currentState = NpcStates.idle;
		}
		
		return currentState;
	}
}

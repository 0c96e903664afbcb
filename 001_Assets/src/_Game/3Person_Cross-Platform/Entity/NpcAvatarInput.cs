/*
 * Drives an NPC avatar's input from a small AI. On each input update, while VersusMgr is in versus
 * and the avatar stands on a chunk, UpdateBlackboard copies the avatar's physics and state into an
 * NpcBlackboard. NpcIA may then switch the current NpcState, and that state's own Update writes
 * steering and jump values back into the blackboard. CopyInputFromBlackboard moves those values
 * into the AvatarInput fields. Awake sets the fixed blackboard parameters, starts in the idle
 * state and creates the NpcIA; OnReset sets how often the IA checks again.
 */
using UnityEngine;

public class NpcAvatarInput : AvatarInput 
{
	//----------------------------------
	//	Consts
	//----------------------------------
	
	public float detectCollisionDistance = 30;
	public float detectJumpDistance = 5;
	public float maxChunkCenterDistance = 0.9f;
	public bool allowJump = true;
	public float doubleJumpRandom = 1.0f;
	
    //----------------------------------
    //	Components
    //----------------------------------
	
	private NpcBlackboard blackboard = new NpcBlackboard();
	
	private NpcState state;
	private NpcIA ia;

	private Transform avatarTransform;
    private NpcSpeedContrl speedContrl;

    /// <summary>
    /// This is copied into alignTangentDistance before the IA runs, so it is the lateral target the
    /// state steers toward when the IA sets none.
    /// </summary>
    public float roadSite = 0;

    public float roadSiteNow=0;
	
	//----------------------------------
	//	MonoBehaviour
	//----------------------------------
	
	public override void Awake()
	{
		base.Awake();
        speedContrl = GetComponent<NpcSpeedContrl>();
        blackboard.avoidingObstacle = false;
        
		avatarTransform = avatar.transform;

		UpdateBlackboardNpcParameters();
		
		if (state == null)
			state = NpcStates.idle;
		
		if (ia == null)
		{
			ia = new NpcIA();
			ia.allowJump = allowJump;
			ia.doubleJumpRandom = doubleJumpRandom;
		}
	}
	
	
    //NOTE NPC获取输入
	protected override void OnUpdateInput() 
	{
		if (VersusMgr.instance &&
		    VersusMgr.instance.GetState() == VersusState.versus &&
			avatar.physics.lastChunkBelowHitInfo.chunk != null)
		{
			UpdateBlackboard();

            // This is overwritten on every update, so a side target that NpcIA sets applies only
            // to the state update of that same frame.
            blackboard.alignTangentDistance = roadSite;
			state = ia.Update(blackboard, state);
			state = state.Update(blackboard);

            if (state == NpcStates.moveToTheSide)
			{
				if (avatar.IsGhost)
				{
					((GhostAvatar)avatar).RestRoadSite(blackboard.alignTangentDistance);
				}
			}
			
			CopyInputFromBlackboard();
		}
    }	
	
	//----------------------------------
	//	Blackboard
	//----------------------------------
	
	private void UpdateBlackboardNpcParameters()
	{
		blackboard.detectCollisionDistance = detectCollisionDistance;
		blackboard.detectJumpDistance = detectJumpDistance;
		blackboard.maxChunkCenterDistance = maxChunkCenterDistance;
	}
	
	private void UpdateBlackboard()
	{
		blackboard.HorizontalRotation = HorizontalRotation;
		blackboard.Jump = false;
		blackboard.lastHitInfo = avatar.physics.lastChunkBelowHitInfo;
		// Dividing by the waypoint half-width scales the lateral offset to about -1..1: an offset
		// of 3 on a half-width of 6 gives 0.5.
		blackboard.normalizedTangentDistance = blackboard.lastHitInfo.pathTangetDistance / blackboard.lastHitInfo.waypoint.halfWidth;

        roadSiteNow = blackboard.normalizedTangentDistance;
        // The probe point sits 1.2 controller radii in front of the avatar, so NpcIA's raycasts
        // start ahead of its own collider.
        blackboard.position = avatarTransform.position + avatarTransform.forward * avatar.physics.charController.radius * 1.2f;
        blackboard.forward = avatarTransform.forward;
        blackboard.state = avatar.avatarStateMachine.GetCurrentState();
        blackboard.stateTime = avatar.avatarStateMachine.GetCurrentActionTime();
	}
	
	private void CopyInputFromBlackboard()
	{
		HorizontalRotation = blackboard.HorizontalRotation;
		
		Jump = blackboard.Jump;
		// Jump and JumpDown get the same value.
		JumpDown = blackboard.Jump;
	}
	
	//----------------------------------
	//	AvatarInput
	//----------------------------------
	
	protected override void OnReset()
	{
        blackboard.avoidingObstacle = false;
        //NOTE 处理跳跃更新时间
        if (ia != null)
        {
            if (avatar.IsGhost)
            {
                // Ghost avatars let the IA check every frame; other NPCs take an interval from
                // NpcManager based on their NpcSpeedContrl level.
                ia.updateGapTime = 0;
            }
            else if (speedContrl != null)
            {
                ia.updateGapTime = NpcManager.Instance.GetNpcAI(speedContrl.GetNpcIALevel());
            }
        }
    }
}

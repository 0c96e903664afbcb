/*
 * Steers an NPC sideways with small state objects that read and write a shared NpcBlackboard. Each
 * Update returns the state to run next, so the caller must keep the result and call it later. Idle
 * starts a side move once normalizedTangentDistance strays more than MOVE_GAP from
 * alignTangentDistance, MoveToSide steers back until inside the gap, and DoubleJump requests jumps
 * while the state is NORMAL or SPRINT.
 */
using UnityEngine;

public class NpcBlackboard
{

    public float detectCollisionDistance;
    public float detectJumpDistance;
    public float alignTangentDistance = 0;
    public float maxChunkCenterDistance;

    public ActionCode state;
    public float stateTime;

    public TrackChunkHitInfo lastHitInfo;
    public float normalizedTangentDistance;
    public Vector3 position;
    public Vector3 forward;

    public float moveDirection;
    public bool avoidingObstacle;
    public float dontJumpToAvoidObstacleCooldownTime;

    // state data
    public float HorizontalRotation;
    public bool Jump;
}
public class NpcState
{
    // Npc每次横向移动的距离 具体的状态由 moveDirection 指定
    protected const float MOVE_GAP = 0.1f;
    public virtual NpcState Update(NpcBlackboard blackboard)
    {
        return this;
    }
}
public class NpcStates
{
    /// <summary>
    /// The states have no fields, so these shared instances can serve every NPC; all per-NPC data
    /// lives in the blackboard.
    /// </summary>
    public static NpcStateIdle idle = new NpcStateIdle();
    public static NpcStateMoveToSide moveToTheSide = new NpcStateMoveToSide();
    public static NpcStateDoubleJump doubleJump = new NpcStateDoubleJump();
}

public class NpcStateDoubleJump : NpcState
{
    public override NpcState Update(NpcBlackboard blackboard)
    {
        blackboard.HorizontalRotation = 0;

        if (blackboard.state == ActionCode.NORMAL || blackboard.state == ActionCode.SPRINT)
        {
            blackboard.Jump = true;
        }
        else
        {
            return NpcStates.idle;
        }

        return this;
    }
}

public class NpcStateIdle : NpcState
{
    public override NpcState Update(NpcBlackboard blackboard)
    {
        blackboard.HorizontalRotation = 0;

        blackboard.moveDirection = 0;

        // Align 0 and distance 0.25 exceeds 0.1, so moveDirection becomes -1.
        if (blackboard.normalizedTangentDistance > blackboard.alignTangentDistance + MOVE_GAP)
        {

            blackboard.moveDirection = -1;
            return NpcStates.moveToTheSide;
        }
        else if (blackboard.normalizedTangentDistance < blackboard.alignTangentDistance - MOVE_GAP)
        {

            blackboard.moveDirection = 1;
            return NpcStates.moveToTheSide;
        }
        return this;
    }
}

public class NpcStateMoveToSide : NpcState
{
    public override NpcState Update(NpcBlackboard blackboard)
    {

        // The same case gives diff -0.25, so HorizontalRotation stays -1 until the gap falls below
        // 0.1.
        float diff = blackboard.alignTangentDistance - blackboard.normalizedTangentDistance;
        if (Mathf.Abs(diff) < MOVE_GAP)
        {
            blackboard.HorizontalRotation = 0;
            return NpcStates.idle;
        }
        else
        {
            blackboard.HorizontalRotation = Mathf.Sign(diff);
        }
        return this;
    }
}

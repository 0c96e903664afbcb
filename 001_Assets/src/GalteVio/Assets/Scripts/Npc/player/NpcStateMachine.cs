/*
 * Sets up the NPC avatar's action state machine by overriding two AvatarStateMachine hooks.
 * InitActions registers the action objects, and InitEventMatrix fills a transition table of source
 * code, target code and triggering event. NORMAL is the hub most states fall back to, and DYING
 * has no outgoing edge, so it ends the table.
 */
using UnityEngine;

public class NpcStateMachine : AvatarStateMachine
{

    protected override void InitActions()
    {
        // Each action gets the same avatar reference, so all of them act on this one NPC.
        AddAction(new ActSliding(avatar));
        AddAction(new ActSpriting(avatar));
        AddAction(new ActJumping(avatar));
        AddAction(new ActDoubleJumping(avatar));
        AddAction(new ActOnAir(avatar));
        AddAction(new ActNpcDead(avatar));
        AddAction(new ActHitWall(avatar));
        AddAction(new ActBraking(avatar));
    }

    protected override void InitEventMatrix()
    {
        // From NORMAL the NPC can jump, hit a wall, die, leave the floor, sprint or brake.
        AddEventTransition(ActionCode.NORMAL, ActionCode.JUMPING, new EvnJump());
        AddEventTransition(ActionCode.NORMAL, ActionCode.HITTING_WALL, new EvnHitWall());
        // Every source state below gets both EvnDead and EvnDeadFall toward DYING, so either event
        // kills from anywhere.
        AddEventTransition(ActionCode.NORMAL, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.NORMAL, ActionCode.DYING, new EvnDeadFall());
        AddEventTransition(ActionCode.NORMAL, ActionCode.ON_AIR, new EvnNotOnFloor());
        AddEventTransition(ActionCode.NORMAL, ActionCode.SPRINT, new EvnSprint());
        AddEventTransition(ActionCode.NORMAL, ActionCode.BRAKING, new EvnBrake());

        // Braking has no jump or sprint edge; EvnStopBrake must first return it to NORMAL.
        AddEventTransition(ActionCode.BRAKING, ActionCode.NORMAL, new EvnStopBrake());
        AddEventTransition(ActionCode.BRAKING, ActionCode.HITTING_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.BRAKING, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.BRAKING, ActionCode.DYING, new EvnDeadFall());
        AddEventTransition(ActionCode.BRAKING, ActionCode.ON_AIR, new EvnNotOnFloor());

        // Sprinting may jump directly but has no braking edge.
        AddEventTransition(ActionCode.SPRINT, ActionCode.NORMAL, new EvnStopSprint());
        AddEventTransition(ActionCode.SPRINT, ActionCode.HITTING_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.SPRINT, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.SPRINT, ActionCode.DYING, new EvnDeadFall());
        AddEventTransition(ActionCode.SPRINT, ActionCode.JUMPING, new EvnJump());
        AddEventTransition(ActionCode.SPRINT, ActionCode.ON_AIR, new EvnNotOnFloor());


        AddEventTransition(ActionCode.JUMPING, ActionCode.NORMAL, new EvnOnFloor());
        AddEventTransition(ActionCode.JUMPING, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.JUMPING, ActionCode.DYING, new EvnDeadFall());
        AddEventTransition(ActionCode.JUMPING, ActionCode.HITTING_WALL, new EvnHitWall());
        // A second jump is reachable only from JUMPING and water skipping, never straight from
        // NORMAL.
        AddEventTransition(ActionCode.JUMPING, ActionCode.DOUBLE_JUMPING, new EvnDoubleJump());
        AddEventTransition(ActionCode.JUMPING, ActionCode.ON_SLIDABLE_WATER, new EvnWaterSkip());

        // No jump leaves DOUBLE_JUMPING, so another jump needs a water skip in between, as in
        // DOUBLE_JUMPING, ON_SLIDABLE_WATER, DOUBLE_JUMPING.
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.NORMAL, new EvnOnFloor());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.DYING, new EvnDeadFall());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.HITTING_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.DOUBLE_JUMPING, ActionCode.ON_SLIDABLE_WATER, new EvnWaterSkip());

        AddEventTransition(ActionCode.ON_SLIDABLE_WATER, ActionCode.NORMAL, new EvnOnFloor());
        AddEventTransition(ActionCode.ON_SLIDABLE_WATER, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.ON_SLIDABLE_WATER, ActionCode.DYING, new EvnDeadFall());
        AddEventTransition(ActionCode.ON_SLIDABLE_WATER, ActionCode.HITTING_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.ON_SLIDABLE_WATER, ActionCode.DOUBLE_JUMPING, new EvnDoubleJump());
        // The self edge lets one water skip follow another before landing.
        AddEventTransition(ActionCode.ON_SLIDABLE_WATER, ActionCode.ON_SLIDABLE_WATER, new EvnWaterSkip());

        // A wall hit ends only through EvnHitWallEnd or death.
        AddEventTransition(ActionCode.HITTING_WALL, ActionCode.NORMAL, new EvnHitWallEnd());
        AddEventTransition(ActionCode.HITTING_WALL, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.HITTING_WALL, ActionCode.DYING, new EvnDeadFall());

        // Leaving the floor without jumping still allows a jump or a water skip, and landing
        // returns to NORMAL.
        AddEventTransition(ActionCode.ON_AIR, ActionCode.NORMAL, new EvnOnFloor());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.HITTING_WALL, new EvnHitWall());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.DYING, new EvnDead());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.DYING, new EvnDeadFall());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.JUMPING, new EvnJump());
        AddEventTransition(ActionCode.ON_AIR, ActionCode.ON_SLIDABLE_WATER, new EvnWaterSkip());
    }
}

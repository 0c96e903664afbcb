/*
 * Defines the concrete conditions the avatar state machine tests, each class binding an EventCode
 * through its constructor. Every Check reads shared state set up by SetStateMachineRef: the
 * avatar's flags, attributes and physics, plus singletons such as TrackManager and VersusMgr. Most
 * checks compare a flag or enum that other code writes. Some add physics queries such as
 * IsOnFloor, or vehicle fuel and damage. EvnDeadFall carries the geometry: it tests the avatar's
 * offset from the path plane and the track width, then probes ahead along the track before
 * reporting a fall.
 */
using UnityEngine;

public class EvnAlways : IEvent
{
    public EvnAlways()
        : base(EventCode.EVN_ALWAYS)
    { }

    /// <summary>
    /// Check reads no fields, so it holds even before SetStateMachineRef has been called.
    /// </summary>
    public override bool Check()
    {
        return true;
    }
}

public class EvnAttack : IEvent
{
    public EvnAttack()
        : base(EventCode.EVN_ATTACK)
    { }

    public override bool Check()
    {
        return flags.hitType == AvatarHitType.Move;
    }
}

public class EvnAttackEnd : IEvent
{
    public EvnAttackEnd()
        : base(EventCode.EVN_ATTACK_END)
    { }

    public override bool Check()
    {
        // Allow counts as finished as well as None, so a hit type that goes from Move to Allow
        // fires this event.
        return flags.hitType == AvatarHitType.None || flags.hitType == AvatarHitType.Allow;
    }
}

public class EvnBirdHit : IEvent
{
    public EvnBirdHit()
        : base(EventCode.EVN_BIRD_HIT)
    { }

    public override bool Check()
    {
        // True on a kite vehicle hit when no vehicle object was recorded or the recorded one can
        // be equipped; a recorded vehicle that cannot be equipped suppresses the event.
        return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.KITE && (flags.vehicleHitVehicle == null || flags.vehicleHitVehicle.CanBeEquipped);
    }
}

public class EvnBrake : IEvent
{
    public EvnBrake()
        : base(EventCode.EVN_BRAKE)
    { }

    public override bool Check()
    {
        return false;
    }
}

public class EvnDead : IEvent
{
    public EvnDead()
        : base(EventCode.EVN_DEAD)
    { }

    public override bool Check()
    {
        // Fires whenever Alive is false in any game mode, unlike EvnDeadFall, which only tests
        // during versus play.
        return !avatar.Alive;
    }
}

public class EvnDeadFall : IEvent
{
    /// <summary>
    /// The parameterless form binds the fall test to EVN_DEAD_FALL.
    /// </summary>
    public EvnDeadFall() : this(EventCode.EVN_DEAD_FALL)
    { }

    /// <summary>
    /// Lets a caller bind the same fall test to another event code.
    /// </summary>
    public EvnDeadFall(EventCode code)
        : base(code)
    { }

    public override bool Check()
    {
        // deadfall on versus
        if (avatar.flags.versusState != VersusState.versus)
            return false;

        // Only a living avatar can fall out; a dead one drops through to false.
        if (avatar.Alive)
        {
            // Uses the hit info stored by the latest physics move instead of querying the track
            // again, so the result reflects that move.
            TrackChunkHitInfo info = physics.lastChunkBelowHitInfo;

            // no chunk below the avatar
            if (info.chunk == null)
            {
                // With no chunk found below, the fall is reported at once, without the look-ahead
                // probe.
                return true;
            }
            // below avatar.attributes.AvatarDyingBelowFloorDistance along the plane's normal
            else if (((info.chunk.trackMeshGenerator.type != TrackMeshGeneratorType.Water && info.pathPlaneDistance < avatar.attributes.AvatarDyingBelowFloorDistance) || (info.chunk.trackMeshGenerator.type == TrackMeshGeneratorType.Water && info.pathPlaneDistance < -1f)) &&
                // outside the track width (using the sidewall offset) or over a chunk without floor
                ((info.chunk.sidewallMeshGenerator.hasRightWall ?
                info.pathTangetDistance > (info.waypoint.halfWidth + 2f) : info.pathTangetDistance > (info.waypoint.halfWidth)) ||
                (info.chunk.sidewallMeshGenerator.hasLeftWall ?
                info.pathTangetDistance < (-info.waypoint.halfWidth + 2f) : info.pathTangetDistance < (-info.waypoint.halfWidth)) ||
                !info.chunk.trackMeshGenerator.hasFloor))
            {
                // checks with GetChunkAheadAndBelowInfo
                bool isOutBelow = TrackManager.Instance.CurrentPath.GetChunkAheadAndBelowInfo(info.chunk, avatar.trans.position, -avatar.trans.up, 1f, 400f, 100f).chunk == null;    // 400m ahead and 100m below along the path direction
                // Reached only when the avatar is below the dying distance from the path plane
                // (below -1 on water chunks) and is either past the side limits or over a chunk
                // without floor. The right limit is halfWidth+2 with a right wall, else halfWidth;
                // the left limit is -halfWidth+2 with a left wall, else -halfWidth. Example with
                // halfWidth 5: right limit 7 or 5, left limit -3 or -5.
                if (isOutBelow)
                {
                    // A null chunk from the look-ahead means no track was found ahead and below,
                    // so the fall is reported.
                    return true;
                }
            }
        }

        // Reached for a dead avatar, for one within the plane and width limits, or when the
        // look-ahead found a chunk.
        return false;
    }
}

public class EvnDoubleJump : IEvent
{
    public EvnDoubleJump()
        : base(EventCode.EVN_DJUMP)
    { }

    public override bool Check()
    {
        return false;
    }
}

public class EvnGrindingReachsEndOfRail : IEvent
{
    public EvnGrindingReachsEndOfRail()
        : base(EventCode.EVN_GRINDING_REACHS_END_OF_RAIL)
    { }

    public override bool Check()
    {
        // Equal values count as the end, so the event fires as soon as the distance from the mount
        // point reaches the rail's total length.
        return flags.railHitDisFromMountPoint >= flags.railHitTotalDistance;
    }
}

public class EvnHitWall : IEvent
{
    public EvnHitWall()
        : base(EventCode.EVN_HIT_WALL)
    { }

    public override bool Check()
    {
        // Reads the flag that AvatarPhysics.SetSimulateHitWall raises and AvatarPhysics.Reset
        // clears.
        return physics.simulateHitWall;
    }
}

public class EvnHitWallEnd : IEvent
{
    public EvnHitWallEnd()
        : base(EventCode.EVN_HIT_WALL_END)
    { }

    public override bool Check()
    {
        // All three must hold: the bounce has lasted longer than MinBounceDurationTime, physics
        // reports floor contact or any collision in the last move, and the hit-wall animation has
        // finished.
        return flags.hitWallStateTime > attributes.MinBounceDurationTime && physics.HitSomething() && avatar.avatarAnimation.IsHitWallAnimationFinished();
    }
}

public class EvnJetpackHit : IEvent
{
    public EvnJetpackHit()
        : base(EventCode.EVN_JETPACK_HIT)
    { }

    public override bool Check()
    {
        // Unlike EvnBirdHit, a jetpack hit fires only when no vehicle object was recorded with it.
        return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.JETPACK && flags.vehicleHitVehicle == null;
    }
}

public class EvnJump : IEvent
{
    public EvnJump()
        : base(EventCode.EVN_JUMP)
    { }

    public override bool Check()
    {
        // Fires on jump input or when the avatar has left the floor, provided there is no vehicle,
        // the vehicle allows jumping, or it has run out of fuel. A fuelled vehicle that forbids
        // jumping blocks both cases.
        return (avatar.avatarInput.Jump || !physics.IsOnFloor()) &&
            (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowJumping || avatar.ActiveVehicle.HasFuel == false);
    }
}

public class EvnJumpToStomp : IEvent
{
    public EvnJumpToStomp()
        : base(EventCode.EVN_JUMP_TO_STOMP)
    { }

    public override bool Check()
    {
        return false;
    }
}

public class EvnNotOnFloor : IEvent
{
    public EvnNotOnFloor()
        : base(EventCode.EVN_NOT_ON_FLOOR)
    { }

    public override bool Check()
    {
        // IsOnFloor holds in the RAIL state, or when the chunk below is closer than 0.4 and either
        // has floor with a positive half width or is a platform.
        return !physics.IsOnFloor();
    }
}

public class EvnOnFloor : IEvent
{
    public EvnOnFloor()
        : base(EventCode.EVN_ON_FLOOR)
    { }

    public override bool Check()
    {
        // For the same physics state exactly one of this and EvnNotOnFloor holds.
        return physics.IsOnFloor();
    }
}

public class EvnPortalEnterEnd : IEvent
{
    public EvnPortalEnterEnd()
        : base(EventCode.EVN_PORTAL_ENTER_END)
    { }

    public override bool Check()
    {
        // portalTime must exceed 0.01 as well as TrackManager reporting entry complete; while
        // portalTime is 0 this stays false.
        return flags.portalTime > 0.01f && TrackManager.Instance.EnterPortalCompleted;
    }
}

public class EvnPortalEnterHit : IEvent
{
    public EvnPortalEnterHit()
        : base(EventCode.EVN_PORTAL_ENTER_HIT)
    { }

    public override bool Check()
    {
        return flags.portalEnterHit;
    }
}

public class EvnPortalExitEnd : IEvent
{
    public EvnPortalExitEnd()
        : base(EventCode.EVN_PORTAL_EXIT_END)
    { }

    public override bool Check()
    {
        // Same time gate as the entry check, but waits for TrackManager to report the exit
        // complete.
        return flags.portalTime > 0.01f && TrackManager.Instance.ExitPortalCompleted;
    }
}

public class EvnPortalExitHit : IEvent
{
    public EvnPortalExitHit()
        : base(EventCode.EVN_PORTAL_EXIT_HIT)
    { }

    public override bool Check()
    {
        // The exit hit flag counts only while TrackManager says the avatar is inside a portal.
        return flags.portalExitHit && TrackManager.Instance.InsidePortal;
    }
}

public class EvnRespawn : IEvent
{
    public EvnRespawn()
        : base(EventCode.EVN_RESPAWN)
    { }

    public override bool Check()
    {
        // Either the dead time passes avatarDeadTime, or skip is pressed after the current action
        // has run more than 0.5; an earlier skip press is ignored.
        return (flags.deadTime > attributes.avatarDeadTime) || (AvatarInput.IsSkipPressed() && sm.GetCurrentActionTime() > 0.5f);
    }
}

public class EvnSafetySpring : IEvent
{
    public EvnSafetySpring()
        : base(EventCode.EVN_SAFETY_SPRING)
    { }

    public override bool Check()
    {
        return flags.useSafetySpring;
    }
}

public class EvnSideImpact : IEvent
{
    public EvnSideImpact()
        : base(EventCode.EVN_SIDE_IMPACT)
    { }

    public override bool Check()
    {
        // A side speed above 0.5 in either direction triggers, for example -0.6 does while 0.4
        // does not, but only once the invulnerability time is at or below zero.
        return (Mathf.Abs(flags.sideImpactSpeed) > 0.5f) && flags.sideImpactInvulnerabilityTime <= 0.0f;
    }
}

public class EvnSlalom : IEvent
{
    public EvnSlalom()
        : base(EventCode.EVN_SLALOM)
    { }

    public override bool Check()
    {
        return false;
    }
}

public class EvnSlalomFromBrake : IEvent
{
    public EvnSlalomFromBrake()
        : base(EventCode.EVN_SLALOM_FROM_BRAKE)
    { }

    private const float BRAKE_TO_SLALOM_TIME_TOLERANCE = 0.25f;

    public override bool Check()
    {
        return false;
    }
}

public class EvnSnowballDestroyed : IEvent
{
    public EvnSnowballDestroyed()
        : base(EventCode.EVN_SNOWBALL_DESTROYED)
    { }

    public override bool Check()
    {
        // Short-circuits on the type test, so ActiveVehicle is read only when a snowball is
        // active; it then fires on no fuel or damage resistance at or below zero.
        return avatar.ActiveVehicleType != VehicleType.SNOWBALL || !avatar.ActiveVehicle.HasFuel || avatar.ActiveVehicle.damageResistance <= 0;
    }
}

public class EvnSnowballHit : IEvent
{
    public EvnSnowballHit()
        : base(EventCode.EVN_SNOWBALL_HIT)
    { }

    public override bool Check()
    {
        // Any snowball vehicle hit counts, with no equip check unlike EvnBirdHit.
        return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.SNOWBALL;
    }
}

public class EvnSnowmobileBrake : IEvent
{
    public EvnSnowmobileBrake()
        : base(EventCode.EVN_SNOWMOBILE_BRAKE)
    { }

    public override bool Check()
    {
        return false;
    }
}

public class EvnSnowmobileDestroyed : IEvent
{
    public EvnSnowmobileDestroyed()
        : base(EventCode.EVN_SNOWMOBILE_DESTROYED)
    { }

    public override bool Check()
    {
        // Same shape as the snowball check, but reads fuel directly against zero instead of
        // HasFuel.
        return avatar.ActiveVehicleType != VehicleType.SNOWMOBILE || avatar.ActiveVehicle.damageResistance <= 0 || avatar.ActiveVehicle.fuel <= 0;
    }
}

public class EvnSnowmobileDoubleJump : IEvent
{
    public EvnSnowmobileDoubleJump()
        : base(EventCode.EVN_SNOWMOBILE_DJUMP)
    { }

    public override bool Check()
    {
        // Reads JumpDown instead of the Jump that EvnJump uses, with the same vehicle gate.
        return avatar.avatarInput.JumpDown && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowJumping || avatar.ActiveVehicle.HasFuel == false);
    }
}

public class EvnSnowmobileHit : IEvent
{
    public EvnSnowmobileHit()
        : base(EventCode.EVN_SNOWMOBILE_HIT)
    { }

    public override bool Check()
    {
        return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.SNOWMOBILE;
    }
}

public class EvnSprint : IEvent
{
    public EvnSprint()
        : base(EventCode.EVN_SPRINT)
    { }

    public override bool Check()
    {
        // EvnSprint and EvnStopSprint both need floor contact, so neither fires while the avatar
        // is airborne.
        return physics.IsOnFloor() && flags.speedUpType != SpeedUpType.NONE;
    }
}

public class EvnStomp : IEvent
{
    public EvnStomp()
        : base(EventCode.EVN_STOMP)
    { }

    public override bool Check()
    {
        return false;
    }
}

public class EvnStopBrake : IEvent
{
    public EvnStopBrake()
        : base(EventCode.EVN_STOP_BRAKE)
    { }

    public override bool Check()
    {
        return true;
    }
}

public class EvnStopSprint : IEvent
{
    public EvnStopSprint()
        : base(EventCode.EVN_STOP_SPRINT)
    { }

    public override bool Check()
    {
        return physics.IsOnFloor() && flags.speedUpType == SpeedUpType.NONE;
    }
}

public class EvnStopUsingBird : IEvent
{
    public EvnStopUsingBird()
        : base(EventCode.EVN_STOP_USING_BIRD)
    { }

    public override bool Check()
    {
        // The cast to VehicleBird runs only after the checks have found an active kite that still
        // has fuel; ShouldUnequipBird then decides.
        return avatar.ActiveVehicleType != VehicleType.KITE || !avatar.ActiveVehicle.HasFuel || (avatar.ActiveVehicle as VehicleBird).ShouldUnequipBird();
    }
}

public class EvnStopUsingJetpack : IEvent
{
    public EvnStopUsingJetpack()
        : base(EventCode.EVN_STOP_USING_JETPACK)
    { }

    public override bool Check()
    {
        return avatar.ActiveVehicleType != VehicleType.JETPACK || !avatar.ActiveVehicle.HasFuel;
    }
}

public class EvnTouchAcid : IEvent
{
    public EvnTouchAcid()
        : base(EventCode.EVN_TOUCH_ACID)
    { }

    public override bool Check()
    {
        return flags.touchedByAcid;
    }
}

public class EvnTouchLava : IEvent
{
    public EvnTouchLava()
        : base(EventCode.EVN_TOUCH_LAVA)
    { }

    public override bool Check()
    {
        return flags.touchedByLava;
    }
}

public class EvnTouchRail : IEvent
{
    public EvnTouchRail()
        : base(EventCode.EVN_TOUCH_RAIL)
    { }

    public override bool Check()
    {
        return flags.railHit;
    }
}

public class EvnTripFly : IEvent
{
    public EvnTripFly()
        : base(EventCode.EVN_TRIP_FLY)
    { }

    public override bool Check()
    {
        // Trip flight ends only when the hit type returns to None; unlike EvnAttackEnd, Allow does
        // not end it.
        return flags.hitType == AvatarHitType.Trip;
    }
}

public class EvnTripFlyEnd : IEvent
{
    public EvnTripFlyEnd()
        : base(EventCode.EVN_TRIP_FLY_END)
    { }

    public override bool Check()
    {
        return flags.hitType == AvatarHitType.None;
    }
}

public class EvnUnequipJetpack : IEvent
{
    public EvnUnequipJetpack()
        : base(EventCode.EVN_UNEQUIP_JETPACK)
    { }

    public override bool Check()
    {
        // Reads nitroFuel on flags, not the vehicle fuel that EvnUseJetpack checks through
        // HasFuel.
        return avatar.ActiveVehicleType == VehicleType.JETPACK && avatar.flags.nitroFuel <= 0f;
    }
}


public class EvnUseJetpack : IEvent
{
    public EvnUseJetpack()
        : base(EventCode.EVN_USE_JETPACK)
    { }

    private const float HOLDING_JUMP_ACTIVATES_JETPACK_TIME = 0.4f;

    public override bool Check()
    {
        // True whenever a jetpack is active and has fuel; jump input is not read.
        return avatar.ActiveVehicleType == VehicleType.JETPACK &&
            avatar.ActiveVehicle.HasFuel;
    }
}

public class EvnVehicleEquipped : IEvent
{
    /// <summary>
    /// Registers under EVN_ALWAYS, while Check compares the active vehicle type with the one given
    /// here.
    /// </summary>
    public EvnVehicleEquipped(VehicleType vehicleType)
        : base(EventCode.EVN_ALWAYS)
    {
        this.vehicleType = vehicleType;
    }

    public override bool Check()
    {
        return avatar.ActiveVehicleType == vehicleType;
    }

    private VehicleType vehicleType;
}

public class EvnVersusEnd : IEvent
{
    public EvnVersusEnd()
        : base(EventCode.EVN_VERSUS_END_HIT)
    { }

    public override bool Check()
    {
        // Reads the avatar's own versus state, while EvnVersusStartEnd asks the VersusMgr
        // singleton.
        return avatar.flags.versusState == VersusState.end;
    }
}

public class EvnVersusStartEnd : IEvent
{
    public EvnVersusStartEnd()
        : base(EventCode.EVN_VERSUS_START_END)
    { }

    public override bool Check()
    {
        // False when no VersusMgr instance exists, so without one this event never fires.
        return VersusMgr.instance != null && VersusMgr.instance.GetState() == VersusState.versus;
    }
}

public class EvnWarpEnd : IEvent
{
    public EvnWarpEnd()
        : base(EventCode.EVN_WARP_END)
    { }

    public override bool Check()
    {
        return flags.exitWarp;
    }
}

public class EvnWarpHit : IEvent
{
    public EvnWarpHit()
        : base(EventCode.EVN_WARP_HIT)
    { }

    public override bool Check()
    {
        // Fires from the warp hit flag alone; EvnWarpEnd above depends on the separate exitWarp
        // flag.
        return flags.warpHit;
    }
}

/*
 * Builds the ghost's state machine in two steps. InitActions registers one action object per
 * state, each given the same avatar. InitEventMatrix lists the allowed moves as (from state, to
 * state, event) triples. ActionCode.None is the hub: from it the ghost can be tripped, hit a wall,
 * pick up a jetpack or snowmobile, sprint, jump or brake, and most other states lead back to it.
 */
using UnityEngine;

// The ghosts' (versus rivals') states: the ActGhost* actions play the effects of each state, GhostAvatar moves the
// ghost. A ghost attacked by the player is tripped or sent flying (ActTripFly); one that falls off the track waits in
// Dead until GhostAvatar puts it back.
public class GhostStateMachine : AvatarStateMachine {

	protected override void InitActions()
	{
		AddAction(new ActGhostSliding(avatar));
		AddAction(new ActGhostSprinting(avatar));
		AddAction(new ActGhostJumping(avatar));
		AddAction(new ActGhostDoubleJumping(avatar));
		AddAction(new ActGhostHitWall(avatar));
		AddAction(new ActGhostBraking(avatar));
		AddAction(new ActTripFly(avatar));
		AddAction(new ActEquipJetpack(avatar));
		AddAction(new ActGhostUsingJetpack(avatar));
		AddAction(new ActUnequipJetpack(avatar));
		AddAction(new ActGhostSnowmobileSliding(avatar));
		AddAction(new ActGhostSnowmobileJumping(avatar));
		AddAction(new ActGhostSnowmobileDoubleJumping(avatar));
		AddAction(new ActGhostSnowmobileBraking(avatar));
		AddAction(new ActWaitingVersusStart(avatar));
		AddAction(new ActVersusFinished(avatar));
		//dead states
		AddAction(new ActGhostDead(avatar));
	}

	protected override void InitEventMatrix()
	{
		//falling off the track, end of the race
		AddDeadTransitions();

		//Normal state
		AddEventTransition(ActionCode.None, ActionCode.TripFly, new EvnTripFly());
		AddEventTransition(ActionCode.None, ActionCode.HitWall, new EvnHitWall());
		AddEventTransition(ActionCode.None, ActionCode.EquipJetpack, new EvnJetpackHit());
		AddEventTransition(ActionCode.None, ActionCode.SnowballSliding, new EvnSnowmobileHit());
		AddEventTransition(ActionCode.None, ActionCode.Sprinting, new EvnSprint());
		AddEventTransition(ActionCode.None, ActionCode.Jumping, new EvnJump());
		AddEventTransition(ActionCode.None, ActionCode.Braking, new EvnBrake());

		//Sprint
		AddEventTransition(ActionCode.Sprinting, ActionCode.TripFly, new EvnTripFly());
		AddEventTransition(ActionCode.Sprinting, ActionCode.HitWall, new EvnHitWall());
		// A sprinting ghost has no Braking transition here; it must first return to None through
		// EvnStopSprint.
		AddEventTransition(ActionCode.Sprinting, ActionCode.None, new EvnStopSprint());
		AddEventTransition(ActionCode.Sprinting, ActionCode.Jumping, new EvnJump());

		//Jump
		AddEventTransition(ActionCode.Jumping, ActionCode.TripFly, new EvnTripFly());
		AddEventTransition(ActionCode.Jumping, ActionCode.None, new EvnOnFloor());
		AddEventTransition(ActionCode.Jumping, ActionCode.HitWall, new EvnHitWall());
		// EvnDoubleJump leads on to DoubleJumping, which registers no jump of its own, so a third
		// jump in the air has no transition. EvnOnFloor from either jump state returns to None.
		AddEventTransition(ActionCode.Jumping, ActionCode.DoubleJumping, new EvnDoubleJump());

		AddEventTransition(ActionCode.DoubleJumping, ActionCode.TripFly, new EvnTripFly());
		AddEventTransition(ActionCode.DoubleJumping, ActionCode.None, new EvnOnFloor());
		AddEventTransition(ActionCode.DoubleJumping, ActionCode.HitWall, new EvnHitWall());

		//Brake
		AddEventTransition(ActionCode.Braking, ActionCode.None, new EvnStopBrake());

		//Hit Wall
		AddEventTransition(ActionCode.HitWall, ActionCode.None, new EvnHitWallEnd());

		//Attacked by the player
		AddEventTransition(ActionCode.TripFly, ActionCode.None, new EvnTripFlyEnd());

		//Jetpack
		AddEventTransition(ActionCode.EquipJetpack, ActionCode.UsingJetpack, new EvnUseJetpack());
		// The jetpack runs one way: EvnUseJetpack starts it, EvnStopUsingJetpack ends it, and
		// UnequipJetpack's only exit is to None through EvnAlways. No TripFly or HitWall
		// transition is registered for these states.
		AddEventTransition(ActionCode.UsingJetpack, ActionCode.UnequipJetpack, new EvnStopUsingJetpack());
		AddEventTransition(ActionCode.UnequipJetpack, ActionCode.None, new EvnAlways());

		//Snowmobile
		AddEventTransition(ActionCode.SnowballSliding, ActionCode.None, new EvnSnowmobileDestroyed());
		// The snowmobile states mirror the normal ones, but landing returns to SnowballSliding.
		// EvnSnowmobileDestroyed leaves for None from every snowmobile state except
		// SnowballBraking, which only goes back to SnowballSliding.
		AddEventTransition(ActionCode.SnowballSliding, ActionCode.SnowballJumping, new EvnJump());
		AddEventTransition(ActionCode.SnowballSliding, ActionCode.SnowballBraking, new EvnSnowmobileBrake());

		AddEventTransition(ActionCode.SnowballJumping, ActionCode.None, new EvnSnowmobileDestroyed());
		AddEventTransition(ActionCode.SnowballJumping, ActionCode.SnowballSliding, new EvnOnFloor());
		AddEventTransition(ActionCode.SnowballJumping, ActionCode.SnowballDoubleJumping, new EvnSnowmobileDoubleJump());

		AddEventTransition(ActionCode.SnowballDoubleJumping, ActionCode.None, new EvnSnowmobileDestroyed());
		AddEventTransition(ActionCode.SnowballDoubleJumping, ActionCode.SnowballSliding, new EvnOnFloor());

		AddEventTransition(ActionCode.SnowballBraking, ActionCode.SnowballSliding, new EvnStopBrake());

		//Start of the race
		AddEventTransition(ActionCode.WaitingStartVersus, ActionCode.Sprinting, new EvnVersusStartEnd());
	}
}

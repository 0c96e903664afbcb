/// <summary>
/// Registers the player's actions and the events that move between them. InitActions adds one
/// action object per state for the avatar, and InitEventMatrix wires transitions from Walking into
/// attack, sprint, jump, rail grinding and wall hits, with routes back to Walking when those end.
/// Versus play enters Sprinting from its start-wait state, and a versus-end event can reach
/// VersusFinished from the other states.
/// </summary>
public class PlayerStateMachine : AvatarStateMachine {

	protected override void InitActions()
	{
		AddAction(new ActSliding(avatar));
		AddAction(new ActAttack(avatar));
		AddAction(new ActSpriting(avatar));
		AddAction(new ActJumping(avatar));
		AddAction(new ActHitWall(avatar));
		AddAction(new ActGrinding(avatar));
		AddAction(new ActPlayerRespawning(avatar));
		AddAction(new ActWaitingVersusStart(avatar));
		AddAction(new ActVersusFinished(avatar));
		//dead states 
		AddAction(new ActPlayerDead(avatar));
		AddAction(new ActPlayerDeadByLava(avatar));
		AddAction(new ActPlayerDeadByAcid(avatar));
		AddAction(new ActPlayerDeadByFall(avatar));
	}
	
	// ----------------------------------------------------
	// hardcoding the state events
	// ----------------------------------------------------
	
	protected override void InitEventMatrix()
	{
		//Normal Running State Events
		
		AddDeadTransitions();
		AddEventTransition(ActionCode.Walking, ActionCode.Attack, new EvnAttack());
		AddEventTransition(ActionCode.Walking, ActionCode.Sprinting, new EvnSprint());
		AddEventTransition(ActionCode.Walking, ActionCode.JumpingUp, new EvnJump());
		AddEventTransition(ActionCode.Walking, ActionCode.Grinding, new EvnTouchRail());

		//Slide states events
		AddEventTransition(ActionCode.Walking, ActionCode.HitWall, new EvnHitWall());
		// Attack returns to Walking on its end event, and can also be cut short by a wall hit, a
		// sprint or a rail.
		AddEventTransition(ActionCode.Attack, ActionCode.Walking, new EvnAttackEnd());
		AddEventTransition(ActionCode.Attack, ActionCode.HitWall, new EvnHitWall());
		AddEventTransition(ActionCode.Attack, ActionCode.Sprinting, new EvnSprint());
		AddEventTransition(ActionCode.Attack, ActionCode.Grinding, new EvnTouchRail());
		
		//Sprint
		AddEventTransition(ActionCode.Sprinting, ActionCode.Walking, new EvnStopSprint());
		AddEventTransition(ActionCode.Sprinting, ActionCode.JumpingUp, new EvnJump());
		AddEventTransition(ActionCode.Sprinting, ActionCode.Grinding, new EvnTouchRail());
		AddEventTransition(ActionCode.Sprinting, ActionCode.HitWall, new EvnHitWall());
		
		//Jump Events
		AddEventTransition(ActionCode.JumpingUp, ActionCode.Grinding, new EvnTouchRail());
		// A jump can end only on the floor, on a rail or into a sprint; no wall-hit edge leaves
		// JumpingUp.
		AddEventTransition(ActionCode.JumpingUp, ActionCode.Walking, new EvnOnFloor());
		AddEventTransition(ActionCode.JumpingUp, ActionCode.Sprinting, new EvnSprint());
		
		
		//Grinding				
		AddEventTransition(ActionCode.Grinding, ActionCode.Walking, new EvnGrindingReachsEndOfRail());
		
		
		//Hit Wall Events
		AddEventTransition(ActionCode.HitWall, ActionCode.Walking, new EvnHitWallEnd());
		

		// WaitingStartVersus only leaves to Sprinting in this matrix, so a versus race begins
		// already sprinting.
		AddEventTransition(ActionCode.WaitingStartVersus, ActionCode.Sprinting, new EvnVersusStartEnd());
	}
	
	private void AddDeadTransitions()
	{
		// VersusFinished is excluded, so no versus-end transition is added from that state into
		// itself.
		ActionCode[] exceptions = new ActionCode[1] { ActionCode.VersusFinished };
		AddEventTransitionFromAllStates(ActionCode.VersusFinished, new EvnVersusEnd(), exceptions);
	}
}

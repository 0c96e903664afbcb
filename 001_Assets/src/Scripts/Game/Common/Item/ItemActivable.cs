/*
 * A base for items switched on by an avatar touching one of the colliders listed in
 * activatingColliders. A hit records the avatar, sets the active state and calls the
 * OnItemActivated hook. Subclasses extend reset and per-frame work through OnItemActivableReset
 * and OnItemActivableUpdate, because OnReset is sealed and Update is defined here.
 */
using UnityEngine;

public class ItemActivable : BaseItem
{
	/// <summary>
	/// Length in seconds of the countdown that starts when a player activates an item flagged to
	/// generate a triggered-trap event.
	/// </summary>
	private const float GENERATE_TRIGGER_TRAP_EVENT_DELAY = 1;
	
	public Collider[] activatingColliders;
	public bool generatesTriggeredTrapEvent = false;
	
	protected bool itemActive;
	protected Avatar itemActivator;
	
	private float generatesTriggeredTrapEventTime = 0;
	
	public bool Activated
	{
		get { return itemActive; }
	}
	
	public Avatar Activator
	{
		get { return itemActivator; }
	}
		
	/// <summary>
	/// Clears only the countdown. Activation state is cleared by OnInit or DeactivateItem, so a
	/// reset item keeps its current activation.
	/// </summary>
	protected sealed override void OnReset()
	{
		generatesTriggeredTrapEventTime = 0;
		
		OnItemActivableReset();
	}
	
	protected virtual void OnItemActivableReset(){}
	
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		// Once active, the item ignores further hits until DeactivateItem runs, so the first
		// activator is the one kept.
		if(!itemActive)
		{
			for(int i = 0; i < activatingColliders.Length; i++)
			{
				if(collider == activatingColliders[i])
				{
					itemActivator = avatar;
					ActivateItem();
					
					// Only player activations start the countdown.
					if(generatesTriggeredTrapEvent && avatar.IsPlayer) generatesTriggeredTrapEventTime = GENERATE_TRIGGER_TRAP_EVENT_DELAY;
					
					break;
				}
			}
		}
	}
	
	protected void ActivateItem()
	{
		itemActive = true;
		OnItemActivated();
	}
	
	protected void DeactivateItem()
	{
		itemActive = false;
		itemActivator = null;
	}
	
	protected virtual void OnItemActivated(){}
	
	protected override void OnInit()
	{
		base.OnInit();
		
		itemActive = false;
		itemActivator = null;
	}
	
	public void Update()
	{
		if(!PauseManager.Pause && generatesTriggeredTrapEventTime > 0)
		{
			// The countdown does not advance while the game is paused.
			generatesTriggeredTrapEventTime -= Time.deltaTime;
		}
		
		OnItemActivableUpdate();
	}
	
	protected virtual void OnItemActivableUpdate(){}
}

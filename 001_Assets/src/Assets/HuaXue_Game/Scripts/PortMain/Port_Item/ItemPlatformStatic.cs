/*
 * Handles a fixed platform that the player bounces off when touching its SelfBox while walking,
 * and that flies away through ItemPlatformHit when hit in the sprint state. OnInit and OnReset
 * clear the hit flag, and Update advances the flight each frame.
 */
using HuaXue_Common;
using HuaXue_Data;
using UnityEngine;

//静态平台
public class ItemPlatformStatic : BaseItem
{
	#region 墙相关
	public float hitForwardSpeed = 16f;
	public float hitNormalSpeed = 32f;
	public float hitRightSpeed = 32f;
	public float hitGravitySpeed = -20f;
	public float hitTimeDuration = 1f;
	public Vector3 hitAngleVec = Vector3.up;
	public float hitAngleSpeed = 80f;
	private ItemPlatformHit itemHit;
	private bool isHit = false;

	protected override void OnInit()
	{
		base.OnInit();
		this.isHit = false;
	}

	protected override void OnReset()
	{
		base.OnReset();
		this.isHit = false;
	}

	protected override void OnHitByAvatar( Avatar avatar, Collider collider )
	{
		if ( avatar.IsPlayer )
		{
			ActionCode playerState = avatar.avatarStateMachine.GetCurrentState();
			if ( playerState == ActionCode.WALK )
			{
				if ( collider.name.Equals( "SelfBox" ) )
				{
					avatar.physics.SetSimulateHitWall();
				}
			}
			else if ( playerState == ActionCode.WALK_FAST )
			{
				SetSprintHitWall( avatar );
			}
		}
	}

	private void Update()
	{
		this.UpdateHitWall( Time.deltaTime );
	}

	private void SetSprintHitWall( Avatar avatarVal )
	{
		this.isHit = true;
		this.DisableColliders();
		this.itemHit = new ItemPlatformHit();
		// The platform's own position is the steering target. There is no isHit guard here, so
		// each call starts a new flight.
		this.itemHit.SetAvatar( avatarVal.trans, this, trans.position, hitForwardSpeed, hitNormalSpeed, hitRightSpeed, this.hitGravitySpeed, this.hitTimeDuration );
		this.itemHit.SetAngle( this.hitAngleVec, this.hitAngleSpeed );
	}

	private void UpdateHitWall( float dt )
	{
		if ( this.isHit && this.itemHit != null )
		{
			this.itemHit.Update( dt );
		}
	}
	#endregion
}

/*
 * Runs a platform item that slides its model from its start local position to the local position
 * of endTr once the player touches its MoveBox collider. Other player contacts either send it
 * flying through ItemPlatformHit, when the player sprints with a listed speed-up type, or make the
 * player bounce as off a wall. timeCurr holds the state: -1 waiting, 0 or more sliding, -2
 * finished or hit. OnInit and OnReset restore the model and the state, and Update advances the
 * slide and the hit motion every frame.
 */
using System;
using HuaXue_Common;
using HuaXue_Data;
using UnityEngine;

//运动平台
public class ItemPlatformMove : BaseItem
{
	public ItemPlatformMoveType itemMoveType = ItemPlatformMoveType.None;

	[DataSerializable]
	private bool showAnim = true;
	public Transform model;
	public Transform endTr;
	public Animator anim;

	[DataSerializable]
	private float moveTime = 0f;
	private const int timeNone = -1;
	private const int timeEnd = -2;
	private float timeCurr = -1f;
	[DortanorInspector( label = "可撞击类型" )]
	public SpeedUpType[] speedupList;

	private Vector3 startVec;
	private Vector3 endVec;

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

		this.timeCurr = -1f;
		// Start and end are captured once here so that OnReset can put the model back at its
		// start; model and endTr must be assigned.
		this.endVec = this.endTr.localPosition;
		this.startVec = this.model.localPosition;
		this.isHit = false;
		this.CheckNoneMove();
	}

	public override void Serialize( DataSerializer dataSerializer )
	{
		base.Serialize( dataSerializer );
		dataSerializer.Serialize( "showAnim", ref this.showAnim );
		dataSerializer.Serialize( "moveTime", ref this.moveTime );
	}

	protected override void OnReset()
	{
		base.OnReset();
		this.timeCurr = -1f;
		this.model.localPosition = this.startVec;
		this.isHit = false;
		this.CheckNoneMove();
	}

	protected override void OnHitByAvatar( Avatar avatar, Collider collider )
	{
		if ( avatar.IsPlayer )
		{
			if ( collider.name.Equals( "MoveBox" ) )
			{
				//静态球受击，移动平台移动
				if ( this.timeCurr == timeNone && this.moveTime > 0f )
				{
					// The slide starts only from the waiting state and only with a positive
					// moveTime, so Update never divides by a zero moveTime.
					this.timeCurr = 0f;
				}
			}
			else
			{
				ActionCode avatarState = avatar.avatarStateMachine.GetCurrentState();
				bool canHit = (avatarState == ActionCode.WALK_FAST) && (this.speedupList.Length > 0) &&
				              (Array.IndexOf( this.speedupList, avatar.flags.speedUpType ) != -1);
				if ( canHit )
				{
					// Setting the end state stops any running slide before the platform flies off.
					this.timeCurr = timeEnd;
					SetSprintHitWall( avatar );
					if ( this.itemMoveType == ItemPlatformMoveType.Car )
					{
						LevelMgr.instance.scoreFlags.AddKillCar();
					}
				}
				else
				{
					{
						if ( collider.name.Equals( "SelfBox" ) )
						{
							this.timeCurr = timeEnd;
							avatar.physics.SetSimulateHitWall();
						}
					}
				}
			}
		}
	}

	private void Update()
	{
		if ( this.timeCurr >= 0 )
		{
			this.timeCurr += Time.deltaTime;
			// Vector3.Lerp clamps its factor to 0..1, so the frame that passes moveTime still
			// lands exactly on endVec. With moveTime 2, one second in puts the model halfway.
			this.model.localPosition = Vector3.Lerp( this.startVec, this.endVec, this.timeCurr / this.moveTime );
			if ( this.timeCurr > this.moveTime )
			{
				this.timeCurr = timeEnd;
			}
		}
		this.UpdateHitWall( Time.deltaTime );
	}

	private void CheckNoneMove()
	{
		if ( this.showAnim )
		{
			this.anim.enabled = true;
		}
		else
		{
			this.anim.enabled = false;
		}
	}

	private void SetSprintHitWall( Avatar avatarVal )
	{
		if ( this.isHit )
		{
			return;
		}
		this.isHit = true;
		this.DisableColliders();
		this.itemHit = new ItemPlatformHit();
		// The root moves to the model's world position and the model is zeroed, so the flight
		// starts from wherever the slide left the platform.
		this.trans.position = this.model.transform.position;
		this.model.transform.localPosition = Vector3.zero;
		this.itemHit.SetAvatar( avatarVal.trans, this, this.model.position, hitForwardSpeed, hitNormalSpeed, hitRightSpeed, this.hitGravitySpeed, this.hitTimeDuration );
		this.itemHit.SetAngle( this.hitAngleVec, this.hitAngleSpeed );
	}

	private void UpdateHitWall( float dt )
	{
		if ( this.isHit )
		{
			if ( this.itemHit != null )
			{
				this.itemHit.Update( dt );
			}
		}
	}
}

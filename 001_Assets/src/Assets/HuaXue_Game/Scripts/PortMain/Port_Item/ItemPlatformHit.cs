/*
 * Drives the knock-away motion of an item after a sprinting avatar hits it. SetAvatar captures the
 * avatar's axes and the speeds, and SetAngle sets the spin. Update, called each frame by the
 * owning item, moves and spins the item in world space until the duration runs out, and then calls
 * DecreaseReference on it.
 */
using HuaXue_Common;
using HuaXue_Data;
using UnityEngine;

public class ItemPlatformHit
{
	private Vector3 moveForward;
	private Vector3 moveNormal;
	private Vector3 moveRight;

	private float forwardSpeed = 4f;
	private float normalSpeed = 4f;
	private float rightSpeed = 4f;
	private float gravitySpeed = 4f;
	private float timeDur;

	private BaseItem item;

	private float angleSpeed = 0f;
	private Vector3 angleVec;

	public void SetAvatar( Transform avatarTr, BaseItem itemVal, Vector3 angleTargetPos, float forwardSpeedVal, float normalSpeedVal, float rightSpeedVal, float gravityVal, float timeDurVal )
	{
		this.item = itemVal;
		this.moveForward = avatarTr.forward;
		this.moveNormal = avatarTr.up;
		this.moveRight = avatarTr.right;
		this.forwardSpeed = forwardSpeedVal;
		this.normalSpeed = normalSpeedVal;
		this.rightSpeed = rightSpeedVal;
		this.gravitySpeed = gravityVal;
		this.timeDur = timeDurVal;

		// The signed angle between the avatar's facing and the target sets the split. If it is 45,
		// the ratio is 0.5, so the sideways speed halves; then 0.25 becomes 0.75 for the upward
		// speed and for gravity.
		float dirAngleY = MathUtils.AngleSigned( avatarTr.forward, angleTargetPos - avatarTr.position, avatarTr.up );
		dirAngleY = Mathf.Clamp( dirAngleY / 90f, -1f, 1f );
		this.rightSpeed *= dirAngleY;
		dirAngleY = Mathf.Clamp( dirAngleY * 0.5f, -1f, 1f );
		dirAngleY = 1f - Mathf.Abs( dirAngleY );
		this.normalSpeed *= dirAngleY;
		this.gravitySpeed *= dirAngleY;
	}

	public void SetAngle( Vector3 angleVecVal, float angleSpeedVal )
	{
		this.angleVec = angleVecVal;
		this.angleSpeed = angleSpeedVal;
	}

	public void Update( float dt )
	{
		this.timeDur -= dt;
		if ( this.timeDur <= 0 )
		{
			this.item.DecreaseReference();
			return;
		}

		// A negative gravity value, such as the platforms' default of -20, lowers the upward speed
		// every second, so the item rises and then falls.
		this.normalSpeed += this.gravitySpeed * dt;
		this.item.trans.Translate( (this.moveForward * this.forwardSpeed + this.moveNormal * this.normalSpeed + this.moveRight * this.rightSpeed) * dt, Space.World );
		this.item.trans.Rotate( this.angleVec, this.angleSpeed * dt );
	}
}

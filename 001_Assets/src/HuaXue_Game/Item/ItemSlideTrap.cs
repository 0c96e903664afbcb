/*
 * Trap whose model slides left by delta units at speed units per second once the player touches
 * it, and stops exactly at the end point; OnReset puts it back at the origin.
 */
using UnityEngine;

public class ItemSlideTrap : BaseItem
{
	[DataSerializable]
    private float speed = 1f;
	[DataSerializable]
    private float delta = 15f;
	private bool isMove = false ;

	public Transform model ;

	private Vector3 mCurPos ;
	private Vector3 direction; 

	private Vector3 oriPos;

	private Vector3 destPos ;

	private float distance ;

	public override void Serialize (DataSerializer dataSerializer)
	{
		base.Serialize (dataSerializer);
		dataSerializer.Serialize("speed",ref this.speed);
		dataSerializer.Serialize("delta",ref this.delta);
	}

	protected override void OnInit ()
	{
		base.OnInit ();
		OnReset();

	}

	protected override void OnReset ()
	{
		base.OnReset ();

		model.localPosition = Vector3.zero;
		oriPos = model.localPosition;
		destPos = model.localPosition + Vector3.left * delta;
		isMove = false ;

		mCurPos = model.localPosition ;
		direction = model.parent.forward;

		// Stored squared, e.g. delta 15 gives 225, so Update can compare without a square root.
		distance = (destPos - mCurPos).sqrMagnitude;

	}

	protected override void OnHitByAvatar (Avatar avatar, Collider hit)
	{
		if(avatar.IsPlayer)
		{
			// Only colliders whose names are longer than six characters apply the wall hit and the
			// vehicle cooldown; any player touch starts the slide.
			if (hit.name.Length > 6){
				if(avatar.CanSimulateHitWall())
				{
					avatar.physics.SetSimulateHitWall();
				}
				if(avatar.ActiveVehicle != null)
				{
					avatar.reduceVehicleCDOnHitTrap();
				}
			}
			
			isMove = true; 
		}

	}

	void Update ()
	{
		if(isMove)
		{
			mCurPos += Vector3.left * (speed * Time.deltaTime);
			if((mCurPos - oriPos).sqrMagnitude > distance)
			{
				mCurPos = destPos ;
				isMove = false ;
			}
			
			model.localPosition = mCurPos;
		}
	}
}

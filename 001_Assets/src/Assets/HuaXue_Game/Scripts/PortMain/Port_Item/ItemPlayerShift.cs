/*
 * Sets the player's sideways shift when it touches this item. The NONE type resets the shift to
 * zero; otherwise the shift scales with engine speed up to a cap and is negated for LEFT.
 */
using HuaXue_Common;
using HuaXue_Data;
using UnityEngine;

public class ItemPlayerShift : BaseItem
{
	[DataSerializable]
	private ItemPlayerShiftType type = ItemPlayerShiftType.NONE;

	[DataSerializable]
	private float shiftRotSpeedMul = 0.2f;

	[DataSerializable]
	private float shiftRotMax = 30.0f;

	public override void Serialize( DataSerializer dataSerializer )
	{
		base.Serialize( dataSerializer );
		dataSerializer.Serialize<ItemPlayerShiftType>( "type", ref this.type );
		dataSerializer.Serialize( "shiftRotSpeedMul", ref this.shiftRotSpeedMul );
		dataSerializer.Serialize( "shiftRotMax", ref this.shiftRotMax );
	}

	protected override void OnHitByAvatar( Avatar avatar, Collider collider )
	{
		if ( avatar.IsPlayer )
		{
			if ( this.type == ItemPlayerShiftType.NONE )
			{
				avatar.flags.SetShiftRot( 0 );
			}
			else
			{
				// With a multiplier of 0.2 and a cap of 30, an engine speed of 100 gives 20, and
				// 200 gives 30.
				float val = Mathf.Min( this.shiftRotMax, avatar.physics.GetEngineSpeed() * this.shiftRotSpeedMul );
				if ( this.type == ItemPlayerShiftType.LEFT )
				{
					val = -val;
				}
				avatar.flags.SetShiftRot( val );
			}
		}
	}
}

/*
 * Passes its serialized road direction, left by default, to the game view of the port UI when the
 * player touches it; other avatars are ignored.
 */
using HuaXue_Common;
using HuaXue_Data;
using UnityEngine;

public class ItemRoadDirection : BaseItem
{
	[DataSerializable]
	private RoadDirectionType roadDirection = RoadDirectionType.LEFT;

	public override void Serialize( DataSerializer dataSerializer )
	{
		base.Serialize( dataSerializer );
		dataSerializer.Serialize<RoadDirectionType>( "roadDirection", ref this.roadDirection );
	}

	protected override void OnHitByAvatar( Avatar avatar, Collider collider )
	{
		if ( avatar.IsPlayer )
		{
			PortMgr.portUI.GameViewSetRoadDirection( this.roadDirection );
		}
	}
}

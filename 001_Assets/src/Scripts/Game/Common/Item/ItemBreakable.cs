/*
 * A breakable item. When hit, it is destroyed by the avatar and slows that avatar by passing the
 * negated multiplier to UpdateSpeed. When the serialized isOpenScene flag is set, the serialized
 * sceneSpeedDownMul is used instead of the inspector's speedDownMul.
 */
using UnityEngine;

public class ItemBreakable : BaseItem
{
	public float speedDownMul = 0.4f;

	[DataSerializable]
	private bool isOpenScene = false;
	[DataSerializable]
	private float sceneSpeedDownMul = 0.4f;

	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize( dataSerializer );
		dataSerializer.Serialize( "isOpenScene", ref isOpenScene );
		dataSerializer.Serialize( "sceneSpeedDownMul", ref sceneSpeedDownMul );
	}

	protected override void OnHitByAvatar( Avatar avatar, Collider collider )
	{
		DestroyByAvatar( avatar );
		
		if ( isOpenScene ) {
			avatar.physics.UpdateSpeed( 1f, -sceneSpeedDownMul );
		} else	
			avatar.physics.UpdateSpeed( 1f, -speedDownMul );
	}
}

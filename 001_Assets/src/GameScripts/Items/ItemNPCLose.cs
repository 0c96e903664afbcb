/*
 * When the ghost avatar whose avatarInd matches this item touches it, the item disables its
 * colliders and calls SetVersusEnd on that ghost.
 */
using UnityEngine;

public class ItemNPCLose : BaseItem
{
	[DataSerializable]
	private int avatarInd = 0;
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);
		dataSerializer.Serialize("avatarInd", ref avatarInd);
	}
	
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		if (avatar.IsGhost)
		{
			if ((avatar as GhostAvatar).avatarInd == avatarInd)
			{
				DisableColliders();
				avatar.SetVersusEnd();
			}
		}
	}
}

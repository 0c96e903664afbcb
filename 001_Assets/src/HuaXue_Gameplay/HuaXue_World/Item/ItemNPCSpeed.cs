/*
 * When the player hits it, reapplies this item's speed settings to every active NPC, then returns
 * itself to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemNPCSpeed : ItemNPC {
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		if (avatar.IsPlayer)
		{
			List <NpcAvatar> npcList = NpcManager.Instance.activeNpcs;
			for(int i=0; i< npcList.Count; i++){
				SetNpcAvatar(npcList[i]);
			}
			ReturnToPool ();
		}
	}
}

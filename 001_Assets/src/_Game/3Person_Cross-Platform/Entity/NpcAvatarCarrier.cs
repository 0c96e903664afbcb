/*
 * An NPC that, on every reset, puts a randomly chosen item from validItemsToCarry on carrierPoint,
 * releasing the item it carried before. The item is scaled like the bomb in NpcAvatarBombs and
 * cannot be collected while it is carried.
 */
using UnityEngine;

public class NpcAvatarCarrier : NpcAvatar 
{
	public Transform carrierPoint;

	public string[] validItemsToCarry;
	
	private ItemPickup carryingItem;
	
	//Use this for initialization
	public override void Initialize()
	{
		base.Initialize();
	}
	
	protected override void OnReset(bool newGame)
	{
		AddCarryingItem();
	
		base.OnReset(newGame);
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
	}
	
	
	protected void AddCarryingItem()
	{
		if (carryingItem)
		{
			carryingItem.DecreaseReference();
			carryingItem = null;
		}
		
		// The integer Random.Range excludes its upper bound, so any index it returns is valid;
		// validItemsToCarry must hold at least one name.
		string itemName = validItemsToCarry[Random.Range(0, validItemsToCarry.Length)];
		
		carryingItem = (ItemPickup) ItemFactory.Instance.CreateItem(itemName, Vector3.zero, Quaternion.identity, Vector3.one);
		if (carryingItem)
		{
			carryingItem.trans.parent = carrierPoint;
			carryingItem.trans.localPosition = Vector3.zero;
			carryingItem.trans.localRotation = Quaternion.identity;
			if (carryingItem.physicsColliderRadius > 0)
				carryingItem.trans.localScale = Vector3.one * 0.75f / carryingItem.physicsColliderRadius;
			
			carryingItem.DisableCollection();
		}
	}

	
	protected void ThrowItem()
	{
		
	}
	
}

/*
 * An NPC that keeps a bomb item on carrierPoint and runs a throw timer. lastBombTime counts down
 * every frame while both avatars are alive. Once the timer is below half of timeBetweenBombs and
 * no bomb is held, AddBomb creates one through ItemFactory from itemBombId. ThrowBomb is tried
 * when the NPC is ahead of the player by less than throwBombPlayerDistance and the timer is
 * negative; the timer restarts only when ThrowBomb returns true.
 */
using UnityEngine;

public class NpcAvatarBombs : NpcAvatar 
{
	public Transform carrierPoint;
	
	public string itemBombId;
	

	public float throwBombPlayerDistance = 100;
	public float timeBetweenBombs = 5;
	public float bombLifeTime = 10;
	public float bombSpeed = 20;
		
	private ItemBomb carryingBomb;
	
	private float lastBombTime = 0;
	
	//Use this for initialization
	public override void Initialize()
	{
		base.Initialize();
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
        if (PauseManager.Pause)
            return;
		PlayerAvatar player = CharHelper.GetAvatar();
		if (Alive && player && player.Alive)
		{
			lastBombTime -= Time.deltaTime;
			
			float distanceToPlayer = physics.lastChunkBelowHitInfo.pathDistanceAbsolute - player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute;
			
			if (lastBombTime < timeBetweenBombs/ 2)
				if (!carryingBomb) 
					AddBomb();
			
			if (
				(distanceToPlayer >= 0 && distanceToPlayer < throwBombPlayerDistance &&
				lastBombTime < 0
				))
			{
				if (ThrowBomb(player))
				{
					lastBombTime = timeBetweenBombs;
				}
			}			
		}
	}
	
	protected void AddBomb()
	{
		// A bomb still held is released with DecreaseReference before a new one is created.
		if (carryingBomb)
		{
			carryingBomb.DecreaseReference();
			carryingBomb = null;
		}
		
		carryingBomb = (ItemBomb) ItemFactory.Instance.CreateItem(itemBombId, Vector3.zero, Quaternion.identity, Vector3.one);
		
		if (carryingBomb)
		{
			carryingBomb.trans.parent = carrierPoint;
			carryingBomb.trans.localPosition = Vector3.zero;
			carryingBomb.trans.localRotation = Quaternion.identity;
			// Scaling by 0.75 over the collider radius gives every carried item the same apparent
			// size: a radius of 1.5 gives a scale of 0.5. A radius of zero leaves the scale at
			// one.
			if (carryingBomb.physicsColliderRadius > 0)
				carryingBomb.trans.localScale = Vector3.one * 0.75f / carryingBomb.physicsColliderRadius;
		}
	}
	
	
	private bool ThrowBomb(PlayerAvatar player)
	{
		return false;//暂时屏蔽，
	}
	
}

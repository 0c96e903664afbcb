/*
 * Tracks a timed magnet boost for the player. SetMagnetHit starts a countdown that UpdateMagnet
 * drains on each call, and MagentRadius widens while that countdown runs, then scales by the
 * active vehicle's multiplier. The particle effect is looked up once in Initialize and is stopped
 * when the time runs out or the player is dead.
 */
using UnityEngine;

public class PlayerAvatarMagnet : MonoBehaviour
{

	public float defDistance = 2f;
	public float magnetDistance = 20f;
	private float magnetTime = 0f;

	
	//this magnet will be in a child gameobject of player
	[HideInInspector]
	public PlayerAvatar player;
	
	//we can use this references to interact with other components
	[HideInInspector]
	public AvatarPhysics physics;
	[HideInInspector]
	public AvatarAttributes attributes;
	[HideInInspector]
	public AvatarFlags flags;

	private MagnetParticleEffect magnetFx;
	public float MagentRadius{
		get{
			float curRadius = defDistance;
			
			// While time remains, the radius jumps from 2 to 20 with the default values; a vehicle
			// multiplier of 1.5 would then give 30.
			if( magnetTime > 0f )
			{
				curRadius = magnetDistance;
			}
			
			if( player && player.ActiveVehicle != null )
				curRadius *= player.ActiveVehicle.magnetRadiusMultiplier;
			
			return curRadius;
		}
	}
	public float timeTotal = 4f;

	public void Initialize()
	{
		if(player.fxContainer)
		{
			magnetFx = player.fxContainer.magnetFX;
		}
	}

	public void SetMagnetHit()
	{
		magnetTime = timeTotal;
		if(magnetFx)
		{
			magnetFx.PlayEffect();
		}
	}

	public void UpdateMagnet()
	{
		if(player.Alive)
		{
			if( magnetTime > 0f )
			{
				magnetTime -= Time.deltaTime;
				if( magnetTime <= 0f )
				{
					if(magnetFx)
					{
						magnetFx.StopEffect();
					}
				}
			}
		}
		else
		{
			if(magnetFx)
			{
				magnetFx.StopEffect();
			}
		}
	}
	
	public void ItemPickedUp( BaseItem item, Collider collider )
	{
		item.HitByAvatar( player, collider );
	}
	
	public void Reset()
	{
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, MagentRadius);
	}
}

/*
 * A dropped bomb that compares the player's path distance with its drop point. Within bombDistanc
 * of that point along the path, it falls back to a straight-line distance test, which sets
 * explosion death flags on the avatar.
 */
using UnityEngine;

public class NpcItemBomb : MonoBehaviour
{
	//引爆距离
	private const float bombDistanc = 50;
	//安全距离，烟雾半径
	private const float safetyDistanc = 2;
	
	public bool isOpen = false;
	public float pathDistance = 0;


	//计算Player是否需要引爆
	public bool CheckPlayer( Avatar avatar,float playerDis )
	{
		// Once the player is more than 50 units past the drop point, this returns true without
		// touching the avatar; while the player is more than 50 units before it, it returns false.
		// For a drop at 200, 251 gives true and 149 gives false.
		if ( playerDis > pathDistance + bombDistanc )
		{
			return true;
		}
		else if ( playerDis < pathDistance - bombDistanc )
		{
			return false;
		}
		else
		{
			return CheckDistance(avatar);
		}
	}

	//空间距离计算
	public bool CheckDistance( Avatar avatar )
	{
		if ( Vector3.Distance( avatar.transform.position, transform.position ) < safetyDistanc )
		{
			OnHitPlayer( avatar );
			return true;
		}
		return false;
	}

	/// <summary>
	/// 引爆
	/// </summary>
	public void OnHitPlayer( Avatar avatar )
	{
		avatar.flags.deathType = AvatarDeathType.Explode;
		// The impact pushes away from the bomb at 15, plus 5 upward and 5 along the avatar's
		// forward.
		avatar.flags.ragdollImpactForce = ( avatar.trans.position - transform.position ).normalized * 15f + Vector3.up * 5f + avatar.trans.forward * 5f;
		avatar.flags.ragdollImpactAngularVelocity = Vector3.up * 20f;
	}
}

using UnityEngine;

/// <summary>
/// About:
///		Sits on the root of a body prefab and tells CharBuilder where things go: the skeleton, the bind points of the
///		snowboard, shadow and weapons, the scarf. CharBuilder removes it once the avatar is built (Clean, then Destroy).
/// </summary>
public class AvatarBody : MonoBehaviour
{
	public Transform		bodyOffset;					// marker of the body's offset in the prefab (removed from menu dummies)
	public Vector3			bodyOffsetVec	=	Vector3.zero;	// local position of the body under the avatar
	public Transform		bodySkeleton;				// root bone

	public Transform		shadowBindPoint;
	public Transform		shadowFromPoint;
	public Transform		snowboardBindPoint;
	public Transform		weaponLeftParent;
	public Transform		weaponRightParent;

	public ScarfMove		scarf;
	public GameObject[]		scarfConflictedObjects	=	new GameObject[0];	// hidden when something else takes the scarf's place

	public string			bodySubtext		=	"";			// subtitle shown under the player's name

	/// <summary>
	/// The bind points only place things while building: afterwards the body's transforms are left to the animator.
	/// </summary>
	public void Clean()
	{
		AvatarBindPoint[] bindPoints = GetComponentsInChildren<AvatarBindPoint>(true);
		for(int i = 0; i < bindPoints.Length; ++i)
			Destroy(bindPoints[i]);
	}
}

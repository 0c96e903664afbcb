using UnityEngine;

/// <summary>
/// Represents the side collisions on the Jaw trap, detecting when the player enters them
/// </summary>
public class JawBorderCollision : MonoBehaviour
{
	public ItemTrapJaw trapJaw;
	
	private void OnTriggerEnter(Collider col)
	{
		// Reacts only to objects on layer 12.
		if(col.gameObject.layer == 12)
		{
		}
	}
}

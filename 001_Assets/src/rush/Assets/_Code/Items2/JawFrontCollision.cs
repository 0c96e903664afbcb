using UnityEngine;

/// <summary>
/// Represents the front collision on the jaw trap, detecting when the player enters it
/// </summary>
public class JawFrontCollision : MonoBehaviour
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

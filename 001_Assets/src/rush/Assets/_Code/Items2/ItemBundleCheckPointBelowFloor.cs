/*
 * Draws a green sphere of radius 0.5 at this object's position in the editor, selected or not.
 */
using UnityEngine;

public class ItemBundleCheckPointBelowFloor : MonoBehaviour
{
	public void OnDrawGizmos()
	{
		OnDrawGizmosSelected();
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
}

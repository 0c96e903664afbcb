/*
 * Describes a placeable decoration: its clearance radius, the surfaces it may sit on, and cached
 * references. When selected, it draws the radius as a green wire sphere.
 */
using UnityEngine;

public class Decoration : MonoBehaviour
{
	public float radius = 1f;
	
	public bool placeOnTrack;
	public bool placeOnHill;
	public bool placeOnWall;
	public bool placeOnCeil;
	
	public Transform trans;
	public GameObject go;
	public Renderer[] renderers;
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(trans.position, radius);	
	}
}

/*
 * Draws item colliders in the Scene view as gizmos whether or not the object is selected, since
 * OnDrawGizmos calls the selected variant. Nothing is drawn without redMaterial. Chunk colliders
 * and colliders not on a BaseItem or its direct parent are skipped; triggers are drawn green and
 * solid colliders red, each only when its flag is on.
 */
using UnityEngine;

public class TrackDebugger : MonoBehaviour
{
	public bool drawItemColliders;
	public bool hideInactiveColliders;
	public bool drawUnknownCollidersUsingBounds;
	public bool drawTriggers;

	public Material redMaterial;

	public void OnDrawGizmos()
	{
		OnDrawGizmosSelected();
	}
	
	public void OnDrawGizmosSelected()
	{
		if(!redMaterial) return;

		if(drawItemColliders || drawTriggers)
		{
			Collider[] colliders = FindObjectsOfType<Collider>();

			for(int i = 0; i < colliders.Length; i++)
			{
				Collider c = colliders[i];
				
				if(c.gameObject.activeInHierarchy == false)
					continue;

				if(c.GetComponent<TrackChunkBehavior>())
					continue;

				BaseItem item = c.GetComponent<BaseItem>();

				if(item == null && c.transform.parent)
					item = c.transform.parent.GetComponent<BaseItem>();

				// With hideInactiveColliders, a collider is hidden only if its item has colliders
				// disabled and lists this collider among its own.
				if(!item || (hideInactiveColliders && item.CollidersEnabled == false && System.Array.IndexOf(item.colliders, c) >= 0))
					continue;

				if(c.isTrigger)
				{
					if(!drawTriggers)
						continue;

					Gizmos.color = Color.green;
				}
				else
				{
					if(!drawItemColliders)
						continue;

					Gizmos.color = Color.red;
				}

				Gizmos.matrix = c.transform.localToWorldMatrix;

				if(c is BoxCollider)
				{
					BoxCollider box = (BoxCollider)c;

					Gizmos.DrawCube( box.center, box.size );
				}
				else if(c is SphereCollider)
				{
					SphereCollider sphere = (SphereCollider)c;
					
					// Spheres ignore rotation: the matrix is moved to the world center and the
					// radius scaled by the largest axis of lossyScale.
					Gizmos.matrix = Matrix4x4.TRS( c.transform.TransformPoint(sphere.center), Quaternion.identity, Vector3.one );

					float maxScale = Mathf.Max( Mathf.Max( c.transform.lossyScale.x, c.transform.lossyScale.y ), c.transform.lossyScale.z );
					
					Gizmos.DrawSphere( Vector3.zero, sphere.radius * maxScale );
				}
				else if(c is MeshCollider)
				{
					MeshCollider mesh = (MeshCollider)c;

					redMaterial.SetPass(0);
					Graphics.DrawMeshNow( mesh.sharedMesh, Gizmos.matrix );
				}
				else if(c is CapsuleCollider)
				{
					CapsuleCollider capsule = (CapsuleCollider)c;
					
					// Capsules are drawn yellow whatever their trigger state, as ten spheres
					// spaced evenly between the two end centers; j / 9 puts the first and last
					// exactly on the ends.
					Gizmos.color = Color.yellow;

					Vector3 up = Vector3.zero;
					
					// Direction 0, 1 and 2 are the local X, Y and Z axes.
					switch( capsule.direction )
					{
						case 0: up = Vector3.right; break;
						case 1: up = Vector3.up; break;
						case 2: up = Vector3.forward; break;
					}

					Vector3 pCeil = -up * (capsule.height * 0.5f - capsule.radius);
					Vector3 pFloor = up * (capsule.height * 0.5f - capsule.radius);

					for(int j = 0; j < 10; j++)
					{
						Vector3 position = Vector3.Lerp( pCeil, pFloor, (float)j / 9.0f );
						
						Gizmos.DrawSphere( capsule.center + position, capsule.radius );
					}
				}
				else if(drawUnknownCollidersUsingBounds)
				{
					Bounds bounds = c.bounds;

					Gizmos.color = Color.yellow;

					// Bounds are already in world space, so the matrix is reset to identity.
					Gizmos.matrix = Matrix4x4.identity;
					Gizmos.DrawCube( bounds.center, bounds.size );
				}
			}
		}
	}
}

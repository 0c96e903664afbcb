/*
 * Hides this object's renderer whenever the component is enabled, then shows it again once the
 * player comes within maxDistance. It stays visible until the component is disabled and enabled
 * again.
 */
using UnityEngine;

public class ActivateGameObjectBasedOnDistance : MonoBehaviour
{
	public float maxDistance = 50f;
	
	private Transform playerTransform;
	private Transform transf;
	
	private void Start()
	{
		playerTransform = CharHelper.GetPlayerTransform();
		transf = transform;
	}
	
	private void OnEnable()
	{
		renderer.enabled = false;
	}
	
	private void Update()
	{
		if(!renderer.enabled)
		{
			if(playerTransform)
			{
				if(Vector3.Distance(playerTransform.position, transf.position) <= maxDistance)
				{
					renderer.enabled = true;
				}
			}
		}
	}
}

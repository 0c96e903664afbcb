using UnityEngine;

public class PlayerCollisionReceiver : MonoBehaviour {
	
	public float radius = 1f;
	public Vector3 offset;
	public PlayerCollisionLayer collisionLayer;
	
	private Transform trans;
	
	//we keep track of whether it's registered with our field -- we really want to be able to toggle simply between enabled and not enabled
	private bool detectionEnabled;
	private Vector3 fixedPosition; //if we want, we can use this vector to fix the reciever's position (in case the object is, e.g. rotating)
	private bool useFixedPosition;
	
	public Vector3 position{
		get{
			return useFixedPosition ? fixedPosition : trans.TransformPoint(offset);
		}
	}

	public void Awake()
	{
		trans = transform;
	}

	public void OnEnable()
	{
		useFixedPosition = false;
		EnableDetection();
	}

	public void OnDisable()
	{
		useFixedPosition = false;
		DisableDetection ();
	}
	
	public void EnableDetection()
	{
		if( !detectionEnabled )
		{
			detectionEnabled = true;
			// If no avatar exists yet, the flag is still set and nothing registers. Later calls do
			// nothing until detection is disabled.
			if(CharHelper.Instance!=null && CharHelper.GetAvatar()!=null)
				CharHelper.GetAvatar().collisionBroadcaster.Register( this );
		}
	}
	
	public void DisableDetection()
	{
		if( detectionEnabled )
		{
			detectionEnabled = false;
			if(CharHelper.Instance!=null && CharHelper.GetAvatar()!=null)
				CharHelper.GetAvatar().collisionBroadcaster.Unregister( this );
		}
	}

	// item direct hit
	public void Hit()
	{
		BaseItem item = this.GetComponent<BaseItem>();
		if(item)
		{
			item.HitByAvatar(CharHelper.GetAvatar(), null);
		}
	}
	
	public void EnableFixedPosition()
	{
		// Snapshots the current point. position returns it until DisableFixedPosition, OnEnable or
		// OnDisable.
		fixedPosition = trans.TransformPoint(offset);
		useFixedPosition = true;
	}
	
	public void DisableFixedPosition()
	{
		useFixedPosition = false;
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.TransformPoint(offset), radius);
	}
}

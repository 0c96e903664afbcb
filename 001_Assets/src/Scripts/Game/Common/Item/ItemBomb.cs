/*
 * A pooled item that can be thrown. Throwing adds a sphere collider and a rigidbody at runtime,
 * keeps the item bouncing inside the track's width, and returns it to the pool when its lifetime
 * runs out or an avatar touches it. OnInit removes the physics and sets lifeTime to
 * float.MaxValue, which means no expiry.
 */
using UnityEngine;

public class ItemBomb : BaseItem
{
	public GameObject model;
	public float physicsColliderRadius = 1;
	
	private float lifeTime;
	protected bool physicsEnabled;
	protected Rigidbody rb;
	protected SphereCollider sphereCollider;
	
	protected override void OnInit()
	{
		lifeTime = float.MaxValue;
		DisablePhysics();
	}
	
	public void Throw(Vector3 velocity, Vector3 angularVelocity, float maxLifeTime = 20)
	{
		EnablePhysics(velocity, angularVelocity);
		SetLifeTime(maxLifeTime);
	}
	
	/// <summary>
	/// When physics is already on, the existing components are reused and only the velocities are
	/// replaced.
	/// </summary>
	public void EnablePhysics(Vector3 velocity, Vector3 angularVelocity)
	{
		if(!physicsEnabled)
		{
			sphereCollider = gameObject.AddComponent<SphereCollider>();
			sphereCollider.radius = physicsColliderRadius;
			rb = gameObject.AddComponent<Rigidbody>();
			
			physicsEnabled = true;
		}
		
		rb.velocity = velocity;
		rb.angularVelocity = angularVelocity;
	}
	
	public void DisablePhysics()
	{
		if(physicsEnabled)
		{
			Destroy(rb);
			Destroy(sphereCollider);
			rb = null;
			sphereCollider = null;
			
			physicsEnabled = false;
		}
	}
	
	public void SetLifeTime(float lifeTime)
	{
		this.lifeTime = lifeTime;
	}
	
	public virtual void Update()
	{
		// Returning here while paused freezes both the edge bounce and the lifetime countdown.
		if(PauseManager.Pause) return;
		
		if(physicsEnabled) RestrictMovementToTrack();
		UpdateLifeTime();
	}
	
	private void RestrictMovementToTrack()
	{
		// Check if the item is below the limits of the current track segment
		TrackChunkHitInfo chunkBelowInfo = TrackManager.Instance.CurrentPath.GetChunkBelowInfoWithoutPlatforms(trans.position, Vector3.down, trans.forward, sphereCollider.radius);
		if(chunkBelowInfo.chunk != null)
		{
			// Acts only when the item's sideways offset from the path exceeds the waypoint's half
			// width. It then reflects the velocity's tangent component, but only if that component
			// points further outward. Example with a unit tangent (1,0,0): velocity (3,0,5) at
			// offset +4 with half width 3 gives a dot product of 3 and the same sign, so the
			// velocity becomes (-3,0,5).
			if(Mathf.Abs(chunkBelowInfo.pathTangetDistance) > chunkBelowInfo.waypoint.halfWidth)
			{
				float velocityDirection = Vector3.Dot(rb.velocity, chunkBelowInfo.waypoint.tangent);
				if(Mathf.Sign(chunkBelowInfo.pathTangetDistance) == Mathf.Sign(velocityDirection))
				{
					rb.velocity -= chunkBelowInfo.waypoint.tangent * velocityDirection * 2;
				}
			}
		}
	}
	
	private void UpdateLifeTime()
	{
		// float.MaxValue marks an item that never expires, for instance before Throw is called.
		if(lifeTime != float.MaxValue)
		{
			lifeTime -= Time.deltaTime;
			if(lifeTime < 0)
			{
				ReturnToPool();
			}
		}
	}
	
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		ReturnToPool();
	}
}

/*
 * Spear projectile with three phases. Reset puts it at rest, Thrown makes it fly with a trail and
 * spin, and contact with solid geometry on layers 0, 11 or 13 stops it in place. After HitPlayer
 * it ignores further contacts. Reset also asks the owning SpearController to reparent it and
 * restore its start pose.
 */
using UnityEngine;

public class Spear : MonoBehaviour
{
	public Rigidbody rb;
	public Transform model;
	public Transform trans;
	public StretchableBySpeed spearTrail;
	private bool thrown = false;
	private bool hitPlayer;
	private bool rotate;
	private Quaternion startingModelRotation;

	private const float ROTATION_SPEED = 720.0f;

	private SpearController spearController;
	
	public void Awake()
	{
		trans = transform;
		if(model) startingModelRotation = model.localRotation;
	}
	
	public void Init(SpearController spearController)
	{
		this.spearController = spearController;
		// The controller must be stored before Reset, because Reset calls back into it to restore
		// the spear's position.
		Reset();
	}
	
	public void Reset()
	{
		if(!gameObject) return;

		if(spearTrail)
		{
			spearTrail.Reset();
			spearTrail.trail.SetActive(false);
		}
		
		hitPlayer = false;
		thrown = false;
		rotate = false;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.useGravity = false;
		// Rotation stays frozen until the next throw; ThrowSpear sets the angular velocity.
		rb.constraints = RigidbodyConstraints.FreezeRotation;
		if(model) model.localRotation = startingModelRotation;
		if(spearController) spearController.ResetSpearPosition();
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(hitPlayer) return;

		// Trigger colliders are ignored, so only solid surfaces stop the spear.
		if(!other.isTrigger && (other.gameObject.layer == 0 || other.gameObject.layer == 11 || other.gameObject.layer == 13))
		{
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
			rb.useGravity = false;
			rotate = false;
			thrown = false;
			spearTrail.trail.SetActive(false);
			// Moves the stuck spear to layer 0.
			gameObject.layer = 0;
		}
	}

	public void OnCollisionEnter(Collision coll)
	{
		// Routes physical collisions through the same stopping logic as trigger contacts.
		OnTriggerEnter(coll.collider);
	}
	
	public void HitPlayer()
	{
		// Ignored unless the spear is in flight.
		if(thrown)
		{
			hitPlayer = true;
			rotate = false;
			spearTrail.trail.SetActive(false);
		}
	}
	
	public void Thrown()
	{
		if(!thrown)
		{
			spearTrail.trail.SetActive(true);
			rotate = true;
			thrown = true;
		}
	}
	
	public void Update()
	{
		// Spins the model 720 degrees per second about z while in flight.
		if(rotate && model)
			model.localRotation *= Quaternion.Euler(0,0,Time.deltaTime * ROTATION_SPEED);
	}
}

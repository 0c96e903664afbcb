/*
 * One projectile owned by an ItemWeapon. Awake caches its rest pose. Init sets its idle spin and
 * disables its collider. Shoot launches it, and Reset returns it to rest. FixedUpdate moves a
 * launched shot along its parent's local z axis and deactivates the object once lifeTime has
 * passed.
 */
using UnityEngine;

public class ItemWeaponShoot : MonoBehaviour
{
	private bool rotateWhenIdle;
	private float speed;
	private float lifeTime;
	private bool move;
	private Vector3 rotationSpeed;
	private float rollRotation;
	private Quaternion rot;
	
	private Vector3 startingPosition;
	private Quaternion startingRotation;
	
	private Transform trans;
	private Collider coll;
	
	private float t;
	
	public void Awake()
	{
		trans = transform;
		coll = collider;
		startingPosition = trans.localPosition;
		startingRotation = trans.localRotation;
	}
	
	public void Init(bool rotateWhenIdle, Vector3 rotationSpeed)
	{
		coll.enabled = false;
		this.rotateWhenIdle = rotateWhenIdle;
		this.rotationSpeed = rotationSpeed;
		
		// The component runs while idle only if it must spin in place.
		if(rotateWhenIdle)
			enabled = true;
		else
			enabled = false;
	}
	
	public void Shoot(Vector3 pos, Quaternion rot, float speed, Vector3 rotationSpeed, float rollRotation, float lifeTime)
	{
		trans.localPosition = pos;
		// Roll is applied outermost, on top of the rest rotation and the launch rotation.
		trans.localRotation = Quaternion.AngleAxis(rollRotation, Vector3.forward) * startingRotation * rot;
		move = true;
		this.speed = speed;
		this.rotationSpeed = rotationSpeed;
		this.rollRotation = rollRotation;
		this.lifeTime = lifeTime;
		// Stored without the roll, so FixedUpdate can insert the y spin between roll and base
		// rotation.
		this.rot = startingRotation * rot;
		t = 0;
		enabled = true;
		coll.enabled = true;
	}
	
	public void Reset()
	{
		// Does nothing for a shot that was never launched.
		if(move)
		{
			move = false;
			trans.localPosition = startingPosition;
			trans.localRotation = startingRotation;
			if(!rotateWhenIdle)
				enabled = false;
			coll.enabled = false;
			// Reactivates a shot that FixedUpdate hid when its lifetime expired.
			if(!gameObject.activeSelf)
				gameObject.SetActive(true);
		}
	}
	
	public void FixedUpdate ()
	{
		if(PauseManager.Pause) return;

		if(move)
		{
			t+=Time.deltaTime;
			
			// Moves along the parent's forward axis, not the shot's own facing. Inside
			// FixedUpdate, deltaTime is the fixed step.
			trans.localPosition += Vector3.forward * (Time.deltaTime * speed);
			if(rotationSpeed.y != 0.0f)
			{
				trans.localRotation = Quaternion.AngleAxis(rollRotation, Vector3.forward) * Quaternion.AngleAxis(t * rotationSpeed.y, Vector3.up) * rot;
			}
			
			if(t>=lifeTime)
				gameObject.SetActive(false);
		}
		else if(rotateWhenIdle)
		{
			trans.localRotation = Quaternion.AngleAxis(rotationSpeed.y * Time.deltaTime, Vector3.up) * trans.localRotation;
		}
	}
}

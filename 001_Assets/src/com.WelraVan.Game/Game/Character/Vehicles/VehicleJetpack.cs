/*
 * Runs a jetpack's visuals. Particles and thrust objects start hidden, show on activation and hide
 * on deactivation, and the thrusts flicker in scale each unpaused frame. Once unequipped it
 * detaches from the avatar, keeps ignoring player collisions and destroys itself after
 * autoDestroyTime seconds.
 */
using UnityEngine;

public class VehicleJetpack : Vehicle 
{
	public ParticleSystem[] particleSystems;
	public GameObject[] thrusts;
	public GameObject[] rotors;
	
	public float floorHoveringDistance = 16;
	public float flyAcceleration = 240;
	public Vector3 rotorsAxis = Vector3.forward;
	public float rotorVelocityDifferential = 1;
	
	public float autoDestroyTime = 5;
	
	public const float AVATAR_FLY_ANIMATION_COOLDOWN_TIME = 1;
	
	private bool unequiped;
	private float destroyTime;
	/// <summary>
	/// Holds each thrust's authored scale, so the per-frame flicker scales from the original
	/// instead of compounding.
	/// </summary>
	private Vector3[] thrustScaleArray;
	
	protected override void OnVehicleAwake()
	{
		// we want particles to be stopped
		for(int i = 0; i < particleSystems.Length; i++)
		{
			particleSystems[i].Stop();
			particleSystems[i].Clear();
		}
		
		thrustScaleArray = new Vector3[thrusts.Length];
		
		for(int i = 0; i < thrusts.Length; i++)
		{
			thrusts[i].SetActive(false);
			thrustScaleArray[i] = thrusts[i].transform.localScale;
		}
	}

	public override bool CanFly
	{
		get
		{
			return true;
		}
	}
	
	protected override void OnAddedToAvatar()
	{
		if(avatar.IsPlayer)
        {
        }
	}
	
	protected override void OnRemovedFromAvatar()
	{
		
    }
	
	protected override void OnVehicleActivated()
	{
		// play particles
		for(int i =0 ; i < particleSystems.Length; i++)
			particleSystems[i].Play();

		// show thrusts
		for(int i = 0; i < thrusts.Length; i++)
			thrusts[i].SetActive(true);
	}
	
	protected override void OnVehicleDeactivated()
	{
		// stop particles
		for(int i =0 ; i < particleSystems.Length; i++)
			particleSystems[i].Stop();

		// hide thrusts
		for(int i = 0; i < thrusts.Length; i++)
			thrusts[i].SetActive(false);
	}
	
	public void UpdateFlying(float dt)
	{
		
	}
	
	public void UpdateAnimations(float dt)
	{
		for(int i = 0; i < rotors.Length; i++)
			rotors[i].transform.localRotation = rotors[i].transform.localRotation * Quaternion.Euler(rotorsAxis * rotorVelocityDifferential * dt * ((i%2==0)?-1.0f:1.0f));
	}
	
	public override void Unequip()
	{
		if(gameObject)
		{
			transform.parent = null;
			collider.enabled = true;
			gameObject.layer = 0;
			unequiped = true;
			// Player collisions are ignored right away and again every frame in Update until the
			// object is destroyed.
			if(avatar != null)
			{
				RemovedFromAvatar();
				IgnoreCollisionsWithPlayer();
			}
		}
    }
	
	public override void Update()
	{
		base.Update();
		
		// destroyTime only counts after unequipping, and the thrust flicker stops from then on.
		if(unequiped)
		{
			destroyTime += Time.deltaTime;
			if(destroyTime > autoDestroyTime)
			{
				Destroy(gameObject);
			}
			else
			{
				IgnoreCollisionsWithPlayer();
			}
		}
		else if(!PauseManager.Pause)
		{
			for(int i = 0; i < thrusts.Length; i++)
			{
				// Example: a thrust authored at scale 1 with factor 1.1 and offset 0.1 becomes
				// 1.1, 1.1, 1.2.
				Vector3 vScale = thrustScaleArray[i] * UnityEngine.Random.Range(0.85f, 1.3f);
				vScale += Vector3.forward * UnityEngine.Random.Range(-0.2f, 0.2f);
				thrusts[i].transform.localScale = vScale;
			}
		}
	}
	
	
	public override float GetAvatarMaxSpeed()
	{
		return base.GetAvatarMaxSpeed();
	}
	
	public override float GetAvatarAcceleration()
	{
		return base.GetAvatarAcceleration();
	}
	
	protected override int GetShopItemId()
	{
		return 11;
	}
}

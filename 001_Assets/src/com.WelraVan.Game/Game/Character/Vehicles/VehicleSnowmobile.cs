/*
 * Runs a snowmobile the avatar rides. On attach it hides the snowboard and re-parents the avatar
 * model onto bodyParent, and on removal it shows the snowboard and resets the avatar transform.
 * Each frame it toggles effects on takeoff and landing and spins the wheels. After detaching, it
 * destroys itself once autoDestroyTime has passed.
 */
using UnityEngine;
using WelraVan;

public class VehicleSnowmobile:Vehicle{
	public float autoDestroyTime = 5.0f;
	private bool unequiped;
	private float destroyTime;
	public GameObject fxContainer;
	public Material tracksMaterial;
	public Transform[] wheels;
	public float sideImpactInvulnerabilityTime = 0.5f;
	public Vector3 rotationAxis = Vector3.forward;
	public float wheelAngularVelocityMultiplier = 1.0f;
	private float rotationVelocity = 0.0f, rotationAcceleration = 0.0f;
	private bool wasOnAir = false;
	public Transform bodyParent;
	protected override void OnAddedToAvatar()
    {
		avatar.HideSnowboard();
		// Swaps the referenced material for the one MaterialInstancePool returns;
		// OnVehicleDestroyed later resets that material's texture offset to zero.
		if(tracksMaterial)
			tracksMaterial = MaterialInstancePool.Instance.GetMaterialInstance(tracksMaterial);
		
		if(bodyParent)
		{
			Transform t = avatar.avatarGameObject.transform;
			t.parent = bodyParent;
			t.localRotation = Quaternion.identity;
			t.localPosition = Vector3.zero;
		}
    }

	protected override void OnVehicleDestroyed()
	{
		if(tracksMaterial)
			tracksMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
	}

	protected override void OnRemovedFromAvatar()
    {
		avatar.ShowSnowboard();
		avatar.ResetAvatarTransform();
		if(avatar.IsPlayer)
        {
		}
    }
	
	protected override void OnVehicleDamaged()
	{
		if(avatar.IsPlayer)
        {
		}
	}
	
	public void UpdateSnowmobile(float dt)
	{
		ConsumeFuel(dt);
	}
	
	public override void Unequip()
	{
		if(gameObject)
		{
			damageResistance = 0;
			if(damageResistance > 0)
			{
				transform.parent = null;
				collider.enabled = true;
				gameObject.layer = 0;
				unequiped = true;
				if(avatar != null)
				{
					RemovedFromAvatar();
					IgnoreCollisionsWithPlayer();
				}
				damageResistance = 0;
			}
			else
			{
				// Shakes the camera and hands the detach to the base Vehicle.Unequip.
				CameraFollowPlayer.Instance.HeavyCameraShake(0.5f);
				base.Unequip();
			}
			if(fxContainer)
				fxContainer.SetActive(false);
		}
    }
	
	public override void Update()
	{
		base.Update();
		bool onAir = false;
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
		else if(avatar)
		{
			onAir = ! avatar.physics.IsOnFloor();
			
			if(fxContainer)
			{
				// Effects change only on transitions: hidden on takeoff, shown again with a splash
				// 2.5 units ahead and 2 up on landing.
				if(onAir && !wasOnAir)
				{
					fxContainer.SetActive(false);
				}
				else if(!onAir && wasOnAir)
				{
					fxContainer.SetActive(true);
					ParticleSystemManager.Instance.PlayMediumSnowSplash(transform.position + transform.forward * 2.5f + Vector3.up * 2, true);
				}
				wasOnAir = onAir;
			}
				
		}
		
		// Wheel speed eases toward 0.25 in the air and 1 on the ground.
		rotationVelocity = MathUtils.SmoothDamp(rotationVelocity, (onAir?0.25f:1.0f), ref rotationAcceleration, Time.deltaTime * 5.0f);
		for(int i = 0; i < wheels.Length; ++i)
		{
			Transform t = wheels[i];
			// The angle comes from Time.time rather than a running sum, so on the ground at
			// Time.time 10 with the defaults the wheel sits at 10 degrees about forward.
			t.localRotation = Quaternion.Euler(rotationAxis * wheelAngularVelocityMultiplier * rotationVelocity * Time.time);
		}
	}
	
	protected override int GetShopItemId()
	{
		return 11;
	}
	
	public void VehicleSideImpact()
	{
		//No side impact if nitro fuel is present
		if(avatar.flags.nitroFuel > 0.0f)
			return;
		// Each side impact without nitro costs one unit of fuel.
		fuel--;
	}
	
	public override float GetAvatarMaxSpeed()
	{
		// With nitro fuel, the speed cap becomes the avatar's nitro maximum times
		// maxSpeedMultiplier.
		if(avatar.flags.nitroFuel > 0.0f)
			return avatar.attributes.MaxSpeedNitro * maxSpeedMultiplier;
		else return base.GetAvatarMaxSpeed();
	}
	
	public override float GetAvatarAcceleration()
	{
		return base.GetAvatarAcceleration();
	}
}

/*
 * Activable launcher that fires each element of shoots once, in array order, spaced
 * timeBetweenShots seconds apart, from the local pose of shootFrom. Subclasses react to each shot
 * through OnShoot. Resetting sends every shoot back to its rest state.
 */
using UnityEngine;

/// <summary>
/// Represents weapon items like the threaders and the tosser
/// </summary>
public class ItemWeapon : ItemActivable
{
	public ItemWeaponShoot[] shoots;
	
	public float timeBetweenShots = 0.2f;
	public float shootSpeed = 80.0f;
	public Vector3 shootRotationSpeed = Vector3.zero;
	public float maxShootLifeTime = 3.0f;
	public float shootRandomRollMin = 0;
	public float shootRandomRollMax = 0;
	public bool shootRotationWhenIdle = false;

	private int shootIndex;
	
	public Transform shootFrom;
	
	private float nextShootTime;
	
	protected override void OnInit()
	{
		base.OnInit();
		for(int i=0; i<shoots.Length; i++)
			shoots[i].Init(shootRotationWhenIdle, shootRotationSpeed);
	}
	
	protected override void OnItemActivableReset()
	{
		for(int i=0; i<shoots.Length; i++)
			shoots[i].Reset();
	}
	
	protected override void OnItemActivated()
	{
		shootIndex = 0;
		// The first shot fires only after a full interval, not at the moment of activation.
		nextShootTime = timeBetweenShots;
	}
	
	protected override void OnItemActivableUpdate()
	{
		if(PauseManager.Pause) return;

		if(itemActive && shootIndex < shoots.Length)
		{
			// Firing stops once shootIndex reaches shoots.Length. With 4 shoots and 0.2 s, shots
			// leave at about 0.2, 0.4, 0.6 and 0.8 s after activation.
			nextShootTime -= Time.deltaTime;
			if(nextShootTime < 0)
			{
				// The countdown restarts at the full interval, and the leftover time is dropped,
				// so gaps are never shorter than timeBetweenShots.
				nextShootTime = timeBetweenShots;
				// With both roll bounds at 0, every shot has zero roll.
				float roll = Random.Range(shootRandomRollMin, shootRandomRollMax);
				shoots[shootIndex].Shoot(shootFrom.localPosition, shootFrom.localRotation, shootSpeed, shootRotationSpeed, roll, maxShootLifeTime);
				OnShoot(shoots[shootIndex]);
				shootIndex++;
			}
		}
	}

	protected virtual void OnShoot(ItemWeaponShoot shoot)
	{
	
	}
}

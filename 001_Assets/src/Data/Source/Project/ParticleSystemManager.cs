/*
 * Plays pooled, scene-placed particle effects and physics gore pieces at requested positions, but
 * only at STANDARD quality. At any other quality, Initialize destroys most of the effect objects,
 * and the public methods return without acting. PlayGenericParticleSystem moves and restarts one
 * shared system per effect, keeping a per-system flag so player-triggered plays are not taken
 * over. PlayAndBindParticleSystem registers a system that Update keeps at a fixed offset from a
 * transform. Gore parts are grouped by type in Initialize and launched in bulk by
 * PlayItemDestroyedByAvatarEffect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemManager : MonoBehaviour
{
	/// <summary>
	/// Ties a particle system to a transform. Each frame, Update copies the transform's position
	/// plus the offset onto the system.
	/// </summary>
	private class BoundParticleSystem
	{
		public ParticleSystem ps;

		public Transform trans;

		public Vector3 offset;

		public BoundParticleSystem(ParticleSystem ps, Transform trans, Vector3 offset)
		{
			this.ps = ps;
			this.trans = trans;
			this.offset = offset;
		}
	}

	private const float MAX_ITEM_DESTROYED_FX_DISTANCE = 100f;

	private static ParticleSystemManager instance;

	protected static bool setToNullAfterDestroy = true;

	private static bool destroyed = true;

	private static bool initializedAtLeastOnce = false;

	private static bool needInitialization = true;

	public ParticleSystem itemDestroyedByAvatarParticleSystem;

	public ParticleSystem snowSplashParticleSystem;

	public ParticleSystem mediumSnowSplashParticleSystem;

	public ParticleSystem bigSnowSplashParticleSystem;

	public ParticleSystem smallSnowPuffParticleSystem;

	public ParticleSystem hitWallParticleSystem;

	public GameObject trapGorePartContainer;

	public ParticleSystem grindingParticles;

	public ParticleSystem railParticles;

	public ParticleSystem coinEffect;

	public ParticleSystem hitEffect;

	/// <summary>
	/// True when the system's last successful play came from a call with overridePrevious set. That
	/// state blocks calls without it.
	/// </summary>
	private Dictionary<ParticleSystem, bool> particlesOnUseByPlayer = new Dictionary<ParticleSystem, bool>();

	/// <summary>
	/// Null unless Initialize ran at STANDARD quality.
	/// </summary>
	private Dictionary<ItemGoreType, List<ItemGorePart>> itemGoreMap;

	private List<BoundParticleSystem> boundParticleSystems = new List<BoundParticleSystem>();

	protected bool Destroyed
	{
		get
		{
			return destroyed;
		}
	}

	public void Awake()
	{
		if (instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if (instance != this)
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		if (needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}

	protected void Destroy()
	{
	}

	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		if (setToNullAfterDestroy)
		{
			instance = null;
		}
	}

	public static ParticleSystemManager Instance
	{
		get
		{
			if (instance == null || destroyed || needInitialization)
			{
				if (instance == null || destroyed)
				{
					ParticleSystemManager particleSystemManager = UnityEngine.Object.FindObjectOfType(typeof(ParticleSystemManager)) as ParticleSystemManager;
					if (particleSystemManager != null)
					{
						instance = particleSystemManager;
						destroyed = false;
					}
				}
				if (instance != null && !destroyed)
				{
					if (needInitialization)
					{
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				}
				else if (!initializedAtLeastOnce)
				{
					Debug.LogError("Missing Singleton ParticleSystemManager");
				}
			}
			return instance;
		}
	}

	public static void Dispose()
	{
		if (instance != null && !destroyed)
		{
			UnityEngine.Object.Destroy(instance.gameObject);
			instance = null;
		}
	}

	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}

	public static bool IsAvailable()
	{
		return IsInitialized() || UnityEngine.Object.FindObjectOfType(typeof(ParticleSystemManager)) != null;
	}

	protected void Initialize()
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			// Registers the shared systems as free. Any other system is added on its first use in
			// PlayGenericParticleSystem.
			particlesOnUseByPlayer[snowSplashParticleSystem] = false;
			particlesOnUseByPlayer[mediumSnowSplashParticleSystem] = false;
			particlesOnUseByPlayer[bigSnowSplashParticleSystem] = false;
			particlesOnUseByPlayer[smallSnowPuffParticleSystem] = false;
			particlesOnUseByPlayer[hitWallParticleSystem] = false;
			// The true argument also collects inactive parts. Each part is initialized, hidden and
			// appended to the list for its type.
			ItemGorePart[] componentsInChildren = trapGorePartContainer.transform.GetComponentsInChildren<ItemGorePart>(true);
			itemGoreMap = new Dictionary<ItemGoreType, List<ItemGorePart>>(5);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				ItemGorePart itemGorePart = componentsInChildren[i];
				itemGorePart.Initialize();
				itemGorePart.gameObject.SetActive(false);
				if (!itemGoreMap.ContainsKey(itemGorePart.type))
				{
					itemGoreMap[itemGorePart.type] = new List<ItemGorePart>();
				}
				itemGoreMap[itemGorePart.type].Add(itemGorePart);
			}
		}
		else
		{
			// The quality checks in the other methods keep them away from these destroyed objects
			// and from the unset itemGoreMap. hitEffect is not destroyed here.
			UnityEngine.Object.Destroy(itemDestroyedByAvatarParticleSystem.gameObject);
			UnityEngine.Object.Destroy(snowSplashParticleSystem.gameObject);
			UnityEngine.Object.Destroy(mediumSnowSplashParticleSystem.gameObject);
			UnityEngine.Object.Destroy(bigSnowSplashParticleSystem.gameObject);
			UnityEngine.Object.Destroy(smallSnowPuffParticleSystem.gameObject);
			UnityEngine.Object.Destroy(hitWallParticleSystem.gameObject);
			UnityEngine.Object.Destroy(trapGorePartContainer.gameObject);
			UnityEngine.Object.Destroy(grindingParticles.gameObject);
			UnityEngine.Object.Destroy(railParticles.gameObject);
			UnityEngine.Object.Destroy(coinEffect.gameObject);
		}
	}

	protected void PlayAndBindParticleSystem(ParticleSystem sys, Transform trans, Vector3 offset, bool rot = true)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			// StopParticleSystem removes every existing binding of sys before the new one is
			// added, so a system follows only one transform at a time.
			StopParticleSystem(sys);
			boundParticleSystems.Add(new BoundParticleSystem(sys, trans, offset));
			sys.transform.position = trans.position + offset;
			if (rot)
			{
				sys.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			}
			PlayParticleSystem(sys);
		}
	}

	protected void UnbindParticleSystem(ParticleSystem ps)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			// Walks backwards so that RemoveAt does not shift entries not yet visited.
			for (int num = boundParticleSystems.Count - 1; num >= 0; num--)
			{
				if (boundParticleSystems[num].ps == ps)
				{
					boundParticleSystems.RemoveAt(num);
				}
			}
		}
	}

	/// <summary>
	/// Removes only the last matching binding of this exact pair and reports whether one existed.
	/// </summary>
	protected bool UnbindParticleSystem(ParticleSystem ps, Transform trans)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			for (int num = boundParticleSystems.Count - 1; num >= 0; num--)
			{
				if (boundParticleSystems[num].ps == ps && boundParticleSystems[num].trans == trans)
				{
					boundParticleSystems.RemoveAt(num);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when the system was placed. Once a call with overridePrevious true succeeds,
	/// calls without it return false: only a successful call can clear the flag, and succeeding
	/// without override needs the flag already clear.
	/// </summary>
	protected bool PlayGenericParticleSystem(ParticleSystem sys, Vector3 position, bool overridePrevious, bool reset = true)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			if (sys == null)
			{
				return false;
			}
			if (!particlesOnUseByPlayer.ContainsKey(sys))
			{
				particlesOnUseByPlayer[sys] = false;
			}
			if (!overridePrevious && particlesOnUseByPlayer[sys])
			{
				return false;
			}
			// A free system that is still playing is left alone. With reset false, the system is
			// only moved, not restarted.
			if (!sys.isPlaying || overridePrevious)
			{
				if (reset)
				{
					StopParticleSystem(sys);
				}
				sys.transform.position = position;
				if (reset)
				{
					PlayParticleSystem(sys);
				}
				particlesOnUseByPlayer[sys] = overridePrevious;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every blood explosion overload shows only the small snow puff at its origin, as a non-player
	/// effect.
	/// </summary>
	public void PlayBloodExplosionWithoutSplat(Vector3 origin)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			PlaySmallSnowPuff(origin, false);
		}
	}

	public void PlayBloodExplosion(Vector3 origin, Vector3 forward, Vector3 right, float minSize, float maxSize, float maxDirectionalSize)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			PlaySmallSnowPuff(origin, false);
		}
	}

	public void PlayCoinEffect(Vector3 position)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			// Coin plays always override, so a running coin burst restarts at the new position.
			PlayGenericParticleSystem(coinEffect, position, true);
		}
	}

	public void PlayBloodExplosion(Vector3 position)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			PlaySmallSnowPuff(position, false);
		}
	}

	public void PlayHitWall(Vector3 position, Vector3 direction, bool isPlayer = false)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD && PlayGenericParticleSystem(hitWallParticleSystem, position, isPlayer))
		{
			// LookAt takes a world point, so the system turns toward direction itself, whereas
			// PlaySnowSplash aims at position + direction. Both turn only after a successful play.
			hitWallParticleSystem.transform.LookAt(direction);
		}
	}

	public void PlayHitEffect(Transform trans, Vector3 posVec)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			PlayAndBindParticleSystem(hitEffect, trans, posVec, false);
		}
	}

	public void PlayMediumSnowSplash(Vector3 position, bool isPlayer = false)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			PlayGenericParticleSystem(mediumSnowSplashParticleSystem, position, isPlayer);
		}
	}

	public void PlayBigSnowSplash(Vector3 position, bool isPlayer = false)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			PlayGenericParticleSystem(bigSnowSplashParticleSystem, position, isPlayer);
		}
	}

	public void PlaySmallSnowPuff(Vector3 position, bool isPlayer = false)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			PlayGenericParticleSystem(smallSnowPuffParticleSystem, position, isPlayer);
		}
	}

	public void PlaySnowSplash(Vector3 position, Vector3 direction, bool isPlayer = false)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD && PlayGenericParticleSystem(snowSplashParticleSystem, position, isPlayer))
		{
			snowSplashParticleSystem.transform.LookAt(position + direction);
		}
	}

	public void PlayItemDestroyedByAvatarEffect(Vector3 position, Avatar avatar, ItemGoreType type)
	{
		if (QualityManager.GetQuality() != Quality.STANDARD)
		{
			return;
		}
		if (avatar.IsPlayer)
		{
			// For players, the effect is culled when the straight-line distance exceeds 100 units.
			if ((avatar.trans.position - position).magnitude > MAX_ITEM_DESTROYED_FX_DISTANCE)
			{
				return;
			}
		}
		else if (avatar.IsGhost)
		{
			// For ghosts, culling uses how far the ghost is ahead of the local player in travelled
			// distance. Ghost 350 and player 300 gives 50, so it plays; ghost 290 gives -10, so it
			// is skipped. Other avatars are never culled.
			float travelledDistance = avatar.flags.travelledDistance;
			float travelledDistance2 = CharHelper.GetAvatarFlags().travelledDistance;
			float num = travelledDistance - travelledDistance2;
			if (num < 0f || num > MAX_ITEM_DESTROYED_FX_DISTANCE)
			{
				return;
			}
		}
		Vector3 normalized = avatar.physics.GetSpeedVec().normalized;
		float magnitude = avatar.physics.GetSpeedVec().magnitude;
		// Unknown gore types fall back to Spiky. With no Spiky parts either, nothing plays.
		if (!itemGoreMap.ContainsKey(type))
		{
			if (!itemGoreMap.ContainsKey(ItemGoreType.Spiky))
			{
				return;
			}
			type = ItemGoreType.Spiky;
		}
		List<ItemGorePart> list = itemGoreMap[type];
		// Every inactive part of the type is launched and active ones are skipped, so overlapping
		// bursts share one pool.
		for (int i = 0; i < list.Count; i++)
		{
			ItemGorePart itemGorePart = list[i];
			if (!itemGorePart.gameObject.activeSelf)
			{
				itemGorePart.gameObject.SetActive(true);
				itemGorePart.Reset();
				// onUnitSphere returns a point exactly one unit from the origin, so each part
				// starts one unit from position.
				itemGorePart.transform.position = position + UnityEngine.Random.onUnitSphere;
				// The avatar's heading, plus small jitter and a 0.25 upward lift, is scaled by its
				// speed and a random factor from 1 to 1.25. At speed 20 heading forward, ignoring
				// jitter, that gives 20 to 25 forward and 5 to 6.25 up. A standing avatar gives
				// zero velocity.
				Vector3 vector = (normalized + UnityEngine.Random.onUnitSphere * 0.1f + Vector3.up * 0.25f) * magnitude * (1f + UnityEngine.Random.value * 0.25f);
				itemGorePart.rigidbody.angularVelocity = UnityEngine.Random.onUnitSphere * 10000f;
				itemGorePart.rigidbody.velocity = vector;
			}
		}
	}

	/// <summary>
	/// Stops the system only when this exact binding existed, so a system already rebound to
	/// another transform keeps playing.
	/// </summary>
	public void StopParticleSystem(ParticleSystem ps, Transform trans)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD && UnbindParticleSystem(ps, trans))
		{
			StopParticleSystem(ps);
		}
	}

	/// <summary>
	/// Also drops all bindings of the system and deactivates its object. PlayParticleSystem
	/// reactivates the object before playing.
	/// </summary>
	public void StopParticleSystem(ParticleSystem ps)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			UnbindParticleSystem(ps);
			ps.Stop();
			ps.Clear();
			ps.gameObject.SetActive(false);
		}
	}

	public void PlayParticleSystem(ParticleSystem ps)
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
			ps.gameObject.SetActive(true);
			ps.Play();
		}
	}

	public void Reset()
	{
		if (QualityManager.GetQuality() == Quality.STANDARD)
		{
		}
	}

	public void Update()
	{
		if (QualityManager.GetQuality() != Quality.STANDARD)
		{
			return;
		}
		for (int num = boundParticleSystems.Count - 1; num >= 0; num--)
		{
			// Unity's bool conversion is false for a destroyed transform, so bindings to destroyed
			// objects are dropped here.
			if ((bool)boundParticleSystems[num].trans)
			{
				boundParticleSystems[num].ps.transform.position = boundParticleSystems[num].trans.position + boundParticleSystems[num].offset;
			}
			else
			{
				boundParticleSystems.RemoveAt(num);
			}
		}
	}
}

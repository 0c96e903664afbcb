/*
 * Base component for a vehicle that an avatar carries. It tracks fuel, a damage-resistance
 * counter, an active flag, visibility and a timed vertical position lock, and it scales the
 * avatar's speed and acceleration by per-vehicle multipliers. AddedToAvatar must run before
 * anything that reads the avatar: MaxFuel, activation and the speed getters all dereference it.
 * Each lifecycle method updates the shared state first and then calls a protected virtual hook for
 * subclasses. Unequip detaches the vehicle and destroys its object, which leads to OnDestroy and
 * its hook.
 */
using UnityEngine;

public abstract class Vehicle : MonoBehaviour
{
    public GameObject vehicleModel;
    public VehicleType vehicleType;
    public Vector3 shadowSize = Vector3.one;
    public float controlHeight = 2.0f;
    public float controlRadius = 0.5f;
    public Vector3 controlCenter = Vector3.zero;
    public float collisionRadius = 1.0f;
    public Vector3 collisionOffset = Vector3.zero;
    public Vector3 dockBoneOffset;
    public Vector3 dockBoneRotation;
    public float fuelConsumptionRate = 10.0f;
    public float fuelMax = 100.0f;
    public VehicleInputMode inputMode = VehicleInputMode.Continuous;
    public bool avatarHanging =false;
    public bool allowBraking = false;
    public bool allowJumping = false;
    public bool allowStomping = false;
    //Speed Attributes
    public float minSpeedMultiplier = 1.0f;
    public float maxSpeedMultiplier = 1.0f;
    public float accelerationMultiplier = 1.0f;

    /// <summary>
    /// Scales fuelMax by one plus the avatar's propTimeAddScale; for example, fuelMax 100 with a
    /// scale of 0.5 gives 150.
    /// </summary>
    public float MaxFuel { get { return fuelMax * (1 + avatar.attributes.propTimeAddScale); } }
    public virtual int MaxDamageResistance { get { return 10000; } }

    public float magnetRadiusMultiplier = 1.0f;
    [HideInInspector]
    public float fuel;
    [HideInInspector]
    public int damageResistance;
    public bool resistsHitWall = false;
    public bool isDrawFloor = true;

    protected Avatar avatar;
    protected bool vehicleActive;
    protected bool visible = true;
    protected float lockPositionY;
    protected float lockPositionYTime;

    public void Awake()
    {
        RegisterUsedMaterialsInLightningManager();
        OnVehicleAwake();
    }

    protected virtual void OnVehicleAwake()
    {
    }

    public void AddedToAvatar(Avatar avatar)
    {
        this.avatar = avatar;
        // Fuel and resistance are refilled on every attach, and the lock timer is cleared so a
        // lock from an earlier avatar does not carry over.
        fuel = MaxFuel;
        damageResistance = MaxDamageResistance;
        lockPositionYTime = 0;
        OnAddedToAvatar();
    }

    public void RemovedFromAvatar()
    {
        // The hook runs before avatar is cleared, so overrides can still reach the avatar.
        OnRemovedFromAvatar();
        avatar = null;
    }

    public void VehicleActivated()
    {
        // The guard makes repeated calls do nothing, so the distance counters reset only when the
        // vehicle goes from inactive to active.
        if (!vehicleActive)
        {
            vehicleActive = true;
            avatar.flags.vehicleDistance = 0f;
            avatar.flags.vehicleDistancePartial = 0f;
            OnVehicleActivated();
        }
    }

    public void VehicleDeactivated()
    {
        if (vehicleActive)
        {
            vehicleActive = false;
            // The event is sent before the counters are zeroed, so it can still read the distance
            // covered while the vehicle was active.
            if(avatar.IsPlayer)
                ((PlayerAvatar)avatar).DispatchVehicleDistanceEvent ();
            avatar.flags.vehicleDistance = 0f;
            avatar.flags.vehicleDistancePartial = 0f;
            OnVehicleDeactivated();
        }
    }

    public bool IsActive()
    {
        return vehicleActive;
    }

    public void VehicleDamaged()
    {
        // Each hit removes one point, clamped at zero; with the default maximum, 10000 hits are
        // needed to reach zero.
        damageResistance--;
        if (damageResistance < 0)
            damageResistance = 0;
        OnVehicleDamaged();
    }

    public void ConsumeFuel(float dt)
    {
        if (GameModeManager.VehiclesConsumeFuel())
        {
            // Fuel drains at fuelConsumptionRate per second; for example, dt 0.5 at rate 10
            // removes 5.
            fuel -= dt * fuelConsumptionRate;
            if (fuel < 0)
                fuel = 0;
        }
    }

    public bool HasFuel
    {
        // Anything below 1 counts as empty, even when the value is not exactly zero.
        get { return fuel >= 1; }
    }

    public float ReaminingFuelTime
    {
        get
        {
            // Returns seconds of fuel left at the current rate; a zero rate returns 0 rather than
            // dividing by zero.
            if (fuelConsumptionRate != 0)
                return fuel / fuelConsumptionRate;
            return 0;
        }
    }

    public virtual bool CanBeEquipped
    {
        get { return true; }
    }

    protected abstract int GetShopItemId();

    public virtual bool CanFly
    {
        get { return false; }
    }

    protected virtual void OnVehicleActivated()
    {
    }

    protected virtual void OnVehicleDeactivated()
    {
    }

    protected virtual void OnAddedToAvatar()
    {
    }

    protected virtual void OnRemovedFromAvatar()
    {
    }

    protected virtual void OnVehicleDamaged()
    {
    }

    public virtual void Unequip()
    {
        // Uses Unity's object truth test, so nothing happens when the object is already destroyed.
        if (gameObject)
        {
            if (avatar != null)
                RemovedFromAvatar();
            Destroy(gameObject);
        }
    }

    public void OnDestroy()
    {
        OnVehicleDestroyed();
    }

    protected virtual void OnVehicleDestroyed()
    {
    }

    public virtual float GetAvatarMaxSpeed()
    {
        return avatar.attributes.MaxSpeedNitro * maxSpeedMultiplier;
    }

    public virtual float GetAvatarMinSpeed()
    {
        return avatar.attributes.avatarSpeedMin * minSpeedMultiplier;
    }

    public virtual float GetAvatarAcceleration()
    {
        return avatar.attributes.AccelerationNitro * accelerationMultiplier;
    }

    public void Hide()
    {
        // The flag skips redundant SetActive calls; Show mirrors this.
        if (visible)
        {
            visible = false;
            gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        if (!visible)
        {
            visible = true;
            gameObject.SetActive(true);
        }
    }

    public void LockPositionY(float positionY, float lockTime)
    {
        // Only vehicles whose CanFly is true accept a lock; for the others the call has no effect.
        if (CanFly)
        {
            lockPositionY = positionY;
            lockPositionYTime = lockTime;
        }
    }

    public void UnlockPositionY()
    {
        lockPositionYTime = 0;
    }

    public bool IsLockedPositionY
    {
        get { return lockPositionYTime > 0; }
    }

    public float LockedPositionY
    {
        get { return lockPositionY; }
    }

    public virtual void Update()
    {
        // The timer keeps counting down past zero, and IsLockedPositionY treats only positive
        // values as locked. Overrides must call this base method, or the lock never expires.
        lockPositionYTime -= Time.deltaTime;
    }

    public bool IsOnAvatar
    {
        get { return avatar != null; }
    }

    protected void IgnoreCollisionsWithPlayer()
    {
        // Collisions are ignored only when both colliders exist, their objects are active in the
        // hierarchy and both colliders are enabled.
        if (collider && gameObject.activeInHierarchy && collider.enabled 
            && CharHelper.GetAvatar() && CharHelper.GetAvatar().gameObject.activeInHierarchy && CharHelper.GetAvatar().collider.enabled)
        {
            Physics.IgnoreCollision(CharHelper.GetAvatar().collider, collider);
        }
    }

    /// <summary>
    /// Registers materials in lightning manager, so that the lightning manager can keep an eye of the materials and 
    /// light up if necessary.
    /// </summary>
    public void RegisterUsedMaterialsInLightningManager()
    {
        // Outside an in-game scene, nothing is registered.
        if (!SceneUtils.IsCurrentSceneInGame())
            return;
        // Passing true includes inactive children; particle renderers and renderers without a
        // shared material are skipped.
        Renderer[] rendererList = gameObject.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rendererList.Length; i++)
            if (! (rendererList[i] is ParticleSystemRenderer))
                if (rendererList[i].sharedMaterial != null)
                    LightingManager.Instance.AddCharacterMaterial(rendererList[i].sharedMaterial);
    }

    /// <summary>
    /// Refuel and Heal Damage
    /// </summary>
    public void Refuel()
    {
        // Restores both values to their maxima, as on attach, but leaves the position lock
        // untouched.
        damageResistance = MaxDamageResistance;
        fuel = MaxFuel;
    }

    private void OnDrawGizmos()
    {
        if (isDrawFloor)
        {
            // When isDrawFloor is set, draws a thin 4 by 4 translucent slab just below the pivot
            // in the editor.
            Gizmos.color = new Color32(160, 64, 160, 200);
            Gizmos.DrawCube(transform.position - new Vector3(0, 0.01f, 0), new Vector3(4, 0.02f, 4));
        }
    }
}

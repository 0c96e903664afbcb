/*
 * Drives a collectable item's life from pool reuse to collection: OnInit restores the state of
 * each reused instance, and Update runs every frame while the model is active. Before collection,
 * Update grows the spawn scale, keeps thrown items between the track edges, pulls the item in when
 * the player is inside the magnet radius, and counts down an optional lifetime. A player hit marks
 * the item collected and records where it was. From then on, Update moves and shrinks the item
 * toward the player until it arrives or a second passes, then plays the effect and returns it to
 * the pool.
 */
using UnityEngine;

/// <summary>
/// Basic behaviour for pickup
/// - Spin
/// - Follows the player when near by
/// </summary>

[RequireComponent(typeof(PlayerCollisionReceiver))]
public class ItemPickup : BaseItem
{
    private CoinPickupEffect pickupEffect = null;
	
	public float RotationSpeed = 360f;

    private const float FOLLOW_TARGET_SCALE = .25f;
    private const float FOLLOW_TARGET_SCALE_SPEED = 10f;
    /// <summary>
    /// Target scale for the collect animation, a quarter of the normal size on each axis.
    /// </summary>
    private static Vector3 FOLLOW_TARGET_SCALE_VECTOR = new Vector3(FOLLOW_TARGET_SCALE, FOLLOW_TARGET_SCALE, FOLLOW_TARGET_SCALE);
    private const float FOLLOW_TARGET_ACCELERATION = 400f;
    private const float MAX_FOLLOW_TIME = 1f;
    private const float SPAWN_ANIMATION_TIME = 0.1f;
    public GameObject model;
    public PlayerCollisionReceiver playerCollisionReceiver;
    public float physicsColliderRadius = 1f;

    public Vector3 spawnOffset;

    /// <summary>
    /// Update does nothing while this is false, which is the state after the follow animation ends
    /// and until OnInit runs again.
    /// </summary>
    protected bool modelActive = true;
    protected bool disableAfterCollected = true;
    private bool collected;
    private Transform transformToFollow;
    private Vector3 followPosition;
    private Vector3 followScale;
    private float followSpeed;
    private float followTime;
    private float lifeTime;
    private Transform modelTransform;
    private Quaternion modelFirstRotation;
    private Vector3 modelFirstScale;
    private float playerCollisionReceiverRadius;
    private bool updateRotation;
    private bool playSpawnAnimation;
    private float spawnAnimationTime;
    private float disableCollectionTime;

    protected bool returnToPoolAfterCollected;

    protected bool physicsEnabled;
    protected Rigidbody rb;
    protected SphereCollider sphereCollider;

    protected bool spawnedOnAir;
    protected Vector3 originalSpawnPosition;


    /// <summary>
    /// The model's rotation and scale and the receiver radius are cached once here so that OnInit
    /// can restore them on each reuse, even after the spawn animation or SetSpawnedOnAir changed
    /// them.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        modelTransform = model.transform;
        modelFirstRotation = modelTransform.localRotation;
        modelFirstScale = modelTransform.localScale;

        playerCollisionReceiverRadius = playerCollisionReceiver.radius;
    }
    public void Start()
    {
        PlayerAvatarEffects fxContainer = CharHelper.GetAvatar().fxContainer;
        if (fxContainer != null)
            pickupEffect = fxContainer.coinFX;

        updateRotation = QualityManager.HasRotatePickups();
    }


    /// <summary>
    /// Reset this item for re-use by the pool
    /// </summary>
    protected override void OnInit()
    {
        // Fix the tilt of the pickups
        if (trans.rotation.eulerAngles.x != 0 || trans.rotation.eulerAngles.z != 0)
        {
            Vector3 euler = trans.rotation.eulerAngles;
            euler.x = 0;
            euler.z = 0;
            trans.rotation = Quaternion.Euler(euler);
        }
        if (trans.localScale != Vector3.one)
        {
            trans.localScale = Vector3.one;
        }

        // The position is stored before the offset is added, so it stays the unshifted spawn
        // point.
        originalSpawnPosition = trans.position;
        if (spawnOffset != Vector3.zero)
            trans.position += spawnOffset;

        modelTransform.gameObject.SetActive(true);
        modelTransform.localRotation = modelFirstRotation;
        modelTransform.localScale = modelFirstScale;
        modelActive = true;

        collected = false;

        transformToFollow = null;
        followSpeed = 0f;
        followTime = 0f;

        playSpawnAnimation = false;
        spawnAnimationTime = 0f;

        disableCollectionTime = 0;

        spawnedOnAir = false;

        returnToPoolAfterCollected = false;

        // float.MaxValue is the "no expiry" value that UpdateLifeTime checks for.
        lifeTime = float.MaxValue;

        // Undoes the 1.5x enlargement that SetSpawnedOnAir may have applied during the item's last
        // use.
        playerCollisionReceiver.radius = playerCollisionReceiverRadius;
        playerCollisionReceiver.EnableDetection();
        playerCollisionReceiver.EnableFixedPosition();

        DisablePhysics();
    }

    public void EnableCollection()
    {
        playerCollisionReceiver.EnableDetection();
    }

    public void DisableCollection()
    {
        playerCollisionReceiver.DisableDetection();
    }

    /// <summary>
    /// The collection delay comes first, so EnableCollection turns detection back on while
    /// OnHitByAvatar still refuses the hit until the timer that Update counts down drops to zero
    /// (one second by default).
    /// </summary>
    public void Throw(Vector3 velocity, Vector3 angularVelocity, float disableCollectionTime = 1f, float maxLifeTime = 20f)
    {
        DisableCollectionForTime(disableCollectionTime);
        EnableReturnToPoolAfterCollected();
        EnablePhysics(velocity, angularVelocity);
        EnableCollection();
        SetLifeTime(maxLifeTime);
    }

    public void EnablePhysics(Vector3 velocity, Vector3 angularVelocity)
    {
        // The collider and Rigidbody are added only once, so later calls just overwrite the
        // velocities on the existing body.
        if (!physicsEnabled)
        {
            sphereCollider = gameObject.AddComponent<SphereCollider>();
            sphereCollider.radius = physicsColliderRadius;

            rb = gameObject.AddComponent<Rigidbody>();

            playerCollisionReceiver.DisableFixedPosition();

            physicsEnabled = true;
        }

        rb.velocity = velocity;
        rb.angularVelocity = angularVelocity;
    }

    public void DisablePhysics()
    {
        // Unity's Destroy runs at the end of the frame, and the references are cleared now so
        // physicsEnabled and the null fields agree at once.
        if (physicsEnabled)
        {
            Destroy(rb);
            Destroy(sphereCollider);
            rb = null;
            sphereCollider = null;

            physicsEnabled = false;
        }
    }

    public void DisableCollectionForTime(float time)
    {
        disableCollectionTime = time;
    }

    public void EnableReturnToPoolAfterCollected()
    {
        returnToPoolAfterCollected = true;
    }

    public void SetLifeTime(float lifeTime)
    {
        this.lifeTime = lifeTime;
    }

    public void SetSpawnedOnAir()
    {
        spawnedOnAir = true;

        //add some extra size since it will be very hard to pickup grounded coins
        playerCollisionReceiver.radius = playerCollisionReceiverRadius * 1.5f;
    }

    public PickupLocationType GetSpawnLocation()
    {
        if (spawnedOnAir)
            return PickupLocationType.Above;

        return PickupLocationType.Ground;
    }

    /// <summary>
    /// This function is called when the mob collides with the player
    /// </summary>    
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (!avatar.IsPlayer)
        {
            return;
        }

        // The collected flag makes a second hit or magnet pull in the same life do nothing, and
        // the timer set by DisableCollectionForTime blocks pickup while it is still positive.
        if (!collected && disableCollectionTime <= 0)
        {
            collected = true;

            transformToFollow = avatar.trans;

            // The follow animation starts from the current position and scale.
            followPosition = trans.position;
            followScale = trans.localScale;

            // Don't allow collisions when accellerating
            if (avatar.avatarStateMachine.GetCurrentState() != ActionCode.ACCELLERATE)
            {
                // Immediately lock vehicle height if mid-air collecting
                if (spawnedOnAir && avatar.IsPlayer && avatar.ActiveVehicle != null && avatar.ActiveVehicle.CanFly)
                    avatar.ActiveVehicle.LockPositionY(avatar.trans.position.y, 0.5f);

                //do the pickup action
                OnPickedUp(avatar);
            }
        }
    }

    protected virtual void OnPickedUp(Avatar avatar)
    {

    }

    public void PlaySpawnAnimation()
    {
        playSpawnAnimation = true;
        // Starts at 1% scale with the timer at 0.01, so the timer and the scale ratio are equal.
        // UpdateSpawnAnimation then grows the model linearly to full size over 0.1 seconds.
        modelTransform.localScale = modelFirstScale * 0.01f;
        spawnAnimationTime = 0.01f;
    }

    public virtual void Update()
    {
        // The early return freezes the collection delay, the lifetime and the follow timers while
        // the game is paused.
        if (PauseManager.Pause)
            return;

        //only update is not despawned
        if (modelActive)
        {
            disableCollectionTime -= Time.deltaTime;   
            if (updateRotation) UpdateRotation();

            if (!collected)
            {
                if (playSpawnAnimation)
                    UpdateSpawnAnimation();

                if (physicsEnabled)
                    RestrictMovementToTrack();

                UpdateMagnet();
                UpdateLifeTime();
            }
            else
            {
                if(transformToFollow)
                    UpdateFollowAnimation();
            }
        }
    }

    private void UpdateMagnet()
    {
        PlayerAvatar avatar = CharHelper.GetAvatar();

        if (avatar != null && avatar.Alive)
        {
            // Inside the magnet radius the item takes the same hit path as a collision, with a
            // null collider.
            if (Vector3.Distance(avatar.trans.position, trans.position) < avatar.magnet.MagentRadius)
            {
                //pickup
                HitByAvatar(avatar, null);
            }
        }
    }
    

    private void RestrictMovementToTrack()
    {
        // pathTangetDistance is the signed sideways offset from the path, and it is compared with
        // the waypoint's halfWidth.
        TrackChunkHitInfo hitInfo = TrackManager.Instance.CurrentPath.GetChunkBelowInfoWithoutPlatforms(trans.position, Vector3.down, trans.forward, sphereCollider.radius);
        if (hitInfo.chunk != null)
        {
            //restrict movement on X
            if (Mathf.Abs(hitInfo.pathTangetDistance) > hitInfo.waypoint.halfWidth)
            {
                float force = Vector3.Dot(rb.velocity, hitInfo.waypoint.tangent);
                // The velocity is changed only when it points further outward on the same side, so
                // an item already moving back toward the track keeps its velocity.
                if (Mathf.Sign(hitInfo.pathTangetDistance) == Mathf.Sign(force))
                {
                    // Subtracting twice the projection reverses the sideways part of the velocity.
                    // With a unit tangent, a sideways speed of 3 becomes -3, like a bounce off the
                    // edge.
                    rb.velocity -= hitInfo.waypoint.tangent * force * 2;
                }
            }
        }
    }

    private void UpdateRotation()
    {
        modelTransform.localRotation = Quaternion.AngleAxis(RotationSpeed * Time.deltaTime, Vector3.up) * modelTransform.localRotation;
    }

    private void UpdateSpawnAnimation()
    {
        spawnAnimationTime += Time.deltaTime;
        if (spawnAnimationTime < SPAWN_ANIMATION_TIME)
        {
            // At 60 fps the first frame gives 0.01 + 0.0167 ≈ 0.027 s, so the scale is about 27%
            // of full size.
            modelTransform.localScale = modelFirstScale * spawnAnimationTime / SPAWN_ANIMATION_TIME;
        }
        else
        {
            playSpawnAnimation = false;
            modelTransform.localScale = modelFirstScale;
        }
    }

    private void UpdateFollowAnimation()
    {
        followTime += Time.deltaTime;
        // The speed rises by 400 units per second each second, so after t seconds the item has
        // moved about 200·t² units, for example 2 units after 0.1 s.
        followSpeed += Time.deltaTime * FOLLOW_TARGET_ACCELERATION;

        Vector3 followPositionTarget = transformToFollow.position;
        followPosition = Vector3.MoveTowards(followPosition, followPositionTarget, Time.deltaTime * followSpeed);
        // The scale moves toward 0.25 at 10 units per second, so a unit-scale item takes about
        // 0.075 s to shrink.
        followScale = Vector3.MoveTowards(followScale, FOLLOW_TARGET_SCALE_VECTOR, Time.deltaTime * FOLLOW_TARGET_SCALE_SPEED);

        trans.position = followPosition;
        trans.localScale = followScale;

        // Arrival or the one-second limit ends the animation, so a fast-moving target cannot keep
        // the item in flight forever.
        if (followPosition == followPositionTarget || followTime > MAX_FOLLOW_TIME)
        {
            transformToFollow = null;
            modelActive = false;

            if (pickupEffect != null)
                pickupEffect.OnItemPickUp();

            if (disableAfterCollected)
                DisablePickup();
        }
    }

    private void UpdateLifeTime()
    {
        // Items that were never given a lifetime skip the countdown entirely.
        if (lifeTime == float.MaxValue)
            return;

        lifeTime -= Time.deltaTime;
        // Throw's default of 20 seconds sends an uncollected thrown item back to the pool after
        // that many unpaused seconds.
        if (lifeTime < 0f)
        {
            DisablePickup();
        }
    }

    protected void DisablePickup()
    {
        ReturnToPool();
    }
    
    
}

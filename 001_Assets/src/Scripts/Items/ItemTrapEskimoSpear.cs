/*
 * Runs a spear-throwing eskimo as a small state machine driven each frame from Update. While Idle
 * it wanders inside its radius; once the player comes within followPlayerDistance it stops and
 * turns to face them, and inside a randomly shortened throwing range it switches to Throwing.
 * After a short delay it hands the throw to spearController, then returns to Idle once the
 * difficulty's reload time has passed. Distances are compared as squares, so each threshold is
 * squared before the test. State changes go through SwitchState, which zeroes stateTime, the clock
 * read by the Throwing, PostThrow and Dead timers, and UpdateAnimator mirrors the state into three
 * animator booleans at the end of each unpaused frame that has a player.
 */
using UnityEngine;

public class ItemTrapEskimoSpear : ItemWalkInsideRadius
{
    /// <summary>
    /// Seconds spent in Throwing before the spear is released, measured on stateTime.
    /// </summary>
    private const float SPEAR_THROW_ANIMATION_DELAY = 0.25f;
    /// <summary>
    /// Largest amount subtracted from throwingDistance in OnInit; with the default 40 the effective
    /// range falls between 30 and 40.
    /// </summary>
    private const float THROWING_DISTANCE_NOISE = 10.0f;

    // ////////////////////////////////////////////////////////////////////////
    // PUBLIC VARIABLES
    // ////////////////////////////////////////////////////////////////////////

    public Transform eskimoTransform;
    public Animator eskimoAnimator;
    public SpearController spearController;
    /// <summary>
    /// Seconds in the Dead state before Update deactivates the object.
    /// </summary>
    public float deadTime = 4;
    public float spearSpeed = 45.0f;
    /// <summary>
    /// Bounds in seconds for the random idle countdown, drawn in OnInit and again each time it runs
    /// out.
    /// </summary>
    public float minTimeBetweenIdleSounds = 4;
    public float maxTimeBetweenIdleSounds = 8;

    // ////////////////////////////////////////////////////////////////////////
    // DATA SERIALIZABLE
    // ////////////////////////////////////////////////////////////////////////

    [DataSerializable]
    private float followPlayerDistance;
    /// <summary>
    /// Distance at which a close player triggers a throw; set to 40 by LoadDefaultParameters and
    /// passed through Serialize with followPlayerDistance.
    /// </summary>
    [DataSerializable]
    private float throwingDistance;

    // ////////////////////////////////////////////////////////////////////////
    // PRIVATE VARIABLES
    // ////////////////////////////////////////////////////////////////////////

    private float nextIdleSound;

    private enum EskimoState
    {
        Idle,
        PlayerClose,
        Throwing,
        PostThrow,
        Dead,
    }

    /// <summary>
    /// Starts as Idle, the enum's first value, so a fresh instance begins by wandering.
    /// </summary>
    private EskimoState state;
    private PlayerAvatar player = null;
    /// <summary>
    /// Per-instance throw range picked once in OnInit; squared before it is compared to the squared
    /// player distance.
    /// </summary>
    private float throwingDistanceWithNoise;
    /// <summary>
    /// Seconds since the last real state change; SwitchState zeroes it only when the state differs.
    /// </summary>
    private float stateTime;
    /// <summary>
    /// Runtime-added physics parts, null until EnableRagdoll creates them and cleared again by
    /// DisableRagdoll.
    /// </summary>
    private SphereCollider sphereCollider;
    private Rigidbody rb;

    // ////////////////////////////////////////////////////////////////////////
    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);

        dataSerializer.Serialize("followPlayerDistance", ref followPlayerDistance);
        dataSerializer.Serialize("throwingDistance", ref throwingDistance);
    }

    // ////////////////////////////////////////////////////////////////////////
    public override void LoadDefaultParameters()
    {
        base.LoadDefaultParameters();

        followPlayerDistance = 70;
        throwingDistance = 40;
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnInit()
    {
        base.OnInit();

        // The player is looked up once here; Update does nothing while it is missing.
        player = CharHelper.GetAvatar();

        // Removes any collider and rigidbody left from an earlier ragdoll, so the item starts
        // without its own physics.
        DisableRagdoll();

        // Random.value lies in 0..1, so with throwingDistance 40 and a roll of 0.3 the range
        // becomes 37.
        throwingDistanceWithNoise = throwingDistance - Random.value * THROWING_DISTANCE_NOISE;
        // When throwingDistance is under 10 the subtraction can go negative, e.g. 5 minus 8 gives
        // -3, and the unshortened distance is used instead.
        if (throwingDistanceWithNoise < 0) throwingDistanceWithNoise = throwingDistance;

        nextIdleSound = Random.Range(minTimeBetweenIdleSounds, maxTimeBetweenIdleSounds);

        spearController.Init();
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnReset()
    {
        base.OnReset();

        DisableRagdoll();
        SwitchState(EskimoState.Idle);
        // Clears the facing that RotateEskimoToPlayer applied, so a reset eskimo looks along its
        // parent's forward.
        eskimoTransform.localRotation = Quaternion.identity;
        spearController.Reset();
    }

    // ////////////////////////////////////////////////////////////////////////
    private void SwitchState(EskimoState newState)
    {
        // Re-entering the current state leaves stateTime running, so resetting to Idle while
        // already Idle keeps its clock.
        if (newState != state)
        {
            state = newState;
            stateTime = 0.0f;
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    public override void Update()
    {
        if (PauseManager.Pause)
            return;

        // Si no hay jugador, salimos.
        if (!player) return;

        // Actualizamos tiempo de estado.
        stateTime += Time.deltaTime;

        // Calculamos distancia hasta el jugador.
        float distToPlayer = (player.trans.position - trans.position).sqrMagnitude;
        bool playerAlive = player.Alive;

        switch (state)
        {
            case EskimoState.Idle:
                UpdateWalkInsideRadius();

                // With the default 70, a player 60 units away gives 3600, below 4900, and triggers
                // PlayerClose; a dead player never does.
                if (playerAlive && distToPlayer < followPlayerDistance * followPlayerDistance)
                {
                    // Walking stops before the switch so the eskimo stands still while aiming.
                    StopWalking();
                    SwitchState(EskimoState.PlayerClose);
                }
                else
                {
                    // Update next sound time.
                    nextIdleSound -= Time.deltaTime;
                    if (nextIdleSound <= 0.0f)
                    {
                        nextIdleSound = Random.Range(minTimeBetweenIdleSounds, maxTimeBetweenIdleSounds);
                    }
                }

                break;

            case EskimoState.PlayerClose:
                if (playerAlive)
                {
                    RotateEskimoToPlayer();

                    // With a rolled range of 35, the throw starts once the player is closer than
                    // 35 units, 1225 squared.
                    if (distToPlayer < throwingDistanceWithNoise * throwingDistanceWithNoise)
                    {
                        SwitchState(EskimoState.Throwing);
                    }
                }
                else
                {
                    // A dead player sends the eskimo back to wandering.
                    SwitchState(EskimoState.Idle);
                }
                break;

            case EskimoState.Throwing:
                {
                    RotateEskimoToPlayer();

                    // Waits SPEAR_THROW_ANIMATION_DELAY after entering Throwing, still turning
                    // toward the player, before releasing the spear.
                    if (stateTime > SPEAR_THROW_ANIMATION_DELAY)
                    {
                        spearController.ThrowSpear(player);
                        SwitchState(EskimoState.PostThrow);
                    }
                }
                break;

            case EskimoState.PostThrow:
                RotateEskimoToPlayer();

                // Reload needs both the difficulty's trapShootReloadTime and a living player;
                // while the player is dead the eskimo stays in PostThrow.
                if (stateTime > DifficultyVOConstant.GetInstance().trapShootReloadTime && playerAlive)
                {
                    // The spear is reset and initialised again before going Idle, so the next
                    // throw starts from a fresh spear.
                    spearController.Reset();
                    spearController.Init();
                    SwitchState(EskimoState.Idle);
                }
                break;

            case EskimoState.Dead:
                if (stateTime > deadTime)
                {
                    // An inactive object gets no more Update calls until something enables it
                    // again.
                    gameObject.SetActive(false);
                }
                break;
        }

        UpdateAnimator();

    }

    // ////////////////////////////////////////////////////////////////////////
    private void UpdateAnimator()
    {
        // Actualizamos estado de animación.
        eskimoAnimator.SetBool("dead", state == EskimoState.Dead);
        // aiming is true only in PlayerClose, while shooting spans Throwing and PostThrow, so the
        // shooting pose holds through the reload.
        eskimoAnimator.SetBool("aiming", state == EskimoState.PlayerClose);
        eskimoAnimator.SetBool("shooting", state == EskimoState.Throwing || state == EskimoState.PostThrow);
    }

    // ////////////////////////////////////////////////////////////////////////
    private void RotateEskimoToPlayer()
    {
        // Cogemos vector dirección que une el eskimo con el jugador y modificamos el valor de y a 0 (sólo cara frontal), y lo normalizamos.
        Vector3 dirVec = player.trans.position - trans.position;
        // Zeroing y keeps the turn around the vertical axis even when the player is above or
        // below.
        dirVec.y = 0;
        // After Normalize the vector has length 1, or 0 when the player stands straight above or
        // below, which the next check filters out.
        dirVec.Normalize();

        // Comprobamos que el vector tiene suficiente magnitud para evitar ángulos y rotaciones extrañas por vectores de magnitud cercanas a cero.
        if (dirVec.magnitude > 0.1f)
        {
            // Calculamos la rotación del vector con respecto a un vector con setido hacia arriba en y.
            Quaternion lookRot = Quaternion.LookRotation(dirVec, Vector3.up);
            // Turns gradually, with a step of 180 times the frame time, instead of snapping to
            // face the player.
            eskimoTransform.rotation = MathUtils.RotateTowards(eskimoTransform.rotation, lookRot, Time.deltaTime * 180);
        }
    }




    // ////////////////////////////////////////////////////////////////////////
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
    }

    // ////////////////////////////////////////////////////////////////////////
    private void DisableRagdoll()
    {
        // Destroy takes effect at the end of the frame, so the fields are nulled at once to let
        // EnableRagdoll add fresh components.
        if (sphereCollider)
        {
            Destroy(sphereCollider);
            sphereCollider = null;
        }
        if (rb)
        {
            Destroy(rb);
            rb = null;
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    private void EnableRagdoll()
    {
        if (!sphereCollider)
        {
            // Sphere of radius 1 raised 0.9 above the pivot.
            sphereCollider = gameObject.AddComponent<SphereCollider>();
            sphereCollider.center = new Vector3(0.0f, 0.9f, 0.0f);
            sphereCollider.radius = 1.0f;
        }
        if (!rb)
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    private bool Smashed(Avatar avatar)
    {
        // Rolling always counts as a smash; otherwise the avatar must be within 0.5 on x and z,
        // more than 0.5 above, and falling faster than 5 units per second.
        if (avatar.avatarStateMachine.GetCurrentState() == ActionCode.ROLLING) return true;
        Vector3 avatarSpeed = avatar.physics.GetSpeedVec();
        Vector3 rel = avatar.trans.position - trans.position;
        return Mathf.Abs(rel.x) < 0.5f && Mathf.Abs(rel.z) < 0.5f && rel.y > 0.5f && avatarSpeed.y < -5.0f;
    }
}

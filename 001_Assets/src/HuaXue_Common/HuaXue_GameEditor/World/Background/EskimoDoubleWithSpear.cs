/*
 * Drives a spear-throwing figure attached to an NpcAvatar through a small state machine. It stays
 * Idle until the living player comes within followPlayerDistance, then PlayerClose while it turns
 * to face them. It moves to Throwing once inside a randomised throw range, then PostThrow until
 * the difficulty reload time lets it rearm and return to Idle. Each live state calls CheckNpcDead,
 * which detaches the figure, adds a ragdoll collider and rigidbody and switches to Dead. Dead
 * waits for deadTime or a revived NPC, then Reset restores the original pose under the NPC.
 * Animator bools are refreshed from the state at the end of each Update.
 */
using UnityEngine;

public class EskimoDoubleWithSpear : MonoBehaviour
{
    private enum EskimoState
    {
        Idle,
        PlayerClose,
        Throwing,
        PostThrow,
        Dead
    }

    public float followPlayerDistance = 70;
    public float throwingDistance = 40;
    public float spearSpeed = 45;
    public float deadTime = 4.0F;

    private const float SPEAR_THROW_ANIMATION_DELAY = 0.25F;
    private const float THROWING_DISTANCE_NOISE = 10.0F;
    private const float DONT_SHOOT_WHEN_BEHIND_PLAYER_DISTANCE = 3.0F;

    public Transform eskimoTransform;
    public Animator eskimoAnimator;
    public SpearController spearController;
    public NpcAvatar npc;

    /// <summary>
    /// Starts as Idle, the enum's default value; stateTime counts seconds since the last actual
    /// state change.
    /// </summary>
    private EskimoState state;
    private PlayerAvatar player;
    private Transform trans;
    private float throwingDistanceWithNoise;
    private float stateTime;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
    private SphereCollider npcCollider;
    private Rigidbody npcRigidBody;

    public void Start()
    {
        player = CharHelper.GetAvatar();

        trans = transform;
        originalPosition = trans.localPosition;
        originalRotation = trans.localRotation;

        // Shrinks the throw range by up to THROWING_DISTANCE_NOISE per figure, e.g. 40 with
        // Random.value 0.5 gives 35. A negative result falls back to the unshrunk distance.
        throwingDistanceWithNoise = throwingDistance - Random.value * THROWING_DISTANCE_NOISE;
        if (throwingDistanceWithNoise < 0) throwingDistanceWithNoise = throwingDistance;

        spearController.Init();
    }

    private void SwitchState(EskimoState newState)
    {
        // Re-entering the current state is ignored, so stateTime keeps counting instead of
        // restarting.
        if (newState == state) return;
        state = newState;
        stateTime = 0.0F;
    }

    public void Update()
    {
        // While paused nothing advances, including stateTime.
        if (PauseManager.Pause) return;

        if (!player) return;

        stateTime += Time.deltaTime;

        // Squared distance avoids a square root, so the thresholds are squared to match, e.g. 70
        // becomes 4900.
        float distToPlayerSqr = (player.trans.position - trans.position).sqrMagnitude;
        bool playerAlive = player.Alive;

        switch (state)
        {
            case EskimoState.Idle:
                if (playerAlive && distToPlayerSqr < followPlayerDistance * followPlayerDistance) SwitchState(EskimoState.PlayerClose);
                CheckNpcDead();
                break;
            case EskimoState.PlayerClose:
                if (playerAlive)
                {
                    RotateEskimoToPlayer();
                    // Throwing also needs IsNpcBehindPlayer to report false for
                    // DONT_SHOOT_WHEN_BEHIND_PLAYER_DISTANCE.
                    if (distToPlayerSqr < throwingDistanceWithNoise * throwingDistanceWithNoise && !npc.IsNpcBehindPlayer(DONT_SHOOT_WHEN_BEHIND_PLAYER_DISTANCE))
                    {
                        SwitchState(EskimoState.Throwing);
                    }
                }
                else
                {
                    SwitchState(EskimoState.Idle);
                }
                CheckNpcDead();
                break;
            case EskimoState.Throwing:
                RotateEskimoToPlayer();
                // The spear leaves only after 0.25 s in Throwing, which gives the shooting
                // animation time to play.
                if (stateTime > SPEAR_THROW_ANIMATION_DELAY)
                {
                    spearController.ThrowSpear(player);
                    SwitchState(EskimoState.PostThrow);
                }
                CheckNpcDead();
                break;
            case EskimoState.PostThrow:
                RotateEskimoToPlayer();
                // Rearming needs both the reload time from DifficultyVOConstant and a living
                // player. On the frame it rearms, the death check is skipped.
                if (stateTime > DifficultyVOConstant.GetInstance().trapShootReloadTime && playerAlive)
                {
                    // Reset followed by Init readies a fresh spear before going back to Idle.
                    spearController.Reset();
                    spearController.Init();
                    SwitchState(EskimoState.Idle);
                }
                else
                {
                    CheckNpcDead();
                }
                break;
            case EskimoState.Dead:
                // Leaves Dead once deadTime seconds have passed or the NPC is alive again.
                if (stateTime > deadTime || npc.Alive)
                {
                    if (npc) Reset();
                    else Destroy(gameObject);
                }
                break;
        }

        UpdateAnimator();
    }
    public void Reset()
    {
        // Ragdoll components are removed first so that physics no longer drives the restored pose.
        DisableRagdoll();
        trans.parent = npc.trans;
        trans.localPosition = originalPosition;
        trans.localRotation = originalRotation;
        spearController.Reset();
        SwitchState(EskimoState.Idle);
    }

    private void UpdateAnimator()
    {
        eskimoAnimator.SetBool("dead", state == EskimoState.Dead);
        // Aiming stays on in every state except Throwing and Dead, so Idle also shows the aiming
        // pose.
        eskimoAnimator.SetBool("aiming", state == EskimoState.PlayerClose || state == EskimoState.Idle || state == EskimoState.PostThrow);
        eskimoAnimator.SetBool("shooting", state == EskimoState.Throwing);
    }


    private void RotateEskimoToPlayer()
    {
        Vector3 lookDir = player.trans.position - trans.position;
        // Zeroing Y keeps the turn to yaw only, and the turn is capped at 180 degrees per second.
        lookDir.y = 0;
        lookDir.Normalize();

        Quaternion targetRot = Quaternion.LookRotation(lookDir, Vector3.up);
        eskimoTransform.rotation = MathUtils.RotateTowards(eskimoTransform.rotation, targetRot, Time.deltaTime * 180);
    }

    public void OnDrawGizmosSelected()
    {
        // Editor preview of where a spear at spearSpeed would meet the player, who is moving along
        // their waypoint at engine speed, solved in the XZ plane.
        if (player)
        {
            Vector3 playerPosition = player.trans.position;
            Vector3 playerSpeed = player.physics.lastChunkBelowHitInfo.waypoint.forward * player.physics.GetEngineSpeed();
            Vector3 npcPosition = transform.position;
            Vector2 intersection = Vector2.zero;

            if (MathUtils.CalculateIntersection(new Vector2(npcPosition.x, npcPosition.z), new Vector2(playerPosition.x, playerPosition.z), new Vector2(playerSpeed.x, playerSpeed.z), spearSpeed, ref intersection))
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(transform.position, 1);

                Vector3 intersection3D = new Vector3(intersection.x, transform.position.y, intersection.y);

                Gizmos.color = Color.red;
                Gizmos.DrawSphere(intersection3D, 1);
                Gizmos.DrawLine(transform.position, intersection3D);
            }
        }

        Gizmos.color = Color.red;
        // The red ring shows the unrandomised throw range and the blue ring the follow range.
        Gizmos.DrawWireSphere(transform.position, throwingDistance);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, followPlayerDistance);
    }

    private void CheckNpcDead()
    {
        // The state check makes this a single transition per death.
        if (!npc.Alive && state != EskimoState.Dead)
        {
            // Unparenting lets the ragdoll fly free of the moving NPC.
            eskimoTransform.parent = null;

            EnableRagdoll();

            // Launch velocity is 1.5 times the NPC's speed vector plus 10 units upward (the
            // THROWING_DISTANCE_NOISE value). The angular velocity reuses the speed vector.
            npcRigidBody.velocity = npc.physics.GetSpeedVec() * 1.5F + Vector3.up * THROWING_DISTANCE_NOISE;
            npcRigidBody.angularVelocity = npc.physics.GetSpeedVec();

            // Keeps the flying body from colliding with the player, and is applied only while the
            // player's collider and object are active.
            if (player.collider.enabled && player.gameObject.activeInHierarchy) Physics.IgnoreCollision(player.collider, npcCollider);

            SwitchState(EskimoState.Dead);
        }
    }

    private void DisableRagdoll()
    {
        // Components are destroyed and references cleared so that EnableRagdoll adds new ones on
        // the next death.
        if (npcCollider)
        {
            Destroy(npcCollider);
            npcCollider = null;
        }

        if (npcRigidBody)
        {
            Destroy(npcRigidBody);
            npcRigidBody = null;
        }
    }

    private void EnableRagdoll()
    {
        // Components are added only when missing, so repeated calls don't stack them; the sphere
        // has radius 1 and is centred 0.2 up.
        if (!npcCollider)
        {
            npcCollider = gameObject.AddComponent<SphereCollider>();
            npcCollider.center = new Vector3(0,0.2F,0);
            npcCollider.radius = 1;
        }

        if (!npcRigidBody)
        {
            npcRigidBody = gameObject.AddComponent<Rigidbody>();
        }
    }
}

/*
 * Makes a wandering penguin that dies when an avatar hits it. Update walks it inside its radius
 * and, while the versus manager reports VersusState.versus, plays one of two idle sounds at random
 * intervals. On a hit, Smashed decides whether it was rolled over or landed on; if so it vanishes
 * at once in a blood burst, otherwise it becomes a physics body flung by the hit and enters Dead.
 * After deadTime in Dead the ragdoll parts are removed and the object returns to the pool. Player
 * hits also shake the camera, dispatch the destroyed event and update the penguin hit count and
 * combo.
 */
using UnityEngine;

public class ItemTrapPenguin : ItemWalkInsideRadius
{
    public float deadTime = 4;
    public PenguinAnimation penguinAnimator;
    /// <summary>
    /// Bounds in seconds for the random idle sound countdown.
    /// </summary>
    public float minTimeBetweenIdleSounds = 8;
    public float maxTimeBetweenIdleSounds = 16;

    private float nextIdleSound;

    private enum PenguinState
    {
        Idle,
        Dead
    }

    private PenguinState state;
    /// <summary>
    /// Seconds since the last real state change; the Dead timer reads it.
    /// </summary>
    private float stateTime;
    /// <summary>
    /// Collider and rigidbody exist only between EnableRagdoll and DisableRagdoll.
    /// </summary>
    private SphereCollider sphereCollider;
    private Rigidbody rb;

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnInit()
    {
        base.OnInit();
        nextIdleSound = Random.Range(minTimeBetweenIdleSounds, maxTimeBetweenIdleSounds);
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnReset()
    {
        base.OnReset();
        // Strips ragdoll parts so a pooled penguin walks again without its own physics.
        DisableRagdoll();
        SwitchState(PenguinState.Idle);
    }

    // ////////////////////////////////////////////////////////////////////////
    private void SwitchState(PenguinState newState)
    {
        // Re-entering the current state keeps stateTime running.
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

        stateTime += Time.deltaTime;

        switch (state)
        {
            case PenguinState.Idle:
                UpdateWalkInsideRadius();

                // Comprobamos sonido.
                if (VersusMgr.instance.GetState() == VersusState.versus)
                {
                    // Update next sound time.
                    nextIdleSound -= Time.deltaTime;
                    if (nextIdleSound <= 0.0f)
                    {
                        nextIdleSound = Random.Range(minTimeBetweenIdleSounds, maxTimeBetweenIdleSounds);
                        // Even odds between the two idle sounds.
                        SndIdInGame snId = (Random.Range(0f, 1f) > 0.5f) ? SndIdInGame.INGAME_PENGUIN_IDLE1 : SndIdInGame.INGAME_PENGUIN_IDLE2;
                        SoundManager.Instance.PlayFx(snId, trans.position);
                    }
                }
                break;

            case PenguinState.Dead:
                if (stateTime > deadTime)
                {
                    // Ragdoll parts are removed before pooling so the reused object starts without
                    // them.
                    DisableRagdoll();
                    ReturnToPool();
                }
                break;
        }

        UpdateAnimator();
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        // A penguin already Dead ignores further hits, so each is counted once.
        if (state != PenguinState.Dead)
        {
            if (avatar.IsPlayer)
            {
                // Counted for any player hit, whether smashed or flung.
                LevelMgr.instance.scoreFlags.AddKillPenguin();
            }


            if (Smashed(avatar))
            {
                ParticleSystemManager.Instance.PlayBloodExplosionWithoutSplat(trans.position);
                ReturnToPool();
            }
            else
            {
                if (avatar.IsPlayer)
                {
                    SndIdInGame[] sndIds = new SndIdInGame[] { SndIdInGame.INGAME_IMPACT_PENGUIN1, SndIdInGame.INGAME_IMPACT_PENGUIN2 };
                    SoundManager.Instance.PlayFx(sndIds[Random.Range(0, sndIds.Length)]);
                    SoundManager.Instance.PlayFx(SndIdInGame.INGAME_PENGUIN_KILL);
                }


                avatar.flags.SmackedNpc(avatar.GetSmackDirection(trans));
                EnableRagdoll();

                // Keeps the avatar from colliding with the new ragdoll sphere; skipped when the
                // avatar's collider or object is inactive.
                if (avatar.collider.enabled && avatar.gameObject.activeInHierarchy)
                    Physics.IgnoreCollision(avatar.collider, sphereCollider);

                // An avatar speed of (20, 0, 0) gives a launch of (30, 10, 0).
                rb.velocity = avatar.physics.GetSpeedVec() * 1.5f + Vector3.up * 10.0f;
                // Spin axis is random but tilted upward; spin speed is 0.4 times the avatar speed,
                // e.g. 8 for speed 20, under the cap of 50 set below.
                rb.angularVelocity = Vector3.Normalize(Random.insideUnitSphere + Vector3.up) * avatar.physics.GetSpeedVec().magnitude * 0.4f;
                rb.angularDrag = 0.01f;
                rb.maxAngularVelocity = 50.0f;

                SwitchState(PenguinState.Dead);
            }

            if (avatar.IsPlayer)
            {
                CameraFollowPlayer.Instance.LightCameraShake(0.5f);
                DispatchItemDestroyedEvent();

                // Flags.
                avatar.flags.hitedPenguins++;

                // The combo restarts at 1 when 10 or more seconds have passed since the last
                // penguin hit, otherwise it grows: hits at 0, 4 and 16 seconds give combos 1, 2
                // and 1.
                if (avatar.flags.hitedPenguinsCombo > 0 && (Time.time - avatar.flags.lastHitPenguinsTime >= 10))
                {
                    avatar.flags.hitedPenguinsCombo = 1;
                }
                else
                {
                    avatar.flags.hitedPenguinsCombo++;
                }

                avatar.flags.lastHitPenguinsTime = Time.time;
            }
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    private void DisableRagdoll()
    {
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
            sphereCollider = gameObject.AddComponent<SphereCollider>();
            // Sphere of radius 1 lifted 1 unit above the pivot.
            sphereCollider.center = new Vector3(0.0f, 1.0f, 0.0f);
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
    
    // ////////////////////////////////////////////////////////////////////////
    private void UpdateAnimator()
    {
        // walking and minDelayBetweenWalks come from the walking base class.
        penguinAnimator.SetWalking(walking, minDelayBetweenWalks);
    }
}

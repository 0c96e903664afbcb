/*
 * Moves the player back onto the track after a death or resurrection, through a small state
 * machine stepped by Update. Outside a portal, GetIn picks the target chunk and spot, hides the
 * avatar and starts LINEAL. LINEAL is a vertical move to the target height, PARABOLIC is a curved
 * flight across the horizontal gap, FALL is a drop from above, and END places the player on the
 * chunk and re-enables physics. Inside a portal it instead exits the portal and waits for that
 * exit to finish. GetOut grants invulnerability and clears the resurrection flag, so that flag
 * drives both the counter in GetIn and the time chosen in GetOut.
 */
using Howin;
using UnityEngine;

public class ActPlayerRespawning : IAction
{
    #region Consts

    private const float TANGENT_MAX_DELTA = 1.0f;
    /// <summary>
    /// Units per second for the vertical climb, the horizontal flight and the final drop; it also
    /// sets the drop height, SPEED * 0.5 = 50 units above the target.
    /// </summary>
    private const float SPEED = 100f;
    /// <summary>
    /// Only used to size the arc: with the climb already at target height, startSpeedY works out to
    /// -0.5 * GRAVITY * T = 40 * T.
    /// </summary>
    private const float GRAVITY = -80f;

    #endregion

    #region Private Members

    /// <summary>
    /// Seconds in the current phase; reset in GetIn and again at takeoff, so PARABOLIC measures
    /// flight time from the start of the arc.
    /// </summary>
    private float time;

    private TrackChunk targetChunk;
    /// <summary>
    /// Sideways offset of the spawn point across the path, taken from the start hit info; SPLINE
    /// steers toward it.
    /// </summary>
    private float targetTangentDistance;
    private Vector3 targetPosition;
    private Quaternion targetRotation;

    private float splineSpeed = 0f;

    private float startSpeedY;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private float parabolicTargetTime;
    /// <summary>
    /// Current phase, read by the switch in Update and exposed through RespawnState.
    /// </summary>
    private ActRespawningState state;
    private PlayerAvatar player;

    /// <summary>
    /// Scale applied to the respawn curve: three times the apex height of the analytic throw.
    /// </summary>
    private float maxHeight;

    #endregion

    #region Constructors

    public ActPlayerRespawning(Avatar avatar) : base(avatar, ActionCode.PlayerRespawning)
    {
        // The cast throws InvalidCastException if the avatar is not a PlayerAvatar.
        player = (PlayerAvatar)avatar;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// ¿Puede entrar este estado?
    /// </summary>
    public override bool CanGetIn()
    {
        return true;
    }

    public ActRespawningState RespawnState
    {
        get { return state; }
    }

    #endregion

    #region IAction interface

    public override void GetIn(params object[] list)
    {
        time = 0;

        // Ragdoll and controller stay off while Update writes the transform directly;
        // EXIT_PORTAL_END and END switch the controller back on.
        player.DisableRagdoll();

        physics.DisableCharController();

        if (!TrackManager.Instance.InsidePortal)
        {
            startPosition = avatar.trans.position;
            startRotation = avatar.trans.rotation;

            // The last chunk the avatar stood on is preferred; if the current path no longer holds
            // it, the path's first chunk is used.
            if (TrackManager.Instance.CurrentPath.IsChunkAlive(flags.lastOnFloorChunk))
                targetChunk = flags.lastOnFloorChunk;
            else
                targetChunk = TrackManager.Instance.CurrentPath.GetFirstChunk();

            if (targetChunk == null)
            {
                // Logged when neither the last floor chunk nor a first chunk is available.
                Debug.LogError("resurrect targetchunk is null");
            }

            // Two lookups on the same chunk: one gives the world position and rotation to land on,
            // the other the hit info whose tangent distance SPLINE steers toward.
            TrackManager.Instance.GetStartPosition(targetChunk, out targetPosition, out targetRotation);

            TrackChunkHitInfo startInfo;
            TrackManager.Instance.GetStartPosition(targetChunk, out startInfo);

            targetTangentDistance = startInfo.pathTangetDistance;

            Debug.DrawLine(targetPosition, targetPosition + Vector3.up, Color.blue, 10f);

            // Hidden for the climb and flight; PARABOLIC shows it again when it hands over to
            // FALL.
            avatar.HideAvatar();

            state = ActRespawningState.LINEAL;
        }
        else
        {
            // The portal case skips the flight entirely: only the portal exit runs, with a white
            // flash and a gray skybox tint, and Update waits in EXIT_PORTAL.
            TrackManager.Instance.ExitPortal();
            FlashFX.Instance.StartOverlay(Color.white, 0.5f);
            LightingManager.Instance.TintSkyboxTowards(Color.gray, 2f);
            state = ActRespawningState.EXIT_PORTAL;
        }

        // Counted on entry; GetOut reads the same flag to pick the invulnerability time and then
        // clears it.
        if (flags.resurrected)
        {
            flags.numberOfUsedResurrects++;
        }
    }

    public override void GetOut()
    {
        // Picks between the resurrect and respawn invulnerability times; this must come before
        // resurrected is cleared below.
        if (flags.resurrected)
        {
            player.Resurrected();
            flags.SetDamageInvulnerabilityTime(attributes.ResurrectInvulnerabilityTime);
        }
        else
        {
            flags.SetDamageInvulnerabilityTime(attributes.RespawnInvulnerabilityTime);
        }

        // InsidePortal is read at exit time, so the respawn event is skipped when leaving while
        // still inside a portal.
        if (!TrackManager.Instance.InsidePortal)
            player.DispatchPlayerRespawn();

        flags.resurrected = false;

        ReaperManager.Instance.Reset();
    }

    public override void Update(float dt)
    {
        // Advances the phase clock; LINEAL ignores it, PARABOLIC uses it as flight time.
        time += dt;

        // Position before this frame's move, for the debug line drawn at the end.
        Vector3 currentVec = avatar.trans.position;

        switch (state)
        {
            case ActRespawningState.SPLINE:
                {
                    TrackChunkHitInfo hitInfo = physics.lastChunkBelowHitInfo;
                    if (hitInfo.chunk != null)
                    {
                        // Current sideways offset, capped at the waypoint's half width.
                        float tangetDistance = Mathf.Min(hitInfo.pathTangetDistance, hitInfo.waypoint.halfWidth);

                        // Within 2 units of the target offset no sideways step is made; otherwise
                        // the step is one unit per frame along pathSide, with the sign opposite to
                        // target minus current. Example: target 3, current 0 gives -1.
                        float deltaSign = (Mathf.Abs(targetTangentDistance - tangetDistance) < 2f) ? 0f :
                        Mathf.Sign(targetTangentDistance - tangetDistance) * (-1f);

                        /// calculo los ejes:
                        ///		pathDir: de atras hacia adelante
                        ///		pathNorm: de abajo hacia arriba

                        Vector3 pathForward = hitInfo.hitForward;
                        Vector3 pathNormal = hitInfo.hitNormal;
                        Vector3 pathSide = Vector3.Cross(pathForward, pathNormal).normalized;

                        // Forward step with its up component removed, scaled by splineSpeed and
                        // the frame time.
                        Vector3 deltaFinal = Vector3.Exclude(Vector3.up, pathForward) * splineSpeed * Time.deltaTime;
                        Vector3 deltaFinalCentered = deltaFinal + pathSide * deltaSign;
                        Vector3 toPlace = hitInfo.hitPoint;
                        toPlace += deltaFinalCentered;
                        // Rests the avatar on the hit point, raised by the y component of the
                        // surface normal.
                        toPlace.y += hitInfo.hitNormal.y;

                        // Hands over to FALL once the forward step points away from the target or
                        // the avatar is within 0.5 units of it; the move below still applies on
                        // this frame.
                        if (Vector3.Dot(deltaFinal.normalized, (targetPosition - avatar.trans.position).normalized) < 0f ||
                            (targetPosition - avatar.trans.position).magnitude < 0.5f)
                        {
                            state = ActRespawningState.FALL;
                        }

                        avatar.trans.position = toPlace;

                        physics.UpdateLastChunkBelowInfo();
                    }
                    else
                        state = ActRespawningState.FALL;
                    break;
                }
            case ActRespawningState.LINEAL:
                {
                    // Only y moves, at SPEED per second, while x and z stay at the start point;
                    // MoveTowards returns the target value exactly, so the equality test below
                    // succeeds.
                    float toY = Mathf.MoveTowards(avatar.trans.position.y, targetPosition.y, SPEED * dt);
                    avatar.trans.position = new Vector3(startPosition.x, toY, startPosition.z);

                    physics.UpdateLastChunkBelowInfo();

                    if (toY == targetPosition.y)
                    {
                        time = 0;
                        // Takeoff point for the arc; the flight is measured from here with time
                        // restarted at 0.
                        startPosition = avatar.trans.position;

                        Vector3 dir = targetPosition - startPosition;
                        Vector2 normalizedXZ = new Vector2(dir.x, dir.z);

                        // Flight time T is the horizontal distance over SPEED, e.g. 200 units
                        // gives T = 2 s.
                        parabolicTargetTime = normalizedXZ.magnitude / SPEED;
                        // Launch speed that would bring a body under GRAVITY back to the target y
                        // after T; with y already at target height this is 40 * T, e.g. 80 for T =
                        // 2.
                        startSpeedY = (targetPosition.y - startPosition.y - 0.5f * GRAVITY * parabolicTargetTime * parabolicTargetTime) / parabolicTargetTime;

                        float halfParabolicTargetTime = parabolicTargetTime / 2;
                        // Apex of that throw at T/2, tripled: for T = 2, (80 * 1 - 40 * 1) * 3 =
                        // 120 units; in general 30 * T squared.
                        maxHeight = (startSpeedY * halfParabolicTargetTime + 0.5f * GRAVITY * halfParabolicTargetTime * halfParabolicTargetTime) * 3;

                        state = ActRespawningState.PARABOLIC;
                    }
                    break;
                }
            case ActRespawningState.PARABOLIC:
                {
                    // The flight ends 0.02 s before T. A zero horizontal gap gives T = 0, so the
                    // first frame here goes straight to the landing branch.
                    if (time < parabolicTargetTime - 0.02f)
                    {
                        Vector3 dir = targetPosition - startPosition;
                        Vector2 normalizedXZ = new Vector2(dir.x, dir.z);

                        // Horizontal progress grows linearly and covers the whole gap at time T.
                        Vector2 horizontalDistance = normalizedXZ.normalized * time * SPEED;

                        float normalizedTime = Mathf.Clamp01(time / parabolicTargetTime);
                        // Height comes from the camera's respawn curve at normalized time, scaled
                        // by maxHeight, rather than from the launch speed directly.
                        float toY = CameraFollowPlayer.Instance.parabolicRespawnCurve.Evaluate(normalizedTime) * maxHeight;


                        avatar.trans.position =
                            new Vector3(
                                startPosition.x + horizontalDistance.x,
                                startPosition.y + toY,
                                startPosition.z + horizontalDistance.y);

                        // Turns from the rotation held at GetIn to the spawn rotation over the
                        // course of the flight.
                        avatar.trans.rotation = Quaternion.Slerp(startRotation, targetRotation, time / parabolicTargetTime);

                        physics.UpdateLastChunkBelowInfo();
                    }
                    else
                    {
                        // Snaps to 50 units straight above the target with the spawn rotation, and
                        // shows the avatar for the drop.
                        avatar.trans.position = targetPosition + Vector3.up * SPEED * 0.5f;
                        avatar.trans.rotation = targetRotation;
                        avatar.ShowAvatar();
                        state = ActRespawningState.FALL;
                    }

                    break;
                }
            case ActRespawningState.FALL:
                {
                    // Drops at SPEED per second, so 50 units take 0.5 s; MoveTowards ends exactly
                    // on the target, which lets the test below reach END.
                    avatar.trans.position = Vector3.MoveTowards(avatar.trans.position, targetPosition, SPEED * dt);

                    if (avatar.trans.position == targetPosition)
                        state = ActRespawningState.END;
                    break;
                }
            case ActRespawningState.EXIT_PORTAL:
                {
                    // Waits for the track manager to report that the portal exit has finished.
                    if (TrackManager.Instance.ExitPortalCompleted)
                        state = ActRespawningState.EXIT_PORTAL_END;
                    break;
                }
            case ActRespawningState.EXIT_PORTAL_END:
                {
                    // Runs on every frame while the action stays in this phase; no later phase is
                    // set here.
                    avatar.Reset(false, true);
                    physics.EnableCharController();
                    physics.UpdateLastChunkBelowInfo();

                    break;
                }
            case ActRespawningState.END:
                {
                    // Places the player on the target chunk with a zero offset, then resets the
                    // avatar, the floor probe and the camera; like EXIT_PORTAL_END, this repeats
                    // each frame while the phase lasts.
                    TrackManager.Instance.SetupPlayerPosition(targetChunk, Vector3.zero, false);

                    avatar.Reset(false, true);
                    physics.EnableCharController();
                    physics.UpdateLastChunkBelowInfo();

                    CameraFollowPlayer.Instance.Reset();

                    break;
                }
        }

        // Debug line of this frame's movement, kept visible for 50 seconds.
        Debug.DrawLine(currentVec, avatar.trans.position, Color.red, 50);
    }

    #endregion
}

/*
 * Throws the avatar back to a safe spot on the track in three phases stepped by Update. GetIn
 * picks the target chunk the same way the respawn action does and starts LINEAL, a vertical move
 * to the target height while facing the target. PARABOLIC then flies across the horizontal gap
 * along the camera's respawn curve, tumbling and swaying sideways, and snaps onto the target when
 * the flight time is up. END places the player on the chunk and re-enables physics, and GetOut
 * grants the respawn invulnerability time.
 */
using UnityEngine;

public class ActSafetySpring : IAction
{
    private enum ActSafetySpringState
    {
        LINEAL,
        PARABOLIC,
        END
    }
    /// <summary>
    /// Degrees of tumble per second of flight, applied through Transform.Rotate.
    /// </summary>
    private const float ANGULAR_SPEED = 15.0f;
    private const float SPEED = 100f;
    private const float GRAVITY = -80f;
    /// <summary>
    /// Sideways sway in radians per second; the period is 2 * pi / 10, about 0.63 s.
    /// </summary>
    private const float OSCILLATION_FREQUENCY = 10f;
    /// <summary>
    /// Peak sideways sway, in units.
    /// </summary>
    private const float OSCILLATION_AMPLITUDE = 4f;

    private float time;

    private TrackChunk targetChunk;
    private Vector3 targetPosition;
    private Quaternion targetRotation;

    private float startSpeedY;
    private Vector3 startPosition;
    private float parabolicTargetTime;
    private ActSafetySpringState state;

    private float maxHeight;

    public ActSafetySpring(Avatar avatar) : base(avatar, ActionCode.SafetySpring)
    {
    }

    /// <summary>
    /// ¿Puede entrar este estado?
    /// </summary>
    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        time = 0;

        // Entries that come from a snowball or portal action, as listed by
        // ActSnowball.IsSnowballState, are not counted.
        if (!ActSnowball.IsSnowballState(stateMahcine.GetPrevActionState()))
        {
            flags.usedSafetySpringsSinceLastDead++;
        }

        // The controller stays off while Update writes the transform; END turns it back on.
        physics.DisableCharController();
        startPosition = avatar.trans.position;

        // The last floor chunk is preferred; if the current path no longer holds it, the first
        // chunk is used.
        if (TrackManager.Instance.CurrentPath.IsChunkAlive(flags.lastOnFloorChunk))
            targetChunk = flags.lastOnFloorChunk;
        else
            targetChunk = TrackManager.Instance.CurrentPath.GetFirstChunk();

        TrackManager.Instance.GetStartPosition(targetChunk, out targetPosition, out targetRotation);

        state = ActSafetySpringState.LINEAL;

        ReaperManager.Instance.Reset();
    }

    public override void GetOut()
    {
        flags.SetDamageInvulnerabilityTime(attributes.RespawnInvulnerabilityTime);
    }

    public override void Update(float dt)
    {
        time += dt;

        Vector3 avatarForwardVec = avatar.trans.forward;
        Vector3 currentVec = avatar.trans.position;

        switch (state)
        {
            case ActSafetySpringState.LINEAL:
                {
                    // Only y moves, at SPEED per second; MoveTowards returns the target value
                    // exactly, so the equality test below succeeds.
                    float toY = Mathf.MoveTowards(avatar.trans.position.y, targetPosition.y, SPEED * dt);
                    avatar.trans.position = new Vector3(startPosition.x, toY, startPosition.z);

                    avatarForwardVec = Vector3.up;
                    // Keeps facing the landing spot during the climb.
                    avatar.trans.LookAt(targetPosition);

                    physics.UpdateLastChunkBelowInfo();

                    if (toY == targetPosition.y)
                    {
                        time = 0;
                        startPosition = avatar.trans.position;

                        Vector3 dir = targetPosition - startPosition;
                        Vector2 normalizedXZ = new Vector2(dir.x, dir.z);

                        // Flight time is the horizontal gap over SPEED, e.g. 150 units gives 1.5
                        // s.
                        parabolicTargetTime = normalizedXZ.magnitude / SPEED;
                        // With y already at target height, this comes to 40 * T.
                        startSpeedY = (targetPosition.y - startPosition.y - 0.5f * GRAVITY * parabolicTargetTime * parabolicTargetTime) / parabolicTargetTime;

                        float halfParabolicTargetTime = parabolicTargetTime / 2;
                        // Apex at T/2, tripled, which is 30 * T squared; 67.5 units for T = 1.5.
                        maxHeight = (startSpeedY * halfParabolicTargetTime + 0.5f * GRAVITY * halfParabolicTargetTime * halfParabolicTargetTime) * 3;

                        state = ActSafetySpringState.PARABOLIC;
                    }
                    break;
                }
            case ActSafetySpringState.PARABOLIC:
                {
                    // There is no early margin here: the flight runs for the full T, then snaps
                    // straight to the target with no fall phase. A zero gap gives T = 0 and snaps
                    // on the first frame.
                    if (time < parabolicTargetTime)
                    {
                        Vector3 dir = targetPosition - startPosition;
                        Vector2 normalizedXZ = new Vector2(dir.x, dir.z);

                        Vector2 horizontalDistance = normalizedXZ.normalized * time * SPEED;

                        float normalizedTime = Mathf.Clamp01(time / parabolicTargetTime);
                        // Height comes from the respawn curve, scaled by maxHeight.
                        float toY = CameraFollowPlayer.Instance.parabolicRespawnCurve.Evaluate(normalizedTime) * maxHeight;

                        // Curve height at a slightly later point, used only for facing; the curve
                        // argument is normalized time plus raw dt.
                        float normalizedTimeAndDelta = CameraFollowPlayer.Instance.parabolicRespawnCurve.Evaluate(normalizedTime + dt) * maxHeight;

                        avatar.trans.position =
                        new Vector3(
                            startPosition.x + horizontalDistance.x,
                            startPosition.y + toY,
                            startPosition.z + horizontalDistance.y);

                        // The floor probe runs on the arc position, before the sway offset below
                        // is added.
                        physics.UpdateLastChunkBelowInfo();

                        Vector3 horizontalDistanceAndDelta = (Vector3)normalizedXZ.normalized * (time + dt) * SPEED;
                        // A point one frame further along the arc; looking at it makes the avatar
                        // face along its path.
                        Vector3 lookAt =
                        new Vector3(
                            startPosition.x + horizontalDistanceAndDelta.x,
                            startPosition.y + normalizedTimeAndDelta,
                            startPosition.z + horizontalDistanceAndDelta.y);

                        avatarForwardVec = (lookAt - avatar.trans.position).normalized;

                        // Look At
                        avatar.trans.LookAt(lookAt);

                        // Giro
                        avatar.trans.Rotate(avatar.trans.right, time * ANGULAR_SPEED);
                        // LookAt and the rebuilt position reset every frame, so tumble and sway
                        // never pile up; the tumble angle grows with time, e.g. 30 degrees at 2 s,
                        // and the sway moves along the already rotated right vector.
                        avatar.trans.position += avatar.trans.right * Mathf.Sin(time * OSCILLATION_FREQUENCY) * OSCILLATION_AMPLITUDE;
                    }
                    else
                    {
                        // Exact placement with the spawn rotation; END takes over on the next
                        // frame.
                        avatar.trans.position = targetPosition;
                        avatar.trans.rotation = targetRotation;
                        state = ActSafetySpringState.END;
                    }

                    break;
                }
            case ActSafetySpringState.END:
                {
                    // Repeats each frame while the phase lasts; it calls Reset(false, false),
                    // where the respawn action calls Reset(false, true).
                    TrackManager.Instance.SetupPlayerPosition(targetChunk, Vector3.zero, false);

                    avatar.Reset(false, false);
                    physics.EnableCharController();
                    physics.UpdateLastChunkBelowInfo();
                    break;
                }
        }

        // Debug line of this frame's move, shown for 50 seconds.
        Debug.DrawLine(currentVec, avatar.trans.position, Color.cyan, 50);
    }
}

/*
 * Rail grinding. GetIn consumes the pending rail hit, starts the grinding particles and resets the
 * grind distances. Update moves a distance along the rail spline at engine speed and places the
 * avatar on the spline, switching to airborne movement once that distance passes the rail's total
 * length. GetOut stops the particles and, for the player, reports the grind distance before
 * clearing it.
 */
using UnityEngine;

public class ActGrinding : IAction
{
    float yPosOffset;
    Transform avatarTransform;
    ParticleSystem particles;

    public ActGrinding(Avatar avatar)
        : base(avatar, ActionCode.Grinding)
    {
        avatarTransform = avatar.transform;
        flags.railHit = false;
        particles = ParticleSystemManager.Instance.grindingParticles;
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        // Lifts the avatar one unit above the spline plus half the rail mesh size.
        yPosOffset = 1f + flags.railHitRailMeshSizeDiv2;
        ParticleSystemManager.Instance.PlayParticleSystem(particles);
        flags.RailHitHandled();

        flags.grindDistance = 0.0f;
        flags.grindDistancePartial = 0.0f;

        if (avatar.IsPlayer)
        {
            SoundManager.Instance.PlayFx(SndIdInGame.SndGrindingRail);
        }
    }

    public override void GetOut()
    {
        ParticleSystemManager.Instance.StopParticleSystem(particles);

        // The grind distance event must be sent before the distances are zeroed below.
        if (avatar.IsPlayer)
            ((PlayerAvatar)avatar).DispatchGrindDistanceEvent();
        flags.grindDistance = 0.0f;
        flags.grindDistancePartial = 0.0f;

        if (avatar.IsPlayer)
        {
            if (SoundManager.Instance.IsPlayingFx(SndIdInGame.SndGrindingRail))
            {
                SoundManager.Instance.StopFx(SndIdInGame.SndGrindingRail);
            }
            
        }
    }

    public override void Update(float dt)
    {
        physics.UpdateSpeed(dt, true);


        float currSpeed = physics.GetEngineSpeed();
        flags.railHitDisFromMountPoint += dt * currSpeed;

        if (flags.railHitDisFromMountPoint < flags.railHitTotalDistance)
        {
            // Calculate and update position and rotation.

            Vector3 pos = flags.railTransform.TransformPoint(flags.railHitSpline.GetPointAtDistance(flags.railHitDisFromMountPoint))
                + Vector3.up * yPosOffset;

            Quaternion rot = avatarTransform.rotation;

            physics.MoveAvatarSimple(pos, rot, false);

            // Update the particles.

            float dist = flags.railHitDisFromMountPoint * 1.1f;
            // The look-ahead point is 10% further along and clamped to the rail end: at 20 of 30
            // it aims at 22, and at 29 it aims at 30 instead of 31.9.
            if (dist > flags.railHitTotalDistance)
            {
                dist = flags.railHitTotalDistance;
            }

            Vector3 lookAt = flags.railTransform.TransformPoint(flags.railHitSpline.GetPointAtDistance(dist))
                + Vector3.up * yPosOffset;

            if (particles != null)
            {
                // The offset is one unit, so the particles sit under the avatar, at spline height
                // plus half the rail mesh size.
                Vector3 particlesOffset = Vector3.up * (yPosOffset - flags.railHitRailMeshSizeDiv2);
                particles.transform.position = pos - particlesOffset;
                particles.transform.LookAt(lookAt - particlesOffset);
            }

            // Update the avatar's rotation.
            avatar.trans.LookAt(lookAt);
        }
        else
        {
            physics.MoveAvatarOnAir(dt);
        }

        // Refreshed every frame, whether the avatar is still on the rail or past its end.
        flags.lastOnFloorTime = Time.time;
    }
}

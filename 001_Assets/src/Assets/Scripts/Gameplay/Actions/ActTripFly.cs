/*
 * Knock-back after a hit, with two branches chosen by whether life is at or below zero. GetIn
 * saves the transform, disables the character controller and faces the avatar along the floor,
 * tilted toward the surface normal in the dead branch. Update counts down the fly time to end the
 * hit, and it moves the avatar on every frame when dead, or otherwise only while the trip time
 * lasts. GetOut restores the saved transform and, when dead, refills life and notifies the UI.
 */
using UnityEngine;

public class ActTripFly : IAction
{
    private Vector3 avatarVec;
    private Quaternion avatarQuat;
    private float tripTime;
    private float flyTime;
    private float controlRoadGap = 0;

    public ActTripFly(Avatar avatar) : base(avatar, ActionCode.TripFly)
    {
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        // A gap of two controller radii is passed to the trip move; the dead branch passes 0.
        controlRoadGap = avatar.charController.radius * 2;
        avatar.charController.enabled = false;
        avatarVec = avatar.trans.position;
        avatarQuat = avatar.trans.rotation;

        float scale = 0;

        // The dead branch uses the fly timings, and the trip timer is not set on it.
        if (isDie())
        {
            scale = 0.14f;
            flyTime = attributes.attackFlyResetTime;
            SoundManager.Instance.PlayFx(SndIdInGame.SOUND_IDINGAME_CONTACTWITHSWORD);
        }
        else
        {
            flyTime = attributes.attackTripResetTime;
            tripTime = attributes.attackTripTime;
            SoundManager.Instance.PlayFx(SndIdInGame.SOUND_IDINGAME_CONTACTWITHMETAL);
        }

        // A lerp weight of 0 faces straight along the floor; 0.14 tilts the look 14% of the way
        // toward the normal.
        Vector3 dir = Vector3.Lerp(physics.lastChunkBelowHitInfo.hitForward, physics.lastChunkBelowHitInfo.hitNormal, scale);
        avatar.trans.rotation = Quaternion.LookRotation(dir);
    }

    public override void GetOut()
    {
        avatar.charController.enabled = true;
        // The saved transform is put back, so the knock-back movement does not carry over after
        // the action.
        avatar.trans.position = avatarVec;
        avatar.trans.rotation = avatarQuat;
        physics.SetFixedSpeed(0f);
        // Checked before AddLife, so it sees the life as it was when the action ended.
        if (isDie())
        {
            avatar.AddLife(attributes.lifeMax);
            PortMgr.portUI.GameViewGhostReset(((DataEquipVO)avatar.dataRoleVO).id - 100, ((DataEquipVO)avatar.dataRoleVO).name);
        }
    }

    public override void Update(float dt)
    {
        if (flyTime > 0)
        {
            flyTime -= dt;
            // Fires once, on the frame the countdown crosses zero.
            if (flyTime <= 0)
            {
                flags.hitType = AvatarHitType.None;
                avatar.SetHripEnd();
            }
        }

        if (isDie())
        {
            UpdateDie(dt);
        }
        else
        {
            UpdateLife(dt);
        }
    }

    private void UpdateLife(float dt)
    {
        // In the alive branch, the avatar moves only while trip time remains, then stands still
        // until the action ends.
        if (tripTime > 0)
        {
            tripTime -= dt;
            physics.MoveAvatarTrip(dt, attributes.attackTripSpeed, controlRoadGap);
        }
    }

    private void UpdateDie(float dt)
    {
        physics.MoveAvatarTrip(dt, attributes.attackFlySpeed, 0);
    }

    private bool isDie()
    {
        return flags.life <= 0;
    }
}

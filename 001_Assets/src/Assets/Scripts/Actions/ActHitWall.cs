using UnityEngine;

/// <summary>
/// Response to running into something. GetIn resets the distance-without-accident tally and picks a
/// bounce: a collider in front near the head bounces the avatar back with a camera shake, otherwise
/// it trips. It then sets the bounce speeds and takes one move. Update plays splashes on bounce
/// contacts, stops forward speed after a minimum time on the floor or a maximum time in the air,
/// and reverses a small push when the avatar hangs in the air. GetOut starts the hit recovery time.
/// </summary>
public class ActHitWall : IAction
{
    bool tripLastBounce = false;
    bool tripping = false;
    float secondBounceTripTimer = 0;
    bool hitWallFirstBounce;
    bool hitWallSecondBounce;
    float lastStuckTimer;
    bool landingSoundPlayed = false;

    public ActHitWall(Avatar avatar)
        : base(avatar, ActionCode.HitWall)
    { }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        physics.simulateHitWall = false;

        if (avatar.IsPlayer)
        {   
            ((PlayerAvatar)avatar).DispatchTravelledDistanceWithoutAccidentEvent();
        }
        flags.travelledDistanceSinceLastAccident = 0.0f;
        flags.travelledDistanceSinceLastAccidentPartial = 0.0f;

        // An item hit within the last 0.2 s is shaken as part of the same impact.
        if (flags.lastItemHit && Time.time - flags.lastItemHitTime < 0.2f)
            TreeShaker.Instance.TryShakeItem(flags.lastItemHit, avatar.IsPlayer);

        if (physics.IsColliderInFrontNearHead())
        {

            flags.hitWallBounceDirection = -1;
            tripping = false;

            physics.SetEngineSpeed(avatar.attributes.AvatarHitWallBounceSpeed);
            ParticleSystemManager.Instance.PlayHitWall(avatar.transform.position, -avatar.transform.forward, false);

            if (avatar.IsPlayer)
            {
                CameraFollowPlayer.Instance.MediumCameraShake(0.5f);
                SoundManager.Instance.PlayFx(SndIdInGame.SndHitsrWall);
            }
        }
        else
        {

            tripping = true;
            flags.hitWallBounceDirection = 1;

            physics.SetEngineSpeed(avatar.attributes.AvatarHitWallBounceSpeed);
            if (avatar.IsPlayer)
            {
                SoundManager.Instance.PlayFx(SndIdInGame.SndHitsrWall);
            }
        }

        physics.SetGravitySpeed(avatar.attributes.AvatarHitWallBounceVerticalSpeed);
        physics.MoveAvatarSimple(Time.deltaTime, false);

        hitWallFirstBounce = true;
        hitWallSecondBounce = false;
        tripLastBounce = false;
        flags.hitWallStateTime = 0;
        landingSoundPlayed = false;
    }

    public override void GetOut()
    {
        flags.hitRecoveryTime = attributes.hitWallGapTime;
        flags.hitWallStateTime = 0;
    }

    public override void Update(float dt)
    {
        flags.hitWallStateTime += dt;

        bool isOnFloor = physics.IsOnFloor();
        bool hitSomething = physics.HitSomething();

        // The first contact sets the second bounce's vertical speed. Because it also sets
        // hitWallSecondBounce, the block below runs on the same frame: the medium splash plays
        // with the big one, and the trip timer starts at this contact.
        if (hitSomething && hitWallFirstBounce)
        {
            hitWallFirstBounce = false;
            hitWallSecondBounce = true;
            isOnFloor = false;

            physics.SetGravitySpeed(avatar.attributes.AvatarHitWallSecondBounceVerticalSpeed);
            ParticleSystemManager.Instance.PlayBigSnowSplash(avatar.trans.position, avatar is PlayerAvatar);
        }

        if (hitSomething && hitWallSecondBounce)
        {
            ParticleSystemManager.Instance.PlayMediumSnowSplash(avatar.transform.position + avatar.trans.up, avatar is PlayerAvatar);
            hitWallSecondBounce = false;
            secondBounceTripTimer = flags.hitWallStateTime;

        }
        else if (hitSomething && flags.hitWallStateTime - secondBounceTripTimer > 0.4f && !tripLastBounce && tripping)
        {
            // Only tripping avatars get this puff, and only once, on a contact more than 0.4 s
            // after the trip timer was set.
            ParticleSystemManager.Instance.PlaySmallSnowPuff(avatar.trans.position - avatar.trans.forward * 0.2f - avatar.trans.up * 0.25f, avatar is PlayerAvatar);
            if (avatar.IsPlayer) CameraFollowPlayer.Instance.MediumCameraShake(0.5f);
            tripLastBounce = true;
        }



        Vector3 tempHitDirection = avatar.trans.forward;
        float tempGravity = physics.GetGravitySpeed();

        physics.UpdateGravity(dt, isOnFloor);


        float gravity = physics.GetGravitySpeed();

        // In the air, forward speed is kept until MaxBounceDurationTime has passed; on the floor
        // it stops once MinBounceDurationTime has passed.
        if(!isOnFloor)
        {
            if(flags.hitWallStateTime > avatar.attributes.MaxBounceDurationTime)
            {
                physics.SetEngineSpeed(0);
            }
        }
        else if(flags.hitWallStateTime >= avatar.attributes.MinBounceDurationTime)
        {
            physics.SetEngineSpeed(0);
        }

        if (isOnFloor && !landingSoundPlayed)
        {
            landingSoundPlayed = true;
            if (avatar.IsPlayer) SoundManager.Instance.PlayFx(SndIdInGame.SndHitsrWall);
        }

        lastStuckTimer -= dt;
        // When the avatar has been airborne for over 0.5 s and the vertical speed's magnitude grew
        // this frame, the bounce direction flips and a push of a quarter of the bounce speed is
        // applied against it, at most every 0.2 s. For example, direction -1 becomes 1 and engine
        // speed becomes -0.25 × bounce speed.
        if (!isOnFloor && Mathf.Abs(tempGravity) < Mathf.Abs(gravity)
            && lastStuckTimer < 0
            && flags.hitWallStateTime > 0.5f)
        {
            lastStuckTimer = 0.2f;
            flags.hitWallBounceDirection *= -1f;
            physics.SetEngineSpeed(-flags.hitWallBounceDirection * avatar.attributes.AvatarHitWallBounceSpeed * 0.25f);
        }




        physics.MoveAvatarSimple(dt, isOnFloor);

    }
}

/*
 * Ground-pound action. While airborne it moves with air physics and keeps the highest y reached.
 * On leaving into sliding or sprinting it plays a snow splash and, for the player, shakes the
 * camera according to fall height and tests splash damage.
 */
using UnityEngine;

public class ActStomping : IAction
{
    public ActStomping(Avatar avatar) : this(avatar, ActionCode.Stomping)
    {
    }


    /// <summary>
    /// Highest y reached, kept as a running maximum by Update.
    /// </summary>
    private float maxDistance = 0f;
    public ActStomping(Avatar avatar, ActionCode code) : base(avatar, code)
    {
    }
    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
    }

    public override void GetOut()
    {
        if (stateMahcine.GetNextActionState() == ActionCode.Sliding || stateMahcine.GetNextActionState() == ActionCode.Sprinting)
        {
            if (avatar.IsPlayer)
            {
                // A fall of 10 units or more gives full size: a peak at 12 and a landing at 4 give
                // 0.8, so the shake strength is 0.8 * 0.25 + 0.5 = 0.7.
                float splashSizeMultiplier = Mathf.Clamp01((maxDistance - avatar.trans.position.y) / 10.0f);
                CameraFollowPlayer.Instance.ShakeCamera(splashSizeMultiplier * 0.25f + 0.5f, 0.5f, true);

                // Splash damage covers NPCs and items within the stomp radius.
                avatar.collisionBroadcaster.TestCollision(PlayerCollisionLayer.NPC, attributes.StompSplashDamageRadius, null);
                avatar.collisionBroadcaster.TestCollision(PlayerCollisionLayer.Item, attributes.StompSplashDamageRadius, "NPC");
            }

            ParticleSystemManager.Instance.PlayMediumSnowSplash(avatar.trans.position + avatar.trans.forward * 2.5f + Vector3.up * 0.5f, true);
        }
    }

    public override void Update(float dt)
    {
        physics.MoveAvatarOnAir(dt);
        maxDistance = Mathf.Max(maxDistance, avatar.trans.position.y);
    }
}

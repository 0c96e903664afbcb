/*
 * Makes a penguin bomb turn to face the player within 64 units and blow up on a player hit. The
 * hit shortens the vehicle cooldown when the player is in a vehicle, or applies the hit-wall
 * response otherwise. It then plays the blast effects and returns the object to the pool.
 */
using UnityEngine;

public class ItemTrapPenguinBomb : BaseItem
{
    private PlayerAvatar player = null;

    private void Update()
    {
        if (PauseManager.Pause)
            return;

        // The player is fetched lazily; the frame that finds it only stores it.
        if (player == null)
        {
            player = CharHelper.GetAvatar();
        }
        else
        {
            if (Vector3.Distance(trans.position, player.trans.position) < 64f)
            {
                trans.LookAt(player.trans.position);
            }
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer)
        {
            // A player in a vehicle loses vehicle cooldown instead of getting the hit-wall
            // response.
            if (avatar.ActiveVehicle != null)
            {
                avatar.reduceVehicleCDOnHitTrap();
            }
            else
            {
                avatar.physics.SetSimulateHitWall();
            }

            Explode();
        }
    }

    // ////////////////////////////////////////////////////////////////////////
    private void Explode()
    {
        ParticleSystemManager.Instance.PlayBloodExplosionWithoutSplat(trans.position);
        CameraFollowPlayer.Instance.HeavyCameraShake(0.5f);
        ReturnToPool();
    }
}

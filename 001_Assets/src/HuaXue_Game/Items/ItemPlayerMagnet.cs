/*
 * Magnet pickup: collecting it sets the player's magnet hit state and plays the item sound effect.
 */
using UnityEngine;

/// <summary>
///  implements pickup for magnet
/// </summary>
public class ItemPlayerMagnet : ItemPickup
{
    protected override void OnPickedUp(Avatar avatar)
    {
        if (avatar.IsPlayer)
        {
            ((PlayerAvatar)avatar).magnet.SetMagnetHit();

            SoundManager.Instance.PlayFx(SndIdInGame.item);
        }
    }
}

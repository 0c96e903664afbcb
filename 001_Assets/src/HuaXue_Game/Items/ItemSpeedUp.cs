/*
 * When a player or ghost touches this trigger item, it applies its speed-up type. With isExitStop
 * set, leaving the trigger ends the effect.
 */
using UnityEngine;

public class ItemSpeedUp : BaseItem
{
    public SpeedUpType speedUpType = SpeedUpType.NONE;

    public float changeTime = 3f;

    public bool isExitStop = false;

    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer || avatar.IsGhost)
        {
            // The duration includes the avatar's sprint attribute, so a changeTime of 3 with a
            // SpeedSprintingTime of 2 gives 5.
            avatar.flags.SetSpeedUp(speedUpType, changeTime + avatar.attributes.SpeedSprintingTime);
        }
    }

    protected override void OnExitByAvatar(Avatar avatar)
    {
        base.OnExitByAvatar(avatar);

        if (avatar.IsPlayer || avatar.IsGhost)
        {
            if (isExitStop)
            {
                avatar.flags.SetSpeedUp(SpeedUpType.NONE, 0);
            }
        }
    }
}

/*
 * When a player or ghost touches this trigger item, it applies its speed-down type to the avatar
 * for changeTime. With isExitStop set, leaving the trigger clears the effect right away.
 */
using UnityEngine;

public class ItemSpeedDown : BaseItem
{
    public SpeedDownType speedDownType = SpeedDownType.NONE;

    public float changeTime = 3f;

    public bool isExitStop = false;

    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer || avatar.IsGhost)
        {
            avatar.flags.SetSpeedDown(speedDownType, changeTime);
        }
    }

    protected override void OnExitByAvatar(Avatar avatar)
    {
        base.OnExitByAvatar(avatar);

        if (avatar.IsPlayer || avatar.IsGhost)
        {
            if (isExitStop)
            {
                // Setting NONE with a time of 0 ends any running speed-down effect early.
                avatar.flags.SetSpeedDown(SpeedDownType.NONE, 0);
            }
        }
    }
}

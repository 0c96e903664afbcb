/*
 * A player's touch asks PlayerBombPool for a bomb at this item's transform, then hides the item.
 */
using UnityEngine;

public class ItemPlayerBomb : BaseItem
{
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer)
        {
            PlayerBombPool.Instance.CreatBomb(transform);
            gameObject.SetActive(false);
        }
    }
}

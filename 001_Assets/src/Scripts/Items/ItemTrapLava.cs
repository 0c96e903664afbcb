/*
 * Keeps a static list of every initialised lava or acid pool. Each frame, for each pool, it finds
 * the pool nearest the player and tints the character toward that pool's danger color as the
 * player gets closer. OnInit adds the pool, sizes it from the box collider's footprint and pushes
 * lavaDisplacement into child materials, while OnDestroy and OnReset remove it. Touching the pool
 * flags the avatar for lava or acid death and darkens the character.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trap Lava Item.
/// </summary>
public class ItemTrapLava : BaseItem
{
    public float lavaDisplacement = 2.0f;
    public const float MAX_FX_LOOP_SOUND_DISTANCE = 300;

    /// <summary>
    /// Shared by all instances; entries whose transform is gone are pruned during Update.
    /// </summary>
    private static List<ItemTrapLava> activeLavaList = new List<ItemTrapLava>();
    
    /// <summary>
    /// Diagonal of the pool's horizontal footprint; the tint is strongest at the centre and fades
    /// out half this distance away.
    /// </summary>
    private float size;
    
    private PlayerAvatar player;

    protected override void OnInit()
    {
        player = CharHelper.GetAvatar();

        DisplaceLavaMaterial();
        activeLavaList.Add(this);

        if( collider is BoxCollider )
        {
            BoxCollider boxCollider = (BoxCollider)collider;
            Vector3 scale = transform.lossyScale;

            // A box 20 by 30 on x and z at unit scale gives a diagonal of about 36.1.
            size = new Vector2(boxCollider.size.x * scale.x, boxCollider.size.z * scale.z).magnitude;
        }
        else
        {
            // Colliders other than a box fall back to a fixed size of 50.
            size = 50.0f;
        }
    }

    public void OnDestroy()
    {
        activeLavaList.Remove(this);
    }

    protected override void OnReset()
    {
        activeLavaList.Remove(this);
    }

    // //////////////////////////////////////////////////////////////////////////
    protected void DisplaceLavaMaterial()
    {
        // Includes inactive children; only materials that expose _Height are changed.
        Renderer[] objects = gameObject.GetComponentsInChildren<Renderer>(true);
        for (int i=0; i<objects.Length; ++i)
        {
            // Renderer.material gives each renderer its own material instance, so the change stays
            // on this pool.
            if(objects[i].material.HasProperty("_Height"))
            {
	            objects[i].material.SetFloat("_Height", lavaDisplacement);
            }
        }
    }
    
    // ////////////////////////////////////////////////////////////////////////
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (deathType == AvatarDeathType.Lava)
            avatar.flags.touchedByLava = true;
        else if (deathType == AvatarDeathType.Acid)
            avatar.flags.touchedByAcid = true;

        // The vertical gap between the pool and the last ground hit under the avatar, plus 4, sets
        // the death camera's starting distance.
        float deathCamVerticalInitialDistance = Mathf.Abs(trans.position.y - avatar.physics.lastChunkBelowHitInfo.hitPoint.y);

        LightingManager.Instance.TintCharacter(Color.black, 0.25f);
        avatar.flags.deathCamVerticalInitialDistance = deathCamVerticalInitialDistance + 4.0f;
    }

    public void Update()
    {
        // Starts at this pool; with an empty list minDistance stays infinite and the clamped lerp
        // below gives plain white.
        ItemTrapLava closestLava = this;
        
        {
            float minDistance = float.PositiveInfinity;
            // Walks backwards so RemoveAt can prune dead entries without skipping any.
            for( int i = activeLavaList.Count - 1; i >= 0; --i )
            {
                if(activeLavaList[i].trans != null)
                {
                    float distance = (player.trans.position - activeLavaList[i].trans.position).magnitude;

                    if(distance < minDistance)
                    {
                        minDistance = distance;
                        closestLava = activeLavaList[i];
                    }
                }
                else
                {
                    activeLavaList.RemoveAt(i);
                }
            }

            if(closestLava != null)
            {
                Color dangerLightnessColor = Color.white;
                if (closestLava.deathType == AvatarDeathType.Lava)
                    dangerLightnessColor = new Color(1.25f, 0.7f, 0.5f);
                else if (closestLava.deathType == AvatarDeathType.Acid)
                    dangerLightnessColor = new Color(0.7f, 1.25f, 0.5f);

                // Color.Lerp clamps its fraction: with size 40, a player 5 units away gives 1 -
                // 5/20 = 0.75, and at 20 or more the tint is white.
                Color color = Color.Lerp(Color.white, dangerLightnessColor, 1.0f - minDistance / (closestLava.size * 0.5f));

                LightingManager.Instance.TintCharacter(color, 0f);
            }
        }
    }

}

/*
 * Lava-death variant of the player death action; all behaviour comes from ActPlayerDead.
 */
using UnityEngine;

public class ActPlayerDeadByLava : ActPlayerDead
{
    public ActPlayerDeadByLava(Avatar avatar) : base(avatar, ActionCode.PlayerDeadByLava)
    {
    }
}

/*
 * Player animation type that adds nothing to PlayerAvatarAnimationBase.
 */
using UnityEngine;

public class PlayerAvatarAnimation : PlayerAvatarAnimationBase
{
}

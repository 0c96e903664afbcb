/*
 * Braking-turn action: entry zeroes the braking time and sets the braking direction from
 * horizontal input, each frame adds to the braking time, and leaving zeroes the direction.
 */
using UnityEngine;

public class ActSlaloming : IAction
{
    public ActSlaloming(Avatar avatar) : base(avatar, ActionCode.Slaloming)
    {

    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        flags.brakingTime = 0f;

        // Positive input gives 1; zero or negative input gives -1.
        if (avatar.avatarInput.HorizontalRotation > 0)
            flags.brakingDirection = 1f;
        else
            flags.brakingDirection = -1f;
    }

    public override void GetOut()
    {
        flags.brakingDirection = 0f;
    }

    public override void Update(float dt)
    {
        flags.brakingTime += dt;
    }
}

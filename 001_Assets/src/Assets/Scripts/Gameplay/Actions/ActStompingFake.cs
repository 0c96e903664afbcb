/*
 * Stomp variant with no landing effects: entry stores the jump start position, and each frame
 * moves with air physics and keeps a running maximum of y.
 */
using UnityEngine;

public class ActStompingFake : IAction
{
    public ActStompingFake(Avatar avatar) : this(avatar, ActionCode.StompingFake)
    {
    }


    private float maxDistance = 0f;
    public ActStompingFake(Avatar avatar, ActionCode code) : base(avatar, code)
    {
    }
    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        flags.jumpFromPosition = avatar.trans.position;
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
        physics.MoveAvatarOnAir(dt);
        maxDistance = Mathf.Max(maxDistance, avatar.trans.position.y);
    }
}

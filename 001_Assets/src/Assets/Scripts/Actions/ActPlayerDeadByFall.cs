/// <summary>
/// Fall death that sets the FallIntoAbyss death type. When safety springs can be used, it sets
/// useSafetySpring instead of running the death sequence; while that flag is set Update does
/// nothing, and GetOut clears the flag without calling the base.
/// </summary>
public class ActPlayerDeadByFall : ActPlayerDead
{
    public ActPlayerDeadByFall(Avatar avatar)
        : base(avatar, ActionCode.DeadByFall)
    { }

    public override void GetIn(params object[] list)
    {
        flags.deathType = AvatarDeathType.FallIntoAbyss;
        if (avatar.CanUseSafetySprings())
        {
            flags.deadTime = 0;
            flags.useSafetySpring = true;
        }
        else
        {
            base.GetIn(list);
        }
    }

    public override void GetOut()
    {
        if (flags.useSafetySpring)
        {
            flags.useSafetySpring = false;
        }
        else
        {
            base.GetOut();
        }
    }

    public override void Update(float dt)
    {
        if (!flags.useSafetySpring)
        {
            base.Update(dt);
        }
    }
}

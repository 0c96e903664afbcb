/// <summary>
/// Instant action with no behaviour of its own: it can always be entered, and entering, leaving and
/// updating do nothing.
/// </summary>
public class ActSlidingVehicleSwitch : IAction
{
    public ActSlidingVehicleSwitch(Avatar avatar) : base(avatar, ActionCode.SlidingVehicleSwitch)
    {
        instantAction = true;
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
    }
}

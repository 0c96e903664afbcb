/// <summary>
/// Instant action that unequips the avatar's jetpack on entry; it can always be entered, and
/// leaving and updating do nothing.
/// </summary>
public class ActUnequipJetpack : IAction
{
    public ActUnequipJetpack(Avatar avatar) : base(avatar, ActionCode.UnequipJetpack)
	{
		instantAction = true;
	}

	public override bool CanGetIn()
	{
		return true;
	}

    public override void GetIn(params object[] list)
    {
        avatar.UnequipJetpack();
    }

	public override void GetOut()
	{

	}

	public override void Update(float dt)
	{
	}
}

/// <summary>
/// Instant action that, on entry, gives one second of side-impact invulnerability and, for the
/// player only, a 0.5 medium camera shake; leaving and updating do nothing.
/// </summary>
public class ActSideImpact : IAction
{
    public ActSideImpact(Avatar avatar) : base(avatar, ActionCode.SideImpact)
    {
        instantAction = true;
    }

    /// <summary>
    /// ¿Puede entrar este estado?
    /// </summary>
    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        flags.sideImpactInvulnerabilityTime = 1.0f;

        if (avatar.IsPlayer)
        {
            CameraFollowPlayer.Instance.MediumCameraShake(0.5f);
        }
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
    }
}

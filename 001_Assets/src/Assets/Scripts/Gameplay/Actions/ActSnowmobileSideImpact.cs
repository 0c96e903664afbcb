/// <summary>
/// Instant snowmobile action that takes its side-impact invulnerability time from the vehicle,
/// zeroes the side-impact speed, shakes the camera for the player only and notifies the vehicle of
/// the impact.
/// </summary>
public class ActSnowmobileSideImpact : ActSnowmobile
{
    public ActSnowmobileSideImpact(Avatar avatar) : base(avatar, ActionCode.SnowmobileSideImpact)
    {
        instantAction = true;
    }

    public override void GetIn(params object[] list)
    {
        base.GetIn(list);
        flags.sideImpactInvulnerabilityTime = snowmobile.sideImpactInvulnerabilityTime;
        flags.sideImpactSpeed = 0f;

        if (avatar.IsPlayer)
        {
            CameraFollowPlayer.Instance.MediumCameraShake(0.5f);
        }

        snowmobile.VehicleSideImpact();
    }
}

/*
 * Portal exit action: entry clears the portal timer, exits the portal, marks the exit hit handled,
 * flashes white and resets lighting; each frame adds to the timer, and leaving grants the
 * portal-exit invulnerability time.
 */
using UnityEngine;

public class ActPortalExit : IAction
{
    #region Consts

    public const float TRANSITION_TIME = 0.01f;

    #endregion

    #region Constructors

    public ActPortalExit(Avatar avatar) : base(avatar, ActionCode.PortalExit)
    {
    }

    #endregion

    #region IAction interface

    /// <summary>
    /// ¿Puede entrar este estado?
    /// </summary>
    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        flags.portalTime = 0.0f;
        TrackManager.Instance.ExitPortal();
        flags.PortalExitHitHandled();

        FlashFX.Instance.StartOverlay(Color.white, 0.5f);

        LightingManager.Instance.Reset();
    }

    public override void GetOut()
    {
        // Invulnerability starts when the action ends, not when the portal exit begins.
        flags.SetDamageInvulnerabilityTime(attributes.PortalExitInvulnerabilityTime);
    }

    public override void Update(float dt)
    {
        flags.portalTime += dt;
    }

    #endregion
}

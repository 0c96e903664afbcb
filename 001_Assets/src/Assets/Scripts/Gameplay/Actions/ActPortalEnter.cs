/*
 * Portal entry action. On entry it clears the portal timer and coin count, tells the track manager
 * to enter the portal, marks the portal hit as handled, flashes white and resets the reaper. Each
 * frame adds to the portal timer, and on the first frame only it sets white lighting defaults and
 * starts a scene tint.
 */
using UnityEngine;

public class ActPortalEnter : IAction
{
    #region Consts

    public const float TRANSITION_TIME = 0.01f;

    #endregion

    #region Private Members

    private bool tinted = false;

    #endregion

    #region Constructors

    public ActPortalEnter(Avatar avatar) : base(avatar, ActionCode.PortalEnter)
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
        flags.collectedCoinsPortal = 0;
        TrackManager.Instance.EnterPortal();
        flags.PortalEnterHitHandled();

        // Cleared on each entry so the lighting change in Update runs once per portal entry.
        tinted = false;
        FlashFX.Instance.StartOverlay(Color.white, 0.5f);

        ReaperManager.Instance.Reset();
    }

    public override void GetOut()
    {
    }

    public override void Update(float dt)
    {
        flags.portalTime += dt;

        // Runs on the first frame after entry; the defaults are written before TintSceneTowards
        // reads them back as its arguments.
        if (!tinted)
        {
            LightingManager.Instance.DefaultColor = Color.white;
            LightingManager.Instance.DefaultSkyboxColor = Color.white * 0.5f;
            LightingManager.Instance.DefaultTerrainColor = Color.white;

            tinted = true;
            LightingManager.Instance.TintSceneTowards(
                LightingManager.Instance.DefaultColor,
                new Color(-1, -1, -1, 0),
                LightingManager.Instance.DefaultTerrainColor,
                2f,
                Color.white);
        }
    }

    #endregion
}

/*
 * Drops a blade below its start point when activated. OnItemActivated casts a ray down from
 * hitPoint to find how far the blade may fall. While the item is active, each update moves the
 * blade toward that depth at fallingSpeed and stretches the rope to match. OnInit puts blade and
 * rope back at their starting pose.
 */
using UnityEngine;

/// <summary>
/// Como generar una guillotina
/// </summary>
public class ItemTrapGuillotine : ItemActivable
{
    // ////////////////////////////////////////////////////////////////////////
    // PUBLIC VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    public Transform guillotine;
    public Transform rope;
    public Transform hitPoint;
    public float ropeHeight = 0.36f;
    public float fallingSpeed = 90;
    public float maxFallingHeight = 200.0f;

    // ////////////////////////////////////////////////////////////////////////
    // PRIVATE VARIABLES
    // ////////////////////////////////////////////////////////////////////////
    private Vector3 startingGuillotinePosition;
    /// <summary>
    /// Current drop distance in local units, raised toward targetHeight.
    /// </summary>
    private float height;
    private float targetHeight;

    // ////////////////////////////////////////////////////////////////////////
    public override void Awake()
    {
        base.Awake();

        // Resting local position captured once in Awake; every drop is measured from it and OnInit
        // restores it.
        startingGuillotinePosition = guillotine.localPosition;
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnItemActivated()
    {
        RaycastHit hitInfo;

        // The ray follows the trap's local down axis, limited to maxFallingHeight and to the
        // layers in the mask constant. The world hit distance is divided by the y scale to get
        // local units, e.g. 30 world units at scale 2 give 15.
        if (Physics.Raycast(hitPoint.position, -transform.up, out hitInfo, maxFallingHeight, 10241))
            targetHeight = (hitInfo.point - hitPoint.position).magnitude / transform.localScale.y;
        else
            targetHeight = maxFallingHeight;
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnInit()
    {
        base.OnInit();

        guillotine.localPosition = startingGuillotinePosition;
        // Rope scale 1 is the unstretched length.
        rope.localScale = Vector3.one;
        height = 0.0f;

        guillotine.gameObject.layer = 0;
    }

    // ////////////////////////////////////////////////////////////////////////
    protected override void OnItemActivableUpdate()
    {
        if (PauseManager.Pause)
            return;

        if (itemActive)
        {
            if (height < targetHeight)
            {
                // MoveTowards never overshoots, so height lands exactly on targetHeight and the
                // check below ends the fall.
                height = Mathf.MoveTowards(height, targetHeight, Time.deltaTime * fallingSpeed);
                guillotine.localPosition = startingGuillotinePosition - Vector3.up * height;
                // Rope z scale is height over ropeHeight: at the default 0.36, a drop of 3.6
                // stretches it to 10.
                rope.localScale = new Vector3(1.0f, 1.0f, height / ropeHeight);

                if (height >= targetHeight)
                {
                    guillotine.gameObject.layer = 0;
                }
            }
        }
    }
}

// Stand-in for NGUI's panels, scroll views and the panel spring (the NGUI package is not to be had here): a panel
// keeps its depth and alpha; a SpringPanel moves its object towards a target. Nothing is drawn or clipped.
using System;
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;

    float m_alpha = 1f;

    public override float alpha
    {
        get { return m_alpha; }
        set { m_alpha = Mathf.Clamp01(value); }
    }
}

/// <summary>A scroll view: the panel its content moves in (the stand-in has no dragging).</summary>
public class UIScrollView : MonoBehaviour
{
}

/// <summary>
/// While enabled, springs the object's local position towards <see cref="target"/> (on unscaled time, as the
/// panel's spring runs in real time), lands on it exactly and disables itself. The prefabs hold it disabled:
/// the game sets the target and enables it.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        Vector3 now = transform.localPosition;
        float t = 1f - (float)Math.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 next = now + (target - now) * t;
        if ((next - target).sqrMagnitude < 0.01f)
        {
            next = target;
            enabled = false;
        }
        transform.localPosition = next;
    }
}

// Stand-in for NGUI's tweens of a transform and of an alpha (the NGUI package is not to be had here): each sets
// its object's local (or world) position, local scale, local rotation or widget/panel alpha between from and to,
// as UITweener drives it.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    /// <summary>Tweens the world position instead of the local one.</summary>
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace) transform.position = value;
            else transform.localPosition = value;
        }
    }

    protected override void OnUpdate(float blend, bool finished) { value = from + (to - from) * blend; }

    public override void SetStartToCurrentValue() { from = value; }

    /// <summary>Moves the object from where it is to the position over the duration.</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace = false)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.worldSpace = worldSpace;
        tween.from = tween.value;
        tween.to = pos;
        tween.EndIfInstant();
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float blend, bool finished) { value = from + (to - from) * blend; }

    public override void SetStartToCurrentValue() { from = value; }

    /// <summary>Scales the object from its scale now to the given one over the duration.</summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = tween.value;
        tween.to = scale;
        tween.EndIfInstant();
        return tween;
    }
}

public class TweenRotation : UITweener
{
    /// <summary>Euler angles in degrees; each angle is blended on its own (so 0 to 360 is a whole turn).</summary>
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float blend, bool finished) { value = Quaternion.Euler(from + (to - from) * blend); }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect m_rect;

    /// <summary>The alpha of the object's widget or panel (or else the first one below it).</summary>
    public float value
    {
        get { return Rect() != null ? m_rect.alpha : 0f; }
        set { if (Rect() != null) m_rect.alpha = value; }
    }

    UIRect Rect()
    {
        if (m_rect == null) m_rect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
        return m_rect;
    }

    protected override void OnUpdate(float blend, bool finished) { value = from + (to - from) * blend; }

    public override void SetStartToCurrentValue() { from = value; }

    /// <summary>Fades the object's widget or panel from its alpha now to the given one over the duration.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        tween.EndIfInstant();
        return tween;
    }
}

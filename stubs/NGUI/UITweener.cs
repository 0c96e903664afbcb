// Stand-in for NGUI's tweens (the NGUI package is not to be had here): a tween is a behaviour that, while enabled,
// moves its value from `from` to `to` over `duration` seconds of game time (unscaled when ignoreTimeScale), after
// `delay`, shaped by animationCurve, once, looping or back and forth. A Once tween that reaches its end disables
// itself and then runs its onFinished delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    /// <summary>Maps the tween's progress (0 to 1) to the blend of from and to; a straight line unless set.</summary>
    public AnimationCurve animationCurve = StraightLine();
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    /// <summary>Run when a Once tween reaches its end (either way).</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float direction = 1f;
    bool begun;
    float waitLeft;

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!begun)
        {
            begun = true;
            waitLeft = delay;
        }
        if (waitLeft > 0f)
        {
            waitLeft -= dt;
            if (waitLeft > 0f) return;
            dt = -waitLeft;
            waitLeft = 0f;
        }
        factor += duration > 0f ? dt / duration * direction : direction;
        if (style == Style.Loop)
        {
            if (factor > 1f) factor -= (float)Math.Floor(factor);
            else if (factor < 0f) factor += (float)Math.Ceiling(-factor);
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f)
            {
                factor = 2f - factor;
                direction = -direction;
            }
            else if (factor < 0f)
            {
                factor = -factor;
                direction = -direction;
            }
        }
        if (style == Style.Once && (direction > 0f ? factor >= 1f : factor <= 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(factor, false);
    }

    static AnimationCurve StraightLine()
    {
        return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    }

    void Sample(float at, bool finished)
    {
        float t = Mathf.Clamp01(at);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(t) : t, finished);
    }

    /// <summary>Sets the tweened value at the given blend of from (0) and to (1).</summary>
    protected abstract void OnUpdate(float blend, bool finished);

    /// <summary>Makes the current value the tween's start.</summary>
    public abstract void SetStartToCurrentValue();

    /// <summary>Adds a delegate run when the tween finishes (once, however often it is added).</summary>
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    /// <summary>Runs the tween towards `to` (forward) or towards `from` (reverse) from where it stands.</summary>
    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    /// <summary>Puts the value back at the start of the current direction; the delay applies again.</summary>
    public void ResetToBeginning()
    {
        begun = false;
        factor = direction < 0f ? 1f : 0f;
        Sample(factor, false);
    }

    /// <summary>Gets or adds the tween on the object and plays it once forward from its start.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.begun = false;
        tween.factor = 0f;
        tween.direction = 1f;
        tween.duration = duration;
        tween.style = Style.Once;
        tween.animationCurve = StraightLine();
        tween.enabled = true;
        return tween;
    }

    /// <summary>Ends a zero-length tween begun by Begin at once.</summary>
    protected void EndIfInstant()
    {
        if (duration > 0f) return;
        Sample(1f, true);
        enabled = false;
    }
}

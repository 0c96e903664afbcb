// Stand-in for iTween (the iTween package is not to be had here): each call adds an iTween component to the
// target that moves its position, scale or shake over the frames the engine runs (game time), after a delay, with
// the ease given, and at the end sends the "oncomplete" message to the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInCubic, easeOutExpo }

    enum Kind { Move, Scale, Shake }

    static readonly System.Random shakeRandom = new System.Random(0);

    Kind kind;
    Vector3 start;
    Vector3 end;
    float time;
    float delay;
    EaseType ease = EaseType.easeOutExpo;
    bool isLocal;
    string onComplete;
    bool begun;
    float elapsed;

    /// <summary>Moves the target to "position" (world, or local with "islocal") over "time" after "delay",
    /// eased by "easetype", then sends "oncomplete".</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Hashtable a = Lower(args);
        iTween tween = Add(target, Kind.Move);
        tween.end = (Vector3)a["position"];
        if (a.ContainsKey("time")) tween.time = Convert.ToSingle(a["time"]);
        if (a.ContainsKey("delay")) tween.delay = Convert.ToSingle(a["delay"]);
        if (a.ContainsKey("easetype")) tween.ease = (EaseType)a["easetype"];
        if (a.ContainsKey("islocal")) tween.isLocal = (bool)a["islocal"];
        if (a.ContainsKey("oncomplete")) tween.onComplete = (string)a["oncomplete"];
    }

    /// <summary>Scales the target's local scale to the given one over the time.</summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        iTween tween = Add(target, Kind.Scale);
        tween.end = scale;
        tween.time = time;
    }

    /// <summary>Shakes the target's position by up to the amount on each axis, dying down over the time, then
    /// puts it back where it was.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween tween = Add(target, Kind.Shake);
        tween.end = amount;
        tween.time = time;
    }

    static Hashtable Lower(Hashtable args)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return a;
    }

    /// <summary>A new tween of the kind on the target replaces one of the same kind running there.</summary>
    static iTween Add(GameObject target, Kind kind)
    {
        foreach (iTween other in target.GetComponents<iTween>())
            if (other.kind == kind)
            {
                other.enabled = false;
                Destroy(other);
            }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.time = 1f;
        return tween;
    }

    Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set
        {
            if (isLocal) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (!begun)
        {
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
            }
            begun = true;
            if (kind == Kind.Scale) start = transform.localScale;
            else start = Position;
        }
        elapsed += dt;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        switch (kind)
        {
            case Kind.Move:
                Position = start + (end - start) * Ease(p);
                break;
            case Kind.Scale:
                transform.localScale = start + (end - start) * Ease(p);
                break;
            case Kind.Shake:
                float left = 1f - p;
                Position = p < 1f ? start + new Vector3(Shake(end.x), Shake(end.y), Shake(end.z)) * left : start;
                break;
        }
        if (p < 1f) return;
        enabled = false;
        Destroy(this);
        if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
    }

    static float Shake(float amount) { return (float)(shakeRandom.NextDouble() * 2.0 - 1.0) * amount; }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeInCubic: return p * p * p;
            default: return p >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * p);
        }
    }
}

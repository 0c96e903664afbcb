using UnityEngine;

/// <summary>
/// Fades the screen to a colour (black) and back, for scene changes (LoadScene). It keeps the overlay colour and
/// its strength (alpha); it lives across scene loads, so a fade out, a load and a fade in run as one.
/// </summary>
public class CameraFade : MonoBehaviour
{
    private static CameraFade instance;

    /// <summary>
    /// The overlay colour; its strength is alpha.
    /// </summary>
    public Color fadeColor = Color.black;

    /// <summary>
    /// How much the overlay covers the screen [0,1].
    /// </summary>
    public float alpha = 0;

    private float fromAlpha;
    private float toAlpha;
    private float duration;
    private float startTime;
    private bool fading = false;
    private System.Action onComplete;

    public static CameraFade Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(CameraFade)) as CameraFade;
                if (instance == null)
                    instance = new GameObject("CameraFade").AddComponent<CameraFade>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Debug.LogError("Two instances of the same singleton '" + this + "'");

        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// From the full overlay to a clear screen in time seconds.
    /// </summary>
    public void FadeIn(float time)
    {
        alpha = 1;
        StartFade(0, time, null);
    }

    /// <summary>
    /// To the full overlay in time seconds, then onComplete.
    /// </summary>
    public void FadeOut(float time, System.Action onComplete)
    {
        StartFade(1, time, onComplete);
    }

    private void StartFade(float target, float time, System.Action callback)
    {
        fromAlpha = alpha;
        toAlpha = target;
        duration = time;
        startTime = Time.realtimeSinceStartup;
        onComplete = callback;
        fading = true;
        UpdateFade();
    }

    // real time, so that a paused game (timeScale 0) still fades
    void Update()
    {
        UpdateFade();
    }

    private void UpdateFade()
    {
        if (!fading)
            return;

        float t = duration > 0 ? Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / duration) : 1;
        alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
        if (t < 1)
            return;

        fading = false;
        System.Action callback = onComplete;
        onComplete = null;
        if (callback != null)
            callback();
    }
}

/*
 * Fades the camera background and the scene fog colour together toward a target colour over a set
 * time, and exposes itself as a lazily found singleton. Instance returns the registered component,
 * searching the scene with FindObjectOfType when none is registered. It also runs Initialize once
 * per lifetime to capture the camera and the default background and fog colours; Awake does the
 * same for the component that wakes first. StartColorEffect records the start and target colours,
 * and Update lerps both each frame until the timer runs out. StopColorEffect fades both back to
 * the default background colour, while Reset restores them at once.
 */
using System;
using UnityEngine;

public class CameraWeatherEffects : MonoBehaviour
{
    private static CameraWeatherEffects instance;
    protected static bool setToNullAfterDestroy = true;
    public BlizzardParticles blizzard;
    public SnowfallBehaviour snowfall;

    protected bool Destroyed
    {
        get
        {
            return destroyed;
        }
    }

    //Awake before Singleton Initialize because this component should be on the same game object as the singleton component
    //and componenets on the same gameobject awake in the order they are added
    //http://docs.unity3d.com/Documentation/ScriptReference/Component-awake.html
    public void Awake()
    {

        // The static destroyed flag starts true, so the first component to wake registers itself.
        if (instance == null || destroyed)
        {
            instance = this;
            destroyed = false;
        }
        else if (instance != this)
        {
            Debug.LogError("Two instances of the same singleton '" + this + "'");
        }

        // needInitialization is static, so Initialize runs once until OnDestroy sets it again;
        // whichever of Awake or Instance gets there first does the work.
        if (needInitialization)
        {
            needInitialization = false;
            initializedAtLeastOnce = true;
            Initialize();
        }
    }

    protected void Destroy()
    {
    }

    public void OnDestroy()
    {
        Destroy();
        destroyed = true;
        needInitialization = true;

        if (setToNullAfterDestroy) instance = null;
    }

    private static bool destroyed = true;
    private static bool initializedAtLeastOnce = false;
    private static bool needInitialization = true;

    public static CameraWeatherEffects Instance
    {
        get
        {
            if (instance == null || destroyed || needInitialization)
            {

                if (instance == null || destroyed)
                {
                    CameraWeatherEffects myInstance =
                        UnityEngine.Object.FindObjectOfType(typeof(CameraWeatherEffects)) as CameraWeatherEffects;

                    if (myInstance != null)
                    {
                        instance = myInstance;
                        destroyed = false;
                    }
                }

                if (instance != null && !destroyed)
                {
                    if (needInitialization)
                    {
                        needInitialization = false;
                        initializedAtLeastOnce = true;
                        instance.Initialize();
                    }
                }
                else
                {
                    // The error appears only if no instance was ever initialized; after a teardown
                    // a null return is silent.
                    if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton CameraWeatherEffects");
                }

            }

            return instance;
        }
    }

    public static void Dispose()
    {
        if (instance != null && !destroyed)
        {
            // Unity defers Destroy to the end of the frame, so instance is cleared here and the
            // static flags are updated later by OnDestroy.
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    public static bool IsInitialized()
    {
        return instance != null && !destroyed;
    }

    public static bool IsAvailable()
    {
        return IsInitialized() || UnityEngine.Object.FindObjectOfType(typeof(CameraWeatherEffects)) != null;
    }

    protected void Initialize()
    {
        cam = camera;
        defaultBackgroundColor = cam.backgroundColor;
        defaultFogColor = RenderSettings.fogColor;
    }

    public void Reset()
    {
        colorEffectTime = 0f;

        cam.backgroundColor = defaultBackgroundColor;
        RenderSettings.fogColor = defaultFogColor;
    }

    public void StartColorEffect(Color targetColor, float time)
    {
        // The fade starts from the current background colour for fog as well, so fog jumps to that
        // colour on the first frame if the two differed.
        colorEffectStartColor = cam.backgroundColor;
        colorEffectTargetColor = targetColor;
        colorEffectDuration = time;
        colorEffectTime = time;

        // A zero or negative time applies the colour at once, because Update fades only while the
        // timer is positive.
        if (time <= 0)
            cam.backgroundColor = RenderSettings.fogColor = targetColor;
    }

    public void StopColorEffect(float time)
    {
        StartColorEffect(defaultBackgroundColor, time);
    }

    private Camera cam;
    private Color defaultBackgroundColor;
    private Color defaultFogColor;
    private Color colorEffectStartColor;
    private Color colorEffectTargetColor;
    private float colorEffectDuration = 0f;
    private float colorEffectTime = 0f;

    public void Update()
    {
        if (colorEffectTime > 0f)
        {
            colorEffectTime -= Time.deltaTime;

            if (colorEffectTime <= 0f)
                cam.backgroundColor = RenderSettings.fogColor = colorEffectTargetColor;
            else
            {
                Color c = Color.Lerp(colorEffectStartColor, colorEffectTargetColor,
                    (colorEffectDuration - colorEffectTime) / colorEffectDuration);

                cam.backgroundColor = RenderSettings.fogColor = c;
            }
        }
    }
}

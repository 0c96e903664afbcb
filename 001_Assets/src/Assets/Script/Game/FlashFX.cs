/*
 * Flashes a coloured overlay that fades out while the parent camera's field of view springs wide
 * and eases back. It is a singleton with the same lazy lookup and once-per-lifetime Initialize as
 * the camera weather component. Initialize keeps the renderer's shared material and hides the
 * renderer. StartOverlay shows the renderer, records the colour, the duration and the parent
 * camera's current field of view, and starts the timer. Each Update writes the colour with a
 * falling alpha and widens the view by a falling amount, hiding the renderer when the transition
 * ends.
 */
using System;
using UnityEngine;

public class FlashFX : MonoBehaviour
{
    private static FlashFX instance;
    protected static bool setToNullAfterDestroy = true;
    private Color overlayColor;
    private Material overlayMaterial;
    private Camera cam;
    private float originalFov;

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

        if (instance == null || destroyed)
        {
            instance = this;
            destroyed = false;
        }
        else if (instance != this)
        {
            Debug.LogError("Two instances of the same singleton '" + this + "'");
        }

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

    public static FlashFX Instance
    {
        get
        {
            if (instance == null || destroyed || needInitialization)
            {

                if (instance == null || destroyed)
                {
                    FlashFX myInstance =
                        UnityEngine.Object.FindObjectOfType(typeof(FlashFX)) as FlashFX;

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
                    if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton FlashFX");
                }

            }

            return instance;
        }
    }

    public static void Dispose()
    {
        if (instance != null && !destroyed)
        {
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
        return IsInitialized() || UnityEngine.Object.FindObjectOfType(typeof(FlashFX)) != null;
    }

    protected void Initialize()
    {
        // sharedMaterial is the material asset itself, so the tint written in Update affects every
        // renderer that shares it.
        overlayMaterial = renderer.sharedMaterial;
        renderer.enabled = false;
    }

    public void StartOverlay(Color c, float transitionLegnth)
    {
        overlayColor = c;
        transitionLength = transitionLegnth;
        timeCounter = 0f;
        renderer.enabled = true;
        // The camera is read from the parent on each start, so this object must sit under an
        // object with a Camera.
        cam = transform.parent.camera;
        originalFov = cam.fieldOfView;
        activeTransition = true;
    }
    private float timeCounter = 0f;
    private float transitionLength = 1; // shutter animation length (in seconds); match to the animation length you want.
    private bool activeTransition;

    public void Update()
    {
        if (activeTransition)
        {
            timeCounter += Time.deltaTime;

            // progress runs from 1 down to 0; with transitionLength 0.5, at 0.25s it is 1 - 0.5 =
            // 0.5.
            float progress = 1 - Mathf.Clamp01(timeCounter / transitionLength);

            overlayMaterial.SetColor("_TintColor", new Color(overlayColor.r,
                overlayColor.g,
                overlayColor.b,
                progress));


            // The same progress drives the view: at 0.5 the field of view is originalFov + 30, and
            // it lands on originalFov at the end.
            cam.fieldOfView = originalFov + (60f * progress);

            // The check comes after drawing, so the final frame at progress 0 is drawn before the
            // overlay is hidden.
            if (timeCounter > transitionLength)
            {
                renderer.enabled = false;
                activeTransition = false;
            }
        }
    }

    public void Reset()
    {
        // The field of view is not restored here; it keeps whatever Update last set.
        renderer.enabled = false;
        activeTransition = false;
    }
}

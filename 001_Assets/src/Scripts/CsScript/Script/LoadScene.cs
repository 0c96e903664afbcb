/*
 * Loads sceneToLoad at once when showSplash is off. Otherwise it counts splashTime seconds and
 * then loads the scene, wrapped in 0.2-second CameraFade fades when fadeOut is set.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public static float QUALITY_PLUGIN_TIMEOUT = 10;

    public string sceneToLoad = "Startup";

    public bool showSplash = false;
    public float splashTime = 2;

    public bool fadeOut = false;
    private bool isFadingOut = false;

    private float timeCounter = 0;

    void Start()
    {
        if (!showSplash) Application.LoadLevel(sceneToLoad);
        else if (fadeOut) CameraFade.Instance.FadeIn(0.2f);
    }

    public void Update()
    {
        if (showSplash && !isFadingOut)
        {
            timeCounter += Time.deltaTime;
            if (timeCounter > splashTime)
            {
                if (fadeOut)
                {
                    // Set before the fade starts so later frames skip the counter and FadeOut is
                    // requested only once; the load then happens in OnFadeOut.
                    isFadingOut = true;
                    CameraFade.Instance.FadeOut(0.2f, OnFadeOut);
                }
                else
                {
                    Application.LoadLevel(sceneToLoad);
                }
            }
        }
    }

    private void OnFadeOut()
    {
        Application.LoadLevel(sceneToLoad);
        CameraFade.Instance.FadeIn(0.2f);
    }
}

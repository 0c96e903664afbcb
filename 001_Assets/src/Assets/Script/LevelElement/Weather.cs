using UnityEngine;

// Base of the random weathers (WeatherLightning, WeatherMeteorShower).
// WeatherManager starts one with StartWeather and calls UpdateWeather every frame; when its time is over
// Running turns false and the manager calls StopWeather. The subclasses do their own work in
// OnStartWeather / OnUpdateWeather / OnStopWeather.
public abstract class Weather : MonoBehaviour
{
    // time the scene takes to get its default colours back when a weather ends (as WeatherManager uses when it breaks one off)
    public const float DEFAULT_COLORS_TRANSITION_TIME = 1;

    public WeatherType weatherType;

    protected int level;                // 0 .. WeatherManager.MAX_WEATHER_LEVEL
    protected float duration;           // time left
    protected float totalDuration;      // time the weather was started with
    protected bool cosmetic;            // level 0: only sky, vortex and particles, nothing is dropped on the track

    private bool running;

    public int Level { get { return level; } }

    public bool Running { get { return running; } }

    // whether the weather may start (or go on) now; the subclasses look at the track
    public virtual bool CanBeStarted()
    {
        return true;
    }

    public void StartWeather(WeatherManager manager, int level, float time)
    {
        this.level = Mathf.Clamp(level, 0, WeatherManager.MAX_WEATHER_LEVEL);
        totalDuration = time;
        duration = time;
        cosmetic = this.level == 0;
        running = true;

        OnStartWeather();
    }

    public void UpdateWeather()
    {
        if (!running)
            return;

        duration -= Time.deltaTime;
        if (duration <= 0)
        {
            duration = 0;
            running = false;

            // ran out: back to the default colours (when the manager breaks a weather off it does this itself)
            if (!TrackManager.Instance.InsidePortal && !TrackManager.Instance.TutorialActive)
                LightingManager.Instance.TintSceneTowardsDefaultColors(DEFAULT_COLORS_TRANSITION_TIME);
            return;
        }

        OnUpdateWeather();
    }

    public void StopWeather()
    {
        running = false;
        OnStopWeather();
    }

    public void Reset()
    {
        running = false;
        level = 0;
        duration = 0;
        totalDuration = 0;
        cosmetic = false;
    }

    protected virtual void OnStartWeather()
    {
    }

    protected virtual void OnStopWeather()
    {
    }

    protected virtual void OnUpdateWeather()
    {
    }
}

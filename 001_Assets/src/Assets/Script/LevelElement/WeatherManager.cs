/*
 * Scene singleton that runs at most one weather at a time. Each frame after the start delay, and
 * when no pause or tutorial is active, it either advances the active weather or rolls a new random
 * one from the difficulty settings. It stops the active weather once that weather ends or can no
 * longer run. Reset stops the active weather, resets each entry in weathers and destroys every
 * object registered through AddWeatherGameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherManager : MonoBehaviour {

    public const int MAX_WEATHER_LEVEL = 4;

    public const float WEATHER_START_TIME_DELAY = 1;

    private static WeatherManager instance;

    public Weather[] weathers;
	
	public Weather ActiveWeather { get { return activeWeather; } }
	
	public WeatherType ActiveWeatherType
	{ 
		get
		{
			if(activeWeather != null)
				return activeWeather.weatherType;
            return WeatherType.None;
		}
	}

    public int ActiveWeatherLevel
    {
        get
        {
            if (activeWeather != null)
                return activeWeather.Level;
            return 0;
        }
    }
	
	private List<GameObject> weatherObjects = new List<GameObject>();
	
	private Weather activeWeather;

    /// <summary>
    /// These static flags persist across scene reloads; destroyed and needInitialization let Awake
    /// or Instance adopt a new object and run Initialize once per lifetime.
    /// </summary>
    protected static bool setToNullAfterDestroy = true;
    private static bool destroyed = true;
    private static bool initializedAtLeastOnce = false;
    private static bool needInitialization = true;

    protected bool Destroyed { get { return destroyed; } }

    public void Awake()
    {
        // An instance marked destroyed is replaced so a reloaded scene's manager takes over, while
        // a second live instance only logs an error.
        if (instance == null || destroyed)
        {
            instance = this;
            destroyed = false;
        }
        else
        {
            if (instance != this)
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

    public static WeatherManager Instance
    {
        get
        {
            // Lookup is lazy: with no live instance it searches the scene, then runs any pending
            // Initialize. The missing-singleton error is logged only if no instance was ever
            // initialized.
            if (instance == null || destroyed || needInitialization)
            {
                if (instance == null || destroyed)
                {
                    WeatherManager newInstance = FindObjectOfType(typeof(WeatherManager)) as WeatherManager;
                    if (newInstance != null)
                    {
                        instance = newInstance;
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
                    if (!initializedAtLeastOnce)
                        Debug.LogError("Missing Singleton WeatherManager");
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Only a live instance is destroyed; OnDestroy then sets the flags so the next access finds
    /// and initializes a new instance.
    /// </summary>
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
        return IsInitialized() || FindObjectOfType(typeof(WeatherManager)) != null;
    }

    protected void Initialize()
    {
        Reset();
    }
    
	/// <summary>
	/// Returns the first entry in weathers that is a T, or null.
	/// </summary>
	public T GetWeatherByType<T>() where T : Weather
	{
		foreach(Weather weather in weathers)
		{
			if(weather is T)
				return (T) weather;
		}
		
		return null;
	}
	
	public void Update()
	{
        if (PauseManager.Pause)
            return;

        if (!TrackManager.IsInitialized())
			return;
		
        if (TrackManager.Instance.TutorialActive)
            return;

        // No weather starts or updates during the first WEATHER_START_TIME_DELAY seconds of play.
        if (GameLogic.PlayTime < WEATHER_START_TIME_DELAY)
            return;

		if(activeWeather != null)
		{
			UpdateActiveWeather();
		}
        else if (GameModeManager.AllowWeathers())
		{
			SelectWeather();
		}
	}
	
	private void SelectWeather()
	{
		SelectRandomWeather();	
	}	
	
	private void UpdateActiveWeather()
	{
        // CanBeStarted is rechecked every frame, so entering a portal or tutorial stops the
        // weather at once; the scene is tinted back over 1 second only when outside both.
        if (activeWeather.CanBeStarted())
        { 
		    activeWeather.UpdateWeather();
            if (!activeWeather.Running)
            {
                activeWeather.StopWeather();
                activeWeather = null;
            }
        }
        else
        {
            activeWeather.StopWeather();
            if(!TrackManager.Instance.InsidePortal && !TrackManager.Instance.TutorialActive)
                LightingManager.Instance.TintSceneTowardsDefaultColors(1);
            activeWeather = null;
        }
	}

	private void SelectRandomWeather()
	{
        if (weathers.Length == 0)
			return;

        DifficultyVOConstant lvo = DifficultyVOConstant.GetInstance();
		// When all three chances are zero, no weather is ever rolled.
		if((lvo.weatherBlizzard + lvo.weatherLightning + lvo.weatherMeteorShower) == 0)
		{
			return;
		}

		// The 0-99 roll is split into consecutive bands for lightning, meteor shower and blizzard,
		// and the resulting 0, 1 or 2 indexes weathers directly. With chances of 20, 30 and 10, a
		// roll of 35 picks meteor shower and 60 or more picks nothing this frame.
		int type = Random.Range(0, 100);
		if(type < lvo.weatherLightning)
		{
			type = 0;
		}
		else if(type < lvo.weatherLightning + lvo.weatherMeteorShower)
		{
			type = 1;
		}
        else if (type < lvo.weatherLightning + lvo.weatherMeteorShower + lvo.weatherBlizzard)
        {
            type = 2;
        }
        else
        {
            return;
        }

        // The integer Random.Range excludes its max, hence the +1 so both bounds can be drawn.
        int level = Random.Range(lvo.minWeatherLevel, lvo.maxWeatherLevel + 1);

        int weatherTime = Random.Range(lvo.minWeatherTime, lvo.maxWeatherTime + 1);

        if(weathers[type].CanBeStarted())
		    StartWeather(weathers[type], level, weatherTime);
	}
	
	private void StartWeather(Weather weather, int level, float weatherTime)
	{
		if(activeWeather != null)
		{
			activeWeather.StopWeather();
			activeWeather = null;
		}
		
		activeWeather = weather;
		activeWeather.StartWeather(this, level, weatherTime);
	}
	
	public void AddWeatherGameObject(GameObject weatherGameObject)
	{
		weatherObjects.Add(weatherGameObject);
	}
	
	public void DestroyWeatherGameObject(GameObject weatherGameObject)
	{
		weatherObjects.Remove(weatherGameObject);
		Destroy(weatherGameObject);
	}
	
	public void Reset()
	{
		if(activeWeather != null)
		{
			activeWeather.StopWeather();
			activeWeather = null;
	
            if (!TrackManager.Instance.InsidePortal && !TrackManager.Instance.TutorialActive)
            {
                LightingManager.Instance.Reset();
            }
		}
		
		for(int i = 0; i < weathers.Length; i ++)
            weathers[i].Reset();

        // The loop walks backwards because DestroyWeatherGameObject removes entries from the list
        // being walked.
        for (int i = weatherObjects.Count - 1; i >= 0; --i )
			DestroyWeatherGameObject(weatherObjects[i]);
	}

    public Weather GetWeather(WeatherType weatherType)
    {
        for (int i = 0; i < weathers.Length; ++i )
            if (weathers[i].weatherType == weatherType)
                return weathers[i];
        return null;
    }
}

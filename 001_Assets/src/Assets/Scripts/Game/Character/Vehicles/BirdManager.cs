/*
 * Keeps one scene-wide BirdManager reachable through static state and uses VehicleFactory to spawn
 * the bird vehicle. The static flags are shared by every BirdManager object. Awake or the lazy
 * Instance getter claims an object and runs Initialize once, and OnDestroy clears the claim so the
 * next object initializes again. Reset drops the current bird, destroying it unless it is riding
 * an avatar.
 */
using UnityEngine;

public class BirdManager: MonoBehaviour 
{
	protected static bool	setToNullAfterDestroy = true;
	/// <summary>
	/// Starts true so the first Awake or Instance lookup treats the slot as free.
	/// </summary>
	private static bool	destroyed = true;
	private static bool	initializedAtLeastOnce = false;
	private static bool	needInitialization = true;
	private static BirdManager	instance;

    private VehicleBird bird;
	
	protected bool Destroyed
	{
		get 
		{
			return destroyed;	
		}
	}
	
	public void Awake()
	{
		// A destroyed previous owner counts as empty, so a newly loaded object replaces it; a
		// second live object only logs an error and is not registered.
		if(instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if(instance != this)
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		
		if(needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}
	
	protected void Initialize()
	{
	}
	
	protected void Destroy()
	{

	}
	
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		if(setToNullAfterDestroy)
			instance = null;
	}
	
	public static BirdManager Instance
	{
		get
		{
			// Falls back to a scene search when no live instance is registered; the error is
			// logged only if no instance was ever initialized, so lookups after a teardown return
			// null without logging.
			if(instance == null || destroyed || needInitialization)
			{
				if(instance == null || destroyed)
				{
					BirdManager _instance = FindObjectOfType(typeof(BirdManager)) as BirdManager;
					if(_instance != null)
					{
						instance = _instance;
						destroyed = false;
					}
				}
				
				if(instance != null && !destroyed)
				{
					if(needInitialization)
					{
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				}
				else
				{
					if(!initializedAtLeastOnce)
						Debug.LogError("Missing Singleton " + "BirdManager");
				}
			}
			
			return instance;
		}
	}
	
	public static void Dispose()
	{
		if(instance != null && !destroyed)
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
		return IsInitialized() || FindObjectOfType(typeof(BirdManager)) != null;	
	}
	
	public void Update()
	{
		if(PauseManager.Pause)
            return;

        if (!GameModeManager.AllowFlyingBirds())
        {
            return;
        }

        if (TrackManager.Instance.InsidePortal)
        {
            return;
        }

        if (TrackManager.Instance.TutorialActive)
        {
            return;
        }

        if (CharHelper.GetAvatarState() == ActionCode.ActionReady)
		{
		}
	}
	
	public void Reset()
	{
		if(bird != null)
		{
			// A destroyed bird compares false here, and a bird still on an avatar is not
			// destroyed; the reference is cleared either way.
			if(bird && !bird.IsOnAvatar)
				Destroy(bird.gameObject);
			
			bird = null;
		}
	}
	
	public void AddBird(Vector3 birdPos, Quaternion birdRot)
	{
        bird = VehicleFactory.Instance.CreateVehicle(VehicleType._Bird, birdPos, birdRot) as VehicleBird;
    }
}

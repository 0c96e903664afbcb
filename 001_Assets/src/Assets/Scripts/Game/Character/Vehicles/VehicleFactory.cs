/*
 * Keeps one scene instance of this component reachable through static state and uses it to spawn
 * vehicles from prefabs loaded through Resources. Awake or the Instance getter claims the instance
 * and runs Initialize, which creates an empty prefab cache. CreateVehicle loads each prefab on
 * first use, caches it, and instantiates copies. OnDestroy resets the static flags, so the next
 * claim initializes again.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleFactory: MonoBehaviour
{
	protected static bool	setToNullAfterDestroy = true;
	private static bool	destroyed = true;
	private static bool	initializedAtLeastOnce = false;
	private static bool	needInitialization = true;
	private static VehicleFactory instance;
	
	private Dictionary<int, Object>		prefabs;
	
	protected bool Destroyed
	{
		get 
		{
			return destroyed;	
		}
	}
	
	public void Awake()
	{
		// A destroyed instance counts as absent, so a new object replaces it; a second live object
		// only logs an error and is not stored.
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
	
	protected void Destroy()
	{
		
	}

	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		// Resetting this flag makes the next Awake or Instance access rebuild the prefab cache.
		needInitialization = true;
		if(setToNullAfterDestroy)
			instance = null;
	}
	
	public static VehicleFactory Instance
	{
		get
		{
			if(instance == null || destroyed || needInitialization)
			{
				// Falls back to searching the scene; the error is logged only if no instance was
				// ever initialized, so lookups after a teardown return null without logging.
				if(instance == null || destroyed)
				{
					VehicleFactory _instance = FindObjectOfType(typeof(VehicleFactory)) as VehicleFactory;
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
						Debug.LogError("Missing Singleton " + "VehicleFactory");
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
		return IsInitialized() || FindObjectOfType(typeof(VehicleFactory)) != null;	
	}
	
	protected void Initialize()
	{
		// A new dictionary drops every cached prefab, which is how ReloadVehicles forces fresh
		// loads.
		prefabs = new Dictionary<int, Object>();
	}
	
	public void ReloadVehicles()
	{
		Initialize();
	}
	
	public Vehicle CreateVehicle(VehicleType vehicleType)
	{
		return CreateVehicle(vehicleType, Vector3.zero, Quaternion.identity);
	}
	
	public Vehicle CreateVehicle(VehicleType vehicleType, Vector3 pos, Quaternion rot)
	{
		Object prefab = null;
		int level = 0;
		string suffix = "";
		
		// level is always 0 here, so the key is the enum value times 100; a value of 2 gives key
		// 200.
		int id = (int)vehicleType * 100 + level;
		if(prefabs.ContainsKey(id))
		{
			prefab = prefabs[id];
		}
		else
		{
			string path = GetPrefabRootPath(vehicleType);
			prefab = Resources.Load(path + suffix);
			// The load result is stored either way, so later calls for this type reuse it without
			// loading again.
			prefabs[id] = prefab;
		}
		
		// vehicle is null when the spawned root has no Vehicle component, which skips the lighting
		// registration below.
		Vehicle vehicle = ((GameObject)Instantiate(prefab, pos, rot)).GetComponent<Vehicle>();
		
		if(vehicle)
        {
            vehicle.RegisterUsedMaterialsInLightningManager();
		}
		
		return vehicle;
	}
	
	private static string GetPrefabRootPath(VehicleType vehicleType)
	{
		switch(vehicleType)
		{
			case VehicleType._Jetpack: return "Character/Jetpack/Jetpack";
            case VehicleType._Snowmobile: return "Character/Snowmobile/Snowmobile";
            case VehicleType._Bird: return "Character/Bird/Bird";
			case VehicleType._Snowball: return "Character/Snowball/Snowball";
        }
		
		// Types not listed get an empty path.
		return "";
	}
}

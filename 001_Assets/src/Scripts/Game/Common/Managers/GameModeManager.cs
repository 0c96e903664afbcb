/*
 * Keeps one scene-placed manager reachable through the static Instance and answers which game
 * features are on, using a bool array indexed by the Feature enum. The static flags are shared by
 * every copy. Either Awake or the Instance getter adopts a live object, and whichever comes first
 * runs Initialize once and clears needInitialization. OnDestroy marks the singleton destroyed and
 * due for initialization, so after a scene reload the next Awake or lookup adopts and initializes
 * the new object. Instance never creates a manager; with none in the scene it returns null.
 */
using UnityEngine;

/*
	This singleton manages all the different features on the game mode (NORMAL) and give a central point of information about what features are activated or not
*/
public class GameModeManager : MonoBehaviour {
	// singleton part
	private static GameModeManager instance;

	protected static bool setToNullAfterDestroy = true; // this way, you can access the singleton after its destruction (you'll get a new instance)
	/// <summary>
	/// Starts as true so that the first Awake adopts its object. It becomes false on adoption and
	/// true again in OnDestroy.
	/// </summary>
	private static bool destroyed = true;
	/// <summary>
	/// After any initialization has happened, a failed lookup no longer logs the missing-singleton
	/// error.
	/// </summary>
	private static bool initializedAtLeastOnce = false;
	/// <summary>
	/// Makes Initialize run once per adopted instance. OnDestroy raises it again for the next one.
	/// </summary>
	private static bool needInitialization = true;
	
	// This is set as true when OnDestroy is called, and we don't want singleton behaviour
	protected bool Destroyed
	{ get { return destroyed; } }
	
	/// <summary>
	/// Adopts this object when no live instance exists. A second live copy only logs an error and
	/// does not replace the first.
	/// </summary>
	public void Awake()
	{
		if (instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else
		if (instance != this)
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		
		// This step is skipped when the Instance getter already initialized the object before its
		// Awake ran.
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
	
	/// <summary>
	/// Marks the singleton destroyed and due for initialization. Because setToNullAfterDestroy
	/// defaults to true, the reference is dropped as well, so the next lookup searches the scene
	/// again.
	/// </summary>
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		needInitialization = true;
		if (setToNullAfterDestroy)
			instance = null;
	}
	
	/// <summary>
	/// The scene is searched only when the reference is missing, destroyed or not yet initialized;
	/// later calls just return the cached object. Example: if a caller reads Instance before the
	/// manager's Awake, FindObjectOfType finds the manager and Initialize runs. When Awake then
	/// comes, it sees instance equal to this and needInitialization false, so it does nothing more.
	/// </summary>
	public static GameModeManager Instance
	{
		get
		{
			// Auto add to a GameObject
			if (instance == null || destroyed || needInitialization)
			{
				if (instance == null || destroyed)
				{
					GameModeManager instanceFound = FindObjectOfType(typeof(GameModeManager)) as GameModeManager;
					if (instanceFound != null)
					{
						instance = instanceFound;
						destroyed = false;
					}
				}
				
				// Initialize runs on whichever instance is held, whether it was found here or
				// adopted earlier by Awake.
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
					// There's no singleton in the scene. We can't auto-generate one, since it could not be the singleton it should be
					if (!initializedAtLeastOnce)
						Debug.LogError("Missing Singleton GameModeManager");
				}
			}
			// The result is null when no manager exists, so every feature accessor below needs one
			// in the scene.
			return instance;
		}
	}
	
	/// <summary>
	/// Destroys the whole GameObject. The static flags are reset later, when Unity calls OnDestroy
	/// on it.
	/// </summary>
	public static void Dispose()
	{
		if (instance != null && !destroyed)
		{
			Object.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	/// <summary>
	/// True for an adopted instance that is not destroyed. It does not tell whether Initialize has
	/// run.
	/// </summary>
	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}
	
	// Checks if the Instance is available, without getting/ restoring it if it isn't
	public static bool IsAvailable()
	{
		// Unlike Instance, this may scan the scene but never adopts or initializes what it finds.
		return (IsInitialized() || FindObjectOfType(typeof(GameModeManager)) != null);
	}
    // End of Singleton part

	//---

	// Feature initialization
	private bool[] features = new bool [(int)Feature.SIZE];
	/// <summary>
	/// Each value is a slot in the features array, whose length is SIZE. A new feature must be
	/// added before SIZE to get a slot.
	/// </summary>
	private enum Feature
	{
		ALLOW_RESURRECT = 0,
		ALLOW_CONSUMABLES,
		ALLOW_REAPER,
		SHOW_DIFFICULTY_HINT,
		SHOW_FRIEND_HIGHSCORE,
		SHOW_SCORE,
		SHOW_INTRODUCTION,
		SHOW_ADRENALINE_BAR,
		SHOW_BONUS_NOTIFICATIONS,
		SHOW_SKULLIES,
		SHOW_CONSUMABLES,
		SHOW_VEHICLE_FUEL,
		ALLOW_ITEM_PORTAL,
		ALLOW_ITEM_MYSTERY_BOX,
		ALLOW_ITEM_BUCK,
		ALLOW_ITEM_SHIELD,
		ALLOW_ITEM_LIFE,
		ALLOW_ITEM_TREASURE,
		ALLOW_ITEM_POINTS,
		ALLOW_ITEM_WARP,
		ALLOW_VEHICLES,
		ALLOW_FLYING_BIRDS,
		ALLOW_WEATHERS,
		ALLOW_MISSIONS,
		ALLOW_AUTOMATIC_DECORATIONS,
		ALLOW_AUTOMATIC_BREAKABLES,
		ALLOW_AUTOMATIC_TRAPS,
		ALLOW_AUTOMATIC_BOUNDARY_MARKERS,
		ALLOW_AUTOMATIC_NITROS,
		VEHICLES_CONSUME_FUEL,
		SIZE,
	}
	
	//---
	
	protected void Initialize()
	{
		// Only the normal mode exists, and it sets flags to true, never to false.
		InitNormal();
	}

	/// <summary>
	/// The automatic traps, boundary markers and nitros entries are not assigned here. They keep
	/// the array's default of false, so their three accessors return false.
	/// </summary>
	private void InitNormal()
	{
		features[(int)Feature.ALLOW_RESURRECT] = true;
		features[(int)Feature.ALLOW_CONSUMABLES] = true;
		features[(int)Feature.ALLOW_REAPER] = true;
		features[(int)Feature.SHOW_DIFFICULTY_HINT] = true;
		features[(int)Feature.SHOW_FRIEND_HIGHSCORE] = true;
		features[(int)Feature.SHOW_SCORE] = true;
		features[(int)Feature.SHOW_INTRODUCTION] = true;
		features[(int)Feature.SHOW_ADRENALINE_BAR] = true;
		features[(int)Feature.SHOW_BONUS_NOTIFICATIONS] = true;
		features[(int)Feature.SHOW_SKULLIES] = true;
		features[(int)Feature.SHOW_CONSUMABLES] = true;
		features[(int)Feature.SHOW_VEHICLE_FUEL] = true;
		features[(int)Feature.ALLOW_ITEM_PORTAL] = true;
		features[(int)Feature.ALLOW_ITEM_MYSTERY_BOX] = true;
		features[(int)Feature.ALLOW_ITEM_BUCK] = true;
		features[(int)Feature.ALLOW_ITEM_SHIELD] = true;
		features[(int)Feature.ALLOW_ITEM_LIFE] = true;
		features[(int)Feature.ALLOW_ITEM_TREASURE] = true;
		features[(int)Feature.ALLOW_ITEM_POINTS] = true;
		features[(int)Feature.ALLOW_ITEM_WARP] = true;
		features[(int)Feature.ALLOW_VEHICLES] = true;
		features[(int)Feature.ALLOW_FLYING_BIRDS] = true;
		features[(int)Feature.ALLOW_WEATHERS] = true;
		features[(int)Feature.ALLOW_MISSIONS] = true;
		features[(int)Feature.ALLOW_AUTOMATIC_DECORATIONS] = true;
		features[(int)Feature.ALLOW_AUTOMATIC_BREAKABLES] = true;
		features[(int)Feature.VEHICLES_CONSUME_FUEL] = true;
	}
	
	/// <summary>
	/// Each accessor goes through Instance, so the first call after a scene load may trigger the
	/// scene search and initialization.
	/// </summary>
	public static bool AllowResurrect()
	{ return Instance.features[(int)Feature.ALLOW_RESURRECT]; }

	public static bool AllowConsumables()
	{ return Instance.features[(int)Feature.ALLOW_CONSUMABLES]; }
	
	public static bool AllowReaper()
	{ return Instance.features[(int)Feature.ALLOW_REAPER]; }
	
	public static bool ShowDifficultyHint()
	{ return Instance.features[(int)Feature.SHOW_DIFFICULTY_HINT]; }

	public static bool ShowFriendHighscore()
	{ return Instance.features[(int)Feature.SHOW_FRIEND_HIGHSCORE]; }

	public static bool ShowScore()
	{ return Instance.features[(int)Feature.SHOW_SCORE]; }
	
	public static bool ShowIntroduction()
	{ return Instance.features[(int)Feature.SHOW_INTRODUCTION]; }
	
	public static bool ShowAdrenalineBar()
	{ return Instance.features[(int)Feature.SHOW_ADRENALINE_BAR]; }
	
	public static bool ShowBonusNotifications()
	{ return Instance.features[(int)Feature.SHOW_BONUS_NOTIFICATIONS]; }
	
	public static bool ShowSkullies()
	{ return Instance.features[(int)Feature.SHOW_SKULLIES]; }
	
	public static bool ShowConsumables()
	{ return Instance.features[(int)Feature.SHOW_CONSUMABLES]; }
	
	public static bool ShowVehicleFuel()
	{ return Instance.features[(int)Feature.SHOW_VEHICLE_FUEL]; }
	
	public static bool AllowItemPortal()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_PORTAL]; }
	
	public static bool AllowItemMysteryBox()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_MYSTERY_BOX]; }
	
	public static bool AllowItemBuck()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_BUCK]; }
	
	public static bool AllowItemShield()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_SHIELD]; }
	
	public static bool AllowItemLife()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_LIFE]; }
	
	public static bool AllowItemTreasure()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_TREASURE]; }

	public static bool AllowItemPoints()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_POINTS]; }
	
	public static bool AllowItemWarp()
	{ return Instance.features[(int)Feature.ALLOW_ITEM_WARP]; }
	
	public static bool AllowFlyingBirds()
	{ return Instance.features[(int)Feature.ALLOW_FLYING_BIRDS]; }
	
	public static bool AllowWeathers()
	{ return Instance.features[(int)Feature.ALLOW_WEATHERS]; }

	public static bool AllowVehicles()
	{ return Instance.features[(int)Feature.ALLOW_VEHICLES]; }

	public static bool AllowMissions()
	{ return Instance.features[(int)Feature.ALLOW_MISSIONS]; }
	
	public static bool AllowAutomaticDecorations()
	{ return Instance.features[(int)Feature.ALLOW_AUTOMATIC_DECORATIONS]; }
	
	public static bool AllowAutomaticBreakables()
	{ return Instance.features[(int)Feature.ALLOW_AUTOMATIC_BREAKABLES]; }
	
	public static bool AllowAutomaticTraps()
	{ return Instance.features[(int)Feature.ALLOW_AUTOMATIC_TRAPS]; }
	
	public static bool AllowAutomaticBoundaryMarkers()
	{ return Instance.features[(int)Feature.ALLOW_AUTOMATIC_BOUNDARY_MARKERS]; }
	
	public static bool AllowAutomaticNitros()
	{ return Instance.features[(int)Feature.ALLOW_AUTOMATIC_NITROS]; }
	
	public static bool VehiclesConsumeFuel()
	{ return Instance.features[(int)Feature.VEHICLES_CONSUME_FUEL]; }
}

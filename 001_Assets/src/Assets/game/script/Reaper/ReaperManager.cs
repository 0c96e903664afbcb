using UnityEngine;

/// <summary>
/// Tracks the reaper's logical distance behind the player. It shows the Reaper when Distance drops
/// to VisibleDistance and hides it when Distance goes past it. Reached through the lazily resolved
/// static Instance.
/// </summary>
public class ReaperManager : MonoBehaviour {
	
	//gameplay constants
	public bool reaperDisabled = false;
	
	//we're going to hard code the reaper distance for now
	public float speedVisibleNear = 0.4f; //-- how fast will the reaper come when player is at walking (usually superfast)
	public float speedVisibleFar = 4f; //-- how fast will the reaper come when player is going at sprinting speed (faster than far)
	public float speedHideFar = 2f; //-- how fast will the reaper go away when the player outruns it
	public float VisibleDistance = 4f;
	public float VisiblePropDistance = 2f;
	public float hitWallMax = 3f;
	public float hitTimeScale = 1f;
	private int hitWallCount = 0;
	//hard code for special case, where the player slows down for more than X (determined by elapsed time)
	public float visibleWaitTimeTotal = 10f;
	public float visibleWaitTimeCurr = 0f;
	
	public float Distance = 0f;
	private bool reaperIsVisible = false;
	private bool reaperPopupShown = false;
	
	private static ReaperManager instance; //used to be a singleton
	protected static bool setToNullAfterDestroy = true;
	/// <summary>
	/// Starts true so the first Awake claims the instance. OnDestroy sets it again.
	/// </summary>
	private static bool destroyed = true;
	private static bool initializedAtLeastOnce = false;
	/// <summary>
	/// Ensures Initialize runs once per live instance, so only one reaper is spawned. OnDestroy
	/// re-arms it.
	/// </summary>
	private static bool needInitialization = true;
	
	private bool hitWall; // to limit hit wall count
	public float viewDistanceScale; // to update camera view rendering offset so that we can see reaper
	
	public GameObject ReaperPrefab;
	/***** NEW GAMEPLAY: THE GRIM REPEAR *****/
	//this is the new spec. new spec is used to be more 'dynamic' in that it responds to player's behavior vs. the 'hardcoded' distance by default version.
	private PlayerAvatar player;
	
	//reaper obj (new spec)
	//cached
	private Reaper reaper;
	
	//reaper distance = %Distance / VisibleDistance * 1.2f
	
	public bool hasDiffVO = false;
	private bool isCreatDiffVO = true;

	protected bool Destroyed
	{ 
		get
		{
			return destroyed;
		}
	}
	
	public void Awake()
	{		
		if((instance==null) || destroyed)
		{	
			instance = this;
			destroyed = false;
		}
		else
		if(instance!=this)
		{
			Debug.LogError("Two instances of the same singleton '"+this+"'");
		}
		
		if(needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			// Initialize runs here or from the Instance getter, whichever comes first.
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
		if(setToNullAfterDestroy) instance = null;
	}
	
	public static ReaperManager Instance
	{
		get
		{
			if((instance==null) || destroyed || needInitialization)
			{				
				if((instance==null) || destroyed)
				{
					// Covers access before Awake or after the old instance was destroyed.
					// FindObjectOfType only finds active objects.
					ReaperManager existingInstance = FindObjectOfType(typeof(ReaperManager)) as ReaperManager;
					if(existingInstance!=null)
					{
						instance = existingInstance;
						destroyed = false;
					}
				}
				
				if((instance!=null) && !destroyed)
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
					// Logs only if no instance was ever initialized, so access after teardown
					// returns null without a message.
					if(!initializedAtLeastOnce) Debug.LogError("Missing Singleton ReaperManager");
				}
			}
			
			return instance;
		}
	}
	
	public static void Dispose()
	{
		if((instance!=null) && !destroyed)
		{
			// Unity destroys the object at the end of the frame. OnDestroy then sets the static
			// flags.
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	public static bool IsInitialized()
	{
		return (instance!=null) && !destroyed;
	}
	
	public static bool IsAvailable()
	{
		return IsInitialized() || FindObjectOfType(typeof(ReaperManager))!=null;
	}

	protected void Initialize()
	{
		//add the reaper distance straightaay
		Distance = VisibleDistance * 2;

		//new gameplay init
		player = CharHelper.GetAvatar();
		// The prefab root must carry a Reaper. It is hidden at once until the first Show.
		reaper = ((GameObject)Instantiate(ReaperPrefab, Vector3.zero, Quaternion.identity)).GetComponent<Reaper>();
		reaper.Hide();
	}
	
	public void Reset()
	{
		//make sure our reaper distance resets here
		Distance = VisibleDistance * 2f;
		
		//hide the reaper
		reaper.Hide();
		reaperIsVisible = false;
		
		//reset not visible waiting count
		hitWall = false;
		hitWallCount = 0;
		visibleWaitTimeCurr = 0;
	}
	
	public float DistancePercent
	{
		get
		{
			// Equals Distance / VisibleDistance * 120. For example, Distance 2 with
			// VisibleDistance 4 gives 60, and Distance equal to VisibleDistance gives 120.
			return Distance / VisibleDistance * 1.2f * 100f;
		}
	}

	public bool IsReaperVisible
	{
		get
		{
			return reaperIsVisible;
		}
	}

	public bool IsReaperClose
	{
		get{
			// Below 50% means Distance under about 0.417 * VisibleDistance, which is 1.67 when
			// VisibleDistance is 4.
			return DistancePercent < 50f;
		}
	}

	public void FixedUpdate()
	{
		if (PauseManager.Pause)
			return;
		if(TrackManager.Instance.TutorialActive)
		   	return;
		if(!GameModeManager.AllowReaper()) //We don't want the reaper to come out for Time trial or special levels
			return;

		if(!player)
		   	return;

		// In scenes with a VersusMgr, the reaper only advances during the versus state.
		if(VersusMgr.instance)
		{
			if(VersusMgr.instance.GetState() != VersusState.versus)
			{
				return;
			}
		}

		// Must run before the reaperDisabled check, because its first call overwrites
		// reaperDisabled.
		SetDiffVO();

		if(reaperDisabled)
		{
			HideReaper();
		}else{

			//we want to do everything EXCEPT when the player is dead -- the killing of the player is done by the reaper manager
			
			if(!player.Alive)
			{
				// The event is dispatched on every step while partial close distance is positive
				// and the player is dead.
				if(player.flags.reaperCloseDistancePartial>0f)
				{
					player.DispatchReaperCloseDistanceEvent();
					player.flags.reaperCloseDistance = 0f;
				}
			}
			else
			{
				ActionCode playerState = player.avatarStateMachine.GetCurrentState();
			
				switch( playerState )
				{
					// In these states neither distance nor visibility changes, so the reaper can't
					// close in or appear then.
					case ActionCode.PlayerRespawning:
					case ActionCode.Dead:
					case ActionCode.DeadByLava:
					case ActionCode.DeadByAcid:
					case ActionCode.DeadByFall:
					case ActionCode.Grinding:
					case ActionCode.HurdleTable:
					case ActionCode.Jumping:
					case ActionCode.VersusFinished:
						break;
					default:
						UpdateReaperDistance(playerState);
						UpdateReaperVisibility();
						break;
				}
			}
		}
	}
	
	private void UpdateReaperDistance(ActionCode playerState)
	{	
		bool isOnVehicle = player.ActiveVehicleType != VehicleType.None;
		if(reaperIsVisible)
		{
			if( player.Sprinting || isOnVehicle)
			{
				// This branch has no 0.4 floor.
				Distance -= speedVisibleFar * Time.deltaTime;
			}else{
				if(playerState == ActionCode.HitWall)//ground effect for slowing down
				{
					// Both walking branches stop at 0.4, which equals Reaper.REAPER_HIT_DISTANCE,
					// so the reaper can still reach its waiting range.
					Distance = Mathf.Max( Distance - speedVisibleNear * Time.deltaTime * hitTimeScale, .4f );
				}
				else
				{
					Distance = Mathf.Max( Distance - speedVisibleNear * Time.deltaTime, .4f );
				}
			}
		}else{
			// While hidden, Distance is pinned to twice VisibleDistance. Only the triggers below
			// set it to VisibleDistance, which makes UpdateReaperVisibility show it.
			Distance = VisibleDistance * 2;

			if(player.Sprinting || isOnVehicle)
			{
				// The increment below still applies, so the net drain is (speedHideFar - 1) per
				// second. With 2, that is 1 second of wait lost per second.
				visibleWaitTimeCurr = Mathf.Max(0, visibleWaitTimeCurr - speedHideFar*Time.deltaTime);
			}
			
			//we want to do the REaper to 'show up' if the player is slowing down to the point
			//where he's keeping up. but we really want to try out different metrics. so for now,
			//we'll just have the reaper visible if the player 'waits' for a couple of seconds
			//in a non-sprint mode.
			visibleWaitTimeCurr += Time.deltaTime;
			//if our elapsed time is exceeded, show the grim repear.
			if(visibleWaitTimeCurr >= visibleWaitTimeTotal)
			{
				Distance = VisibleDistance;
			}else{
				if(playerState == ActionCode.HitWall)//when player hits wall he is slowing down
				{
					if(!hitWall)
					{
						hitWall = true;
						hitWallCount++;
						// Counts wall hits on entering HitWall only, re-armed once the player
						// leaves it. With hitWallMax 3, every third hit summons the reaper.
						if(hitWallCount >= hitWallMax)
						{
							hitWallCount = 0;
							Distance = VisibleDistance;
						}
					}
				}
				else{ // when in the wall for long time, we need reset hitWall too. Just like ground effect 
					hitWall = false;
				}
			}
		}
	}

	private void SetDiffVO()
	{
		// Difficulty values are read once, on the first step that gets past the early returns.
		// hasDiffVO is true only during that step.
		if(isCreatDiffVO)
		{
			isCreatDiffVO = false;
			DifficultyVOConstant diffVO = DifficultyVOConstant.GetInstance();
			reaperDisabled = diffVO.reaperDisabled;
			hitWallMax = diffVO.reaperMaxPlayerHitWalls;
			hitTimeScale = diffVO.reaperHitTimeScale;
			speedVisibleNear = diffVO.reaperSpeedVisibleNear;
			speedVisibleFar = diffVO.reaperSpeedVisibleFar;
			speedHideFar = diffVO.reaperSpeedHideFar;
			VisibleDistance = diffVO.reaperVisibleDistance;
			VisiblePropDistance = diffVO.reaperVisiblePropDistance;
			visibleWaitTimeTotal = diffVO.reaperVisibleWaitTimeTotal;
			viewDistanceScale = diffVO.reaperViewDistanceScale;
			hasDiffVO = true;
		}else{
			hasDiffVO = false;
		}
	}

	public void HideReaper()
	{
		//set the distance too far
		Distance = VisibleDistance + 1f;
		
		//update reaper visible one last time
		UpdateReaperVisibility();
	}
	
	
	private void UpdateReaperVisibility()
	{
		if(reaperIsVisible)
		{
			// Hiding resets the wall and wait counters, so the next approach starts from zero.
			if(Distance > VisibleDistance)
			{
				//destroy the reaper
				reaper.Hide();
				reaperIsVisible = false;
				
				//empty out any player-reaper distance family
				player.DispatchReaperCloseDistanceEvent();
				player.flags.reaperCloseDistance = 0;
				player.flags.reaperCloseDistancePartial = 0;
				
				hitWall = false;
				hitWallCount = 0;
				visibleWaitTimeCurr = 0f;
				Instance.ShowItemProp(false);
			}
			else
			{
				if(Distance <= VisiblePropDistance){
					Instance.ShowItemProp(true);
				}
				else{
					Instance.ShowItemProp(false);
				}
			}
			
		}else{
			if( Distance <= VisibleDistance )
			{
				reaperIsVisible = true;
				reaper.Show();
				
				//empty out any partial distance
				player.flags.reaperCloseDistance = 0;
				player.flags.reaperCloseDistancePartial = 0;
			}
		}
	}
	
	public void ReaperMisses()
	{
		//set the distance away again
		Distance = VisibleDistance;
		
		//hide the reaper
		reaper.Hide();
	}
	
	private bool ShouldShowGrimmyRushPopup()
	{
		if( reaperPopupShown )
		{
			return false;
		}

	    return false;
	}
	 
	public void ShowItemProp( bool isShow ){
		if(isShow){
		}
	}
	
	private void ShowGrimmyRushPopup()
	{
		reaperPopupShown = true;
		
		PauseManager.Instance.SetPause( true );

	}
}

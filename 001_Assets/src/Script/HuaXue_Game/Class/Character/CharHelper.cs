/*
 * Singleton that builds and holds the local player avatar and exposes static accessors for it.
 * Initialize asks CharBuilder for a new player, caches its transform, flags and attributes, seeds
 * the travelled distance from the start site, and sets the ranking. Every static getter goes
 * through Instance, so the first call can find a CharHelper in the scene and build the player as a
 * side effect. Without an instance they return null, false, Vector3.zero or ActionCode.Tumbling.
 */
using UnityEngine;

public class CharHelper : MonoBehaviour {
    
    // ===========================================================================
    //      START OF utilities (boilerplate code)
    // ===========================================================================
    protected static bool setToNullAfterDestroy = true;
    // Static singleton property
    private static CharHelper instance;
    
    private static bool destroyed = true;
    private static bool initializedAtLeastOnce = false;
    private static bool needInitialization = true;
    
    /// <summary>
    /// Same singleton bookkeeping as in CharBuilder: Awake or the Instance getter registers the
    /// instance and runs Initialize once, and any OnDestroy clears the static state.
    /// </summary>
    protected bool Destroyed{ get{ return destroyed; } }
    
    public void Awake()
    {
        if( instance == null || destroyed )
        {
            instance = this;
            destroyed = false;
        }
        else
        if( instance != this )
        {
            Debug.LogError("Two instances of the same singleton '" + this + "'");
        }
        
        if( needInitialization ) {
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
        
        if( setToNullAfterDestroy )
            instance	=	null;
    }
    
    public static CharHelper Instance
    {
        get
        {
            if( instance == null || destroyed || needInitialization ) {
                if( instance == null || destroyed ) {
                    CharHelper inst = FindObjectOfType(typeof(CharHelper)) as CharHelper;
                    
                    if( inst != null ) {
                        instance = inst;
                        destroyed = false;
                    }
                }
                if( instance != null && !destroyed ) {
                    if( needInitialization ) {
                        needInitialization = false;
                        initializedAtLeastOnce = true;
                        instance.Initialize();
                    }
                }
                else {
                    if( !initializedAtLeastOnce )
                        Debug.LogError("Missing Singleton CharHelper");
                }
            }
            
            return instance;
        }
    }
    
    public static void Dispose()
    {
        if( instance != null && !destroyed )
        {
            Destroy(instance.gameObject);
            instance	=	null;
        }
    }
 
    public static bool IsInitialized() { return instance != null && !destroyed; }
    public static bool IsAvailable() { return IsInitialized() || FindObjectOfType(typeof(CharHelper)) != null; }
    
    // ==============================================================
    //               END  OF  boilerplate code
    // ==============================================================
    

    private Transform        playerTransform;
    
    private PlayerAvatar     playerAvatar;
    private AvatarFlags      avatarFlags;
    private AvatarAttributes avatarAttr;

    protected void Initialize()
    {
        playerAvatar                =   CharBuilder.Instance.BuildPlayer(null);
        // Inside Initialize, instance is already set and needInitialization already cleared, so
        // Instance returns this object without running Initialize again.
        playerTransform             =   Instance.playerAvatar.trans;
        avatarFlags                 =   Instance.playerAvatar.flags;
        avatarAttr                  =   playerAvatar.attributes;
        // The start site's z value seeds both the initial travelled distance and the first
        // increase.
        playerAvatar.SetTravelledInitDistance(playerAvatar.attributes.initSite.z);
        playerAvatar.IncreaseTravelledDistance(playerAvatar.attributes.initSite.z);
        playerAvatar.avatarInd      =   -1;
        playerAvatar.dataRoleVO     =   DataCenter.GetDataRole(GameDataManager.getVali(G_DataType.EQUIP_ROLE, false));
        avatarFlags.rankingCurr     =   0;
        // The total counts the player along with the ghosts, so 3 ghosts give a total of 4.
        avatarFlags.rankingTotal    =   LevelRoad.instance.GetGhostCount()+1;
    }

	/// <summary>
	/// BuildPlayer gets the current avatar and returns that same object after rebuilding its
	/// children, so playerAvatar keeps its identity.
	/// </summary>
	public void Rebuild()
	{
        playerAvatar.AvatarAccessoryChanged();
		playerAvatar = CharBuilder.Instance.BuildPlayer(playerAvatar);
	}
	
	public static Transform GetPlayerTransform()
	{
		if(Instance == null) return null;
		return Instance.playerTransform;
	}
	/// <summary>
	/// Keeps the last position read, so GetAvatarPosition still returns it once playerTransform is
	/// gone.
	/// </summary>
	private Vector3	lastReturnedPosition;
	public static Vector3 GetAvatarPosition()
	{
		CharHelper chr	=	CharHelper.Instance;
		if(!chr)		return Vector3.zero;
		
		if(chr.playerTransform)
			chr.lastReturnedPosition = chr.playerTransform.position;
		return chr.lastReturnedPosition;
	}
	
	public static PlayerAvatar GetAvatar()
	{
		if(Instance == null) return null;
		return Instance.playerAvatar;
	}
	
	public static AvatarFlags GetAvatarFlags()
	{
		if(Instance == null) return null;
		return Instance.avatarFlags;
	}
	
	public static AvatarAttributes GetAvatarAttributes()
	{
		if(Instance == null) return null;
		return Instance.avatarAttr;
	}
	
	public static bool GetAvatarAlive()
	{
        if(Instance == null) return false;
        return Instance.playerAvatar && Instance.playerAvatar.Alive;
	}
    
    /// <summary>
    /// Tumbling is the fallback when there is no instance or no avatar.
    /// </summary>
    public static ActionCode GetAvatarState()
    {
        if(Instance == null) return ActionCode.Tumbling;
        if(Instance.playerAvatar)
            return Instance.playerAvatar.avatarStateMachine.GetCurrentState();
        return ActionCode.Tumbling;
    }
    
    /// <summary>
    /// Reading this can trigger the lazy lookup and initialization, and so the building of the
    /// player.
    /// </summary>
    public static bool Available
    {
        get
        {
            return GetAvatar() != null;
        }
    }
}

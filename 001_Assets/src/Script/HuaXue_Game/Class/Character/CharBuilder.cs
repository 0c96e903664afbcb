/*
 * Builds the player, ghost and menu dummy avatars from prefabs loaded out of Resources, and also
 * acts as a singleton that is found and initialized lazily. Body, snowboard and weapon prefabs are
 * chosen by the prefab name in a DataCenter entry, for ids read from GameDataManager or passed in,
 * and are cached in prefabList. Each build instantiates a base object and parents a body under it.
 * PrepareAvatar, BuildSnowboard, BuildShadow and the related steps then copy bind points and
 * references from the AvatarBody onto the avatar. Clean strips the AvatarBody component last.
 * Scene prefabs come from a CharBuildRes on the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;


public class CharBuilder : MonoBehaviour {

    // ===========================================================================
    //      START OF utilities (boilerplate code)
    // ===========================================================================
    protected static bool setToNullAfterDestroy = true;
    // Static singleton property
    private static CharBuilder instance;
    
    /// <summary>
    /// Starts true so that the first Awake or the first Instance access registers an instance.
    /// </summary>
    private static bool destroyed = true;
    private static bool initializedAtLeastOnce = false;
    /// <summary>
    /// Stays true until Initialize has run for the current instance; OnDestroy sets it back so that
    /// the next instance initializes again.
    /// </summary>
    private static bool needInitialization = true;
    
    protected bool Destroyed{ get{ return destroyed; } }
    
    public void Awake()
    {
        // A CharBuilder claims the singleton only when none is registered or the registered one
        // was destroyed; a second live instance just logs an error and the first one stays
        // registered.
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
        
        // Initialize runs once per instance lifetime, triggered either here or by the Instance
        // getter, whichever comes first.
        if( needInitialization ) {
            needInitialization = false;
            initializedAtLeastOnce = true;
            Initialize();
        }
    }
    
    protected void Destroy()
    {
    }
    
    /// <summary>
    /// Any CharBuilder that is destroyed resets the shared static flags, including one that never
    /// became the registered instance.
    /// </summary>
    public void OnDestroy()
    {
        Destroy();
        destroyed = true;
        needInitialization = true;
        
        if( setToNullAfterDestroy )
            instance	=	null;
    }
    
    public static CharBuilder Instance
    {
        get
        {
            // When no live instance is initialized, the getter searches the scene with
            // FindObjectOfType, runs a pending Initialize, and logs a missing singleton only if
            // none was ever initialized; it can still return null.
            if( instance == null || destroyed || needInitialization ) {
                if( instance == null || destroyed ) {
                    CharBuilder inst = FindObjectOfType(typeof(CharBuilder)) as CharBuilder;
                    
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
                        Debug.LogError("Missing Singleton CharBuilder");
                }
            }
            
            return instance;
        }
    }
    
    /// <summary>
    /// Unity's Destroy is deferred to the end of the frame, so instance is cleared now while
    /// destroyed stays false until OnDestroy runs.
    /// </summary>
    public static void Dispose()
    {
        if( instance != null && !destroyed )
        {
            Destroy(instance.gameObject);
            instance	=	null;
        }
    }
 
    public static bool IsInitialized() { return instance != null && !destroyed; }
    /// <summary>
    /// Also counts a CharBuilder that exists in the scene but is not yet registered; it neither
    /// registers nor initializes that object.
    /// </summary>
    public static bool IsAvailable() { return IsInitialized() || FindObjectOfType(typeof(CharBuilder)) != null; }
    
    // ==============================================================
    //               END  OF  boilerplate code
    // ==============================================================
    
    
    // Character related components
    public bool                         selfShadows                 =   true;
    public RuntimeAnimatorController    playerBodyController;

	/// <summary>
	/// Cache of every prefab loaded through GetPrefab, matched by object name; entries are only
	/// ever added.
	/// </summary>
	private List<Object>				prefabList					= new List<Object>();
	
	private CharBuildRes                charBuildRes;
	
    protected void Initialize()
    {

    }

	/// <summary>
	/// Looks up the CharBuildRes on this GameObject once and reuses it afterwards.
	/// </summary>
	private CharBuildRes GetBuildRes()
	{
		if(charBuildRes == null)
		{
			charBuildRes	=	GetComponent<CharBuildRes>();
		}
		return charBuildRes;
	}

	private Object GetCurrBody()
	{
		// The equipped role id selects a DataCenter role entry, and that entry's prefab field
		// names the body to load from the Body folder.
		int bodyId	=	GameDataManager.getVali(G_DataType.EQUIP_ROLE, false);
		return GetPrefab( "Body" , DataCenter.GetDataRole(bodyId).prefab);
	}

	private Object GetCurrBody(string nameStr)
	{
		return GetPrefab( "Body" , nameStr);
	}

	private Object GetCurrSnowboard()
	{
		int boardId = GameDataManager.getVali(G_DataType.EQUIP_BOARD, false);
		return GetPrefab( "Snowboard" , DataCenter.GetDataSnowboard(boardId).prefab);
	}

	private Object GetCurrSnowboard(string nameStr)
	{
		return GetPrefab("Snowboard" , nameStr);
	}

	private Object GetCurrWeapon()
	{
		int weaponId = GameDataManager.getVali(G_DataType.EQUIP_WEAPON, false);
		return GetPrefab( "Weapon" , DataCenter.GetDataWeapon(weaponId).prefab);
	}
	private Object GetCurrWeapon(string nameStr)
	{
		return GetPrefab( "Weapon" , nameStr);
	}

	/// <summary>
	/// The cache is matched by name only, not by pathType, so a Body and a Snowboard prefab with
	/// the same name resolve to whichever was loaded first. On a miss, for example pathType "Body"
	/// with nameStr "Rider", it loads "Character/Body/Rider". A failed load returns null and is not
	/// cached, so the next call tries the load again.
	/// </summary>
	private Object GetPrefab(string pathType, string nameStr)
	{
		Object switchObj = null;

		for (int i=0; i<prefabList.Count; ++i)
		{
			if (prefabList[i].name.Equals(nameStr))
			{
				switchObj = prefabList[i];
				break;
			}
		}
		if (!switchObj)
		{
			switchObj = Resources.Load("Character/" + pathType + "/"+ nameStr);
			if (switchObj)
				prefabList.Add(switchObj);
		}
		return switchObj;
	}

    /// <summary>
    /// Instantiates the shadow prefab under the body, copies the local transform of
    /// shadowBindPoint, and hands it to the avatar when one is given; the dummy path passes null.
    /// </summary>
    private GameObject BuildShadow(Avatar avatar, AvatarBody body)
    {
		GameObject s	=	 Instantiate(GetBuildRes().shadowPrefab) as GameObject;
        s.name = "Shadow";
        s.transform.parent = body.transform;
        s.renderer.castShadows = false;
        s.renderer.receiveShadows = selfShadows;
        // The shadow object is deactivated when QualityManager reports that shadows are on.
        if(QualityManager.HasShadows())
            s.SetActive(false);
        CopyTransform(body.shadowBindPoint, s.transform);
        if(avatar != null)
        {
            avatar.shadow   =   s;
            avatar.shadowFromPoint  =   body.shadowFromPoint;
        }
        return s;
    }

	/// <summary>
	/// The board becomes a sibling of the snowboard bind point: it takes the bind point's parent
	/// and copies its local position, scale and rotation, so it sits at the same pose without being
	/// parented to the bind point.
	/// </summary>
	public AvatarSnowboard BuildSnowboard(Avatar avatar, AvatarBody body, Object snowboardObj)
	{
		AvatarSnowboard	snowboard	=	BuildSnowboard( snowboardObj);
		snowboard.name	=	"Snowboard";
		snowboard.transform.parent				= 	body.snowboardBindPoint.parent;
		snowboard.transform.localPosition		=	body.snowboardBindPoint.localPosition;
		snowboard.transform.localScale			=	body.snowboardBindPoint.localScale;
		snowboard.transform.localRotation		=	body.snowboardBindPoint.transform.localRotation;
		// Assumes the snowboard prefab has an AvatarSnowboard with a mesh that carries a renderer.
		snowboard.mesh.renderer.receiveShadows	=	selfShadows;

		if(avatar != null)
		{
			avatar.avatarSnowboardTransform	=	snowboard.transform;
		}
		return snowboard;
	}

	/// <summary>
	/// Resolves the prefab name from the snowboard data and returns the AvatarSnowboard component
	/// of the new instance; the board is left unplaced.
	/// </summary>
	public AvatarSnowboard BuildSnowboard(int snowboardId)
	{
		AvatarSnowboard snowboard	= ((GameObject) Instantiate(GetCurrSnowboard(DataCenter.GetDataSnowboard(snowboardId).prefab))).GetComponent<AvatarSnowboard>();	
		return snowboard;
	}

	public AvatarSnowboard BuildSnowboard(Object obj)
	{
		AvatarSnowboard snowboard	= ((GameObject) Instantiate(obj)).GetComponent<AvatarSnowboard>();	
		return snowboard;
	}

    /// <summary>
    /// The position is set in world space before parenting, and assigning transform.parent keeps
    /// the world position. The hanging point's local offset therefore depends on where the avatar
    /// stands at build time.
    /// </summary>
    public void BuildHangingPoint(Avatar avatar)
    {
        GameObject	go	=	new GameObject();
        go.name     =    "HangingPoint";
        go.transform.position   =   new Vector3(0, 1, 0);
        go.transform.parent     =   avatar.transform;
        avatar.FlyingHangingTransform = go.transform;
    }
    
    /// <summary>
    /// Builds nothing when fxContainerPrefab is null, which CharBuildRes arranges outside STANDARD
    /// quality. Otherwise the container sits at the snowboard's origin and is linked both ways with
    /// the avatar.
    /// </summary>
    public void BuildAvatarEffects(PlayerAvatar avatar, AvatarSnowboard snowboard)
    {
        if(GetBuildRes().fxContainerPrefab)
        {
            GameObject insance  =   Instantiate(GetBuildRes().fxContainerPrefab) as GameObject;
            insance.transform.parent    =   snowboard.transform;
            insance.transform.localPosition =   Vector3.zero;
            insance.transform.localRotation =   Quaternion.identity;
            insance.name    =   "fxContainer";
            
            PlayerAvatarEffects  fxContainer = insance.GetComponent<PlayerAvatarEffects>();
            if(fxContainer)
            {
                avatar.fxContainer  =   fxContainer;
                fxContainer.avatar  =   avatar;
            }
         }
    }

	/// <summary>
	/// Reuses previousPlayer when one is given, after returning its externally attached objects and
	/// clearing its children; otherwise it creates a new avatar from playerBasePrefab. Either way a
	/// fresh body, snowboard, shadow, hanging point and effects are built under it.
	/// </summary>
	public PlayerAvatar BuildPlayer(PlayerAvatar previousPlayer)
	{
        print("BuildPlayer ");
		PlayerAvatar	avatar	=	null;
	    if(previousPlayer)
	    {
	        previousPlayer.ReturnExternallyAttachedGameObjects();
	        avatar = previousPlayer;
	        // Destroy is deferred, so the children are still in place while this loop runs and the
	        // indices stay valid.
	        for(int i=0; i<avatar.transform.childCount; ++i)
	            Destroy(avatar.transform.GetChild(i).gameObject);
	        // Detaching right away takes the doomed children out of the hierarchy now, so lookups
	        // later in this build do not find them before they are actually destroyed.
	        avatar.transform.DetachChildren();
	    }
	    else
	    {
	       avatar = ((GameObject) Instantiate(GetBuildRes().playerBasePrefab)).GetComponent<PlayerAvatar>();
	    }

		avatar.transform.localPosition	=	Vector3.zero;
		avatar.transform.localRotation	=	Quaternion.identity;
		avatar.name	=	"Player";
		

		// The body prefab comes from the equipped role id, through GetCurrBody.
		AvatarBody	body	=	((GameObject) Instantiate(GetCurrBody())).GetComponent<AvatarBody>();
		body.name	=	"Body";
		body.transform.parent				=	avatar.transform;
		// The body is offset by its own bodyOffsetVec rather than placed at the avatar origin.
		body.transform.localPosition		=	body.bodyOffsetVec;

		body.gameObject.GetComponent<Animator>().runtimeAnimatorController = playerBodyController;
		
		avatar.weaponRightParent			=	body.weaponRightParent;
		avatar.InitWeapon();
		avatar.InitAttackAction();
		
		PrepareAvatar(avatar, body);
		AvatarSnowboard	snowboard			=	BuildSnowboard(avatar, body, GetCurrSnowboard());
		BuildShadow(avatar, body);
        BuildHangingPoint(avatar);
        // Must follow BuildSnowboard because the effects container is parented to the snowboard it
        // returns.
        BuildAvatarEffects(avatar, snowboard);

		BuildPlayerAvatarOther (avatar, body);
		body.gameObject.SetActive(true);

		avatar.tag		=	"Player";
		avatar.gameObject.layer	=	12;
		avatar.Initialize();

		// Runs last because every step above reads bind points and references from the AvatarBody
		// component that Clean removes.
		Clean(body);
		return avatar;
	}

	/// <summary>
	/// Always creates a new ghost from ghostBasePrefab. Body, snowboard and weapon come from the
	/// ids passed in, not from the equipped items. Unlike BuildPlayer, it builds no effects
	/// container and assigns no animator controller.
	/// </summary>
	public GhostAvatar BuildGhost( RoadGhostBuildVO ghostBuildVO,int avatarId, int snowboarId, int weaponId )
	{
        print("BuildGhost " + avatarId+"_" + snowboarId);
		
		GhostAvatar	ghost	=	((GameObject) Instantiate(GetBuildRes().ghostBasePrefab)).GetComponent<GhostAvatar>();
		ghost.transform.localPosition	=	Vector3.zero;
		ghost.transform.localRotation	=	Quaternion.identity;
		ghost.InitRoadGhostBuildVO(ghostBuildVO);
		
		Object	bodyPrefab	=	GetCurrBody(DataCenter.GetDataRole(avatarId).prefab);
		AvatarBody body	=	((GameObject) Instantiate(bodyPrefab)).GetComponent<AvatarBody>();
		body.name		=	"Body";
		body.transform.parent				=	ghost.transform;
		body.transform.localPosition		=	body.bodyOffsetVec;
		
		// The weapon is parented to the body's right-hand weapon parent and placed by its level
		// data.
		ghost.weapon = BuildWeapon(weaponId,body.weaponRightParent);
		
		PrepareAvatar(ghost, body);
		AvatarSnowboard	snowboard			=	BuildSnowboard(
			ghost,
			body,
			GetCurrSnowboard( DataCenter.GetDataSnowboard(snowboarId).prefab));
		BuildShadow(ghost, body);
		BuildHangingPoint(ghost);
		BuildPlayerAvatarOther (ghost, body);
		body.gameObject.SetActive(true);
		ghost.Initialize();

		Clean(body);
		return ghost;
	}
	
	//Build weapon even if we do not own a weapon
	public Transform BuildWeapon()
	{
		int currWeaponId	=	GameDataManager.getVali(G_DataType.EQUIP_WEAPON, false);
		if(currWeaponId != 0)
		{
			return BuildWeapon(currWeaponId);
		}
		return null;
	}

	/// <summary>
	/// The parent is set before the local rotation, scale and position, so the level-specific
	/// values from DataWeaponLevelVO are relative to parentTr. The level comes from DataItemCenter
	/// for the same id.
	/// </summary>
	public Transform BuildWeapon(int weaponId, Transform parentTr)
    {
        string nameStr  =   DataCenter.GetDataWeapon(weaponId).prefab;
        Transform   tf  =   BuildWeapon(GetCurrWeapon(nameStr));
        tf.parent       =   parentTr;
        int itemLevel   =   DataItemCenter.GetItemLevel(weaponId);
        DataWeaponLevelVO datavo    =   DataCenter.GetDataWeaponLevel(weaponId,itemLevel);
        tf.localRotation    =   datavo.GetWeaponRotate();
        tf.localScale       =   datavo.GetWeaponScale();
        tf.localPosition    =   datavo.GetWeaponPosition();
        return tf;
    }

    /// <summary>
    /// Same as the overload above, except the local values are applied while the weapon has no
    /// parent.
    /// </summary>
    public Transform BuildWeapon(int weaponId)
    {
        string nameStr  =   DataCenter.GetDataWeapon(weaponId).prefab;
        Transform   tf  =   BuildWeapon(GetCurrWeapon(nameStr));
        int itemLevel   =   DataItemCenter.GetItemLevel(weaponId);
        DataWeaponLevelVO datavo    =   DataCenter.GetDataWeaponLevel(weaponId,itemLevel);
        tf.localRotation    =   datavo.GetWeaponRotate();
        tf.localScale       =   datavo.GetWeaponScale();
        tf.localPosition    =   datavo.GetWeaponPosition();
        return tf;
    }
    
	public Transform BuildWeapon(Object obj)
	{
		return ((GameObject) Instantiate(obj)).transform;
	}
	
	/// <summary>
	/// Copies the warp bolt prefab, the body GameObject and the skeleton root onto the avatar.
	/// </summary>
	protected void 		PrepareAvatar(Avatar avatar, AvatarBody body)
	{
		avatar.warpBoltPrefab				=	GetBuildRes().warpBoltPrefab;
		avatar.avatarGameObject				=	body.gameObject;
		avatar.avatarSkeletonRootTransform	=	body.bodySkeleton;
	}


    protected enum DummyPlayerType  { Introduction, MainMenu }

    /// <summary>
    /// Always returns null.
    /// </summary>
    public PlayerDummy BuildIntroductionPlayer()
    {
        return null;
    }

	/// <summary>
	/// Builds a menu dummy from body and board prefab names; the single-argument overload leaves
	/// out the board.
	/// </summary>
	public PlayerDummy BuildMainMenuPlayer(string bodyStr, string boardStr)
	{
        return BuildDummyPlayer(GetCurrBody(bodyStr), GetCurrSnowboard(boardStr));
	}

	public PlayerDummy BuildMainMenuPlayer(string bodyStr)
	{
        return BuildDummyPlayer(GetCurrBody(bodyStr), null);
	}
	
    /// <summary>
    /// The dummy's body sits at zero offset instead of bodyOffsetVec, and the dummy uses the
    /// left-hand weapon parent. BuildShadow gets a null avatar here, so the shadow fields are
    /// copied onto the dummy by hand. The scarf conflict list is copied into a new List instead of
    /// being shared.
    /// </summary>
    protected PlayerDummy BuildDummyPlayer(Object bodyPrefab, Object boardPrefab)
    {
        GameObject	def	=	new GameObject("Dummy Player");
        PlayerDummy	dum	=	def.AddComponent<PlayerDummy>();
        
        AvatarBody body				=	((GameObject) Instantiate(bodyPrefab)).GetComponent<AvatarBody>();
        body.name					=	"Body";
        body.transform.parent		=	dum.transform;
        body.transform.localPosition=	Vector3.zero;
        body.gameObject.GetComponent<Animator>().runtimeAnimatorController = playerBodyController;
        
        if (boardPrefab != null)
        {
            AvatarSnowboard snowboard	=	BuildSnowboard(null, body, boardPrefab);
            dum.snowboard = snowboard != null ? snowboard.gameObject : null;
        }
        body.gameObject.SetActive(true);
        //	Weapon - Copy BoneAttachments
        dum.weaponParent =	body.weaponLeftParent;

        dum.shadow             =   BuildShadow(null, body);
        dum.shadowFromPoint    =   body.shadowFromPoint;

        if(body.scarf)
	        dum.scarf =	body.scarf.gameObject;

        dum.body				=	body.gameObject;
        dum.playerNameSubtext   =   body.bodySubtext;
        dum.scarfConflicted     =   new List<GameObject>();
        foreach(GameObject g in body.scarfConflictedObjects)
            dum.scarfConflicted.Add(g);

        // Destroys the body's bodyOffset GameObject before the AvatarBody component itself is
        // cleaned away.
        DestroyObject(body.bodyOffset.gameObject);
          
        Clean(body);
        return dum;
    }
    /// <summary>
    /// Lets the body run its own Clean, then destroys only the AvatarBody component; its GameObject
    /// stays.
    /// </summary>
    private void Clean(AvatarBody body)
    {
        body.Clean();
        DestroyObject(body);
    }
    private void BuildFxContainer()
    {
    }
    
    /// <summary>
    /// Enables the avatar's CharacterController and points AvatarAnimation at the body's Animator.
    /// Root motion is turned off, so animations do not move the transform. Both components must
    /// already exist on the avatar.
    /// </summary>
    private void BuildPlayerAvatarOther(Avatar avatar, AvatarBody body)
    {
        //	Controller
        CharacterController	controller		=	avatar.GetComponent<CharacterController>();

        controller.enabled  =   true;
		
		//	Animation
		AvatarAnimation	avatarAnimation		=	avatar.GetComponent<AvatarAnimation>();
        avatarAnimation.avatarAnimator =    body.GetComponent<Animator>();
		avatarAnimation.avatarAnimator.applyRootMotion	=	false;
	}
	
	
	// ==============================================================
	//       AVATAR BUILD UTILITIES
	// ==============================================================

	public void CopyTransform(Transform tSrc, Transform tDst)
	{
		// Copies local values only, so the result depends on tDst's parent.
		tDst.localPosition				=	tSrc.localPosition;
		tDst.localScale					=	tSrc.localScale;
		tDst.localRotation				=	tSrc.localRotation;
	}
	
	/// <summary>
	/// For a bone that ValidateBoneName accepts, returns the renderer of its first direct child
	/// that has a Renderer, a name containing "Mesh" and a tag other than "Gore"; otherwise it
	/// returns null.
	/// </summary>
	public Renderer ValidateBoneMesh(Transform bone)
	{
		string	boneName	=	ValidateBoneName(bone);
		if (boneName == null)
			return null;

		//Now that we know the bone is a valid one, we ensure it has a mesh
		for(int i=0; i<bone.childCount; ++i)
			if(bone.GetChild(i).gameObject.tag != "Gore" && bone.GetChild(i).gameObject.GetComponent<Renderer>() && bone.GetChild(i).gameObject.name.Contains("Mesh"))
				return bone.GetChild(i).gameObject.GetComponent<Renderer>();
		return null;
	}
	/// <summary>
	/// Accepts exactly two underscore-separated parts with the first being "Backom": "Backom_Head"
	/// gives "Head", while "Backom_L_Arm" (three parts) and "Head" (one part) give null.
	/// </summary>
	public string ValidateBoneName(Transform bone)
	{
		string	name	=	bone.name;
		string[] boneNames = name.Split('_');
		if(boneNames.Length == 2 && boneNames[0] == "Backom")
			return boneNames[1];
		return null;
	}

	/// <summary>
	/// The eight sign combinations of a box corner, used to scale bounds.size in TransformAABB.
	/// </summary>
	private static Vector3[] aabb = new Vector3[]
	{
		new Vector3(1, 1, 1),
		new Vector3(1, -1, -1),
		new Vector3(1, 1, -1),
		new Vector3(1, -1, 1),
		new Vector3(-1, 1, 1),
		new Vector3(-1, -1, -1),
		new Vector3(-1, 1, -1),
		new Vector3(-1, -1, 1)
	};
	/// <summary>
	/// Scales the full bounds size by each corner's signs, projects the result onto the container's
	/// right, up and forward axes, and keeps the largest absolute value per axis. For example, size
	/// (2,1,1) in a container turned 90 degrees about y gives (1,1,2).
	/// </summary>
	public Vector3 TransformAABB(GameObject container, Bounds bounds)
	{
		Vector3		max		=	Vector3.zero;
		foreach(Vector3 v in aabb)
		{
			Vector3	vt	=	Vector3.Scale (bounds.size, v);
			Vector3 vp	=	new Vector3(	Mathf.Abs(Vector3.Dot(vt, container.transform.right)),
											Mathf.Abs(Vector3.Dot(vt, container.transform.up)),
											Mathf.Abs(Vector3.Dot(vt, container.transform.forward))
										);
			max	=	Vector3.Max(max, vp);
		}
		return max;
	}
	
	/// <summary>
	/// Example: (-3, 2, 1) gives 3.
	/// </summary>
	public float GetMaxAbsComponent(Vector3 v)
	{
		return Mathf.Max(Mathf.Abs(v.x), Mathf.Max (Mathf.Abs(v.y), Mathf.Abs (v.z)));
	}

	/// <summary>
	/// Matches names case-insensitively and renames the match to the casing of boneName. The search
	/// includes go itself and, by default, only active transforms; it returns null when nothing
	/// matches.
	/// </summary>
	public Transform FindTransformRecursive(GameObject go, string boneName)
	{
		Transform[]	transforms	=	go.GetComponentsInChildren<Transform>();
		for(int i=0; i<transforms.Length; ++i)
		{
			string	name	=	transforms[i].name;
			if(string.Compare(boneName.ToLower(), name.ToLower()) == 0)
			{
				transforms[i].name = boneName;
				return transforms[i];
			}
		}
		
		return null;
	}
	/// <summary>
	/// Applies the layer to t and its whole subtree; a null transform does nothing.
	/// </summary>
	public void	SetLayerRecursively(Transform t, int layer)
	{
		if(t)
		{
			t.gameObject.layer	=	layer;
			for(int i=0; i<t.childCount; ++i)
				SetLayerRecursively(t.GetChild(i), layer);
		}
	}
}

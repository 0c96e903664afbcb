/*
 * Keeps one scene-wide pool of bomb objects built from prefabObj and checks live bombs against the
 * player each frame. The static Instance getter finds the component in the scene if Awake has not
 * registered it yet, and both paths run Initialize once until OnDestroy marks the singleton
 * destroyed again. CreatBomb reuses the last parked object or instantiates a new one and records
 * it as active. ReturnBomb parks an object under the pool and deactivates it, leaving removal from
 * the active list to its caller. Update returns open bombs whose CheckPlayer reports true while
 * the player is alive and not starting.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBombPool : MonoBehaviour
{
    /// <summary>
    /// When true, OnDestroy clears the static reference, so the next Instance access searches the
    /// scene again.
    /// </summary>
    protected static bool setToNullAfterDestroy = true;
    protected bool Destroyed
    {
        get { return destroyed; }
    }

    #region Singleton Code
    private static ItemBombPool instance;
    private static bool destroyed = true;
    private static bool initializedAtLeastOnce = false;
    /// <summary>
    /// OnDestroy sets this back to true, so a replacement object is initialized again on its Awake
    /// or on the next Instance access.
    /// </summary>
    private static bool needInitialization = true;

    public void Awake()
    {
        if (instance == null || destroyed)
        {
            instance = this;
            destroyed = false;
        }
        else if (instance != this)
        {
            // The second object stays alive but is never stored; Instance keeps returning the
            // first registered one.
            Debug.LogError("Two instances of the same singleton '" + this + "'");
        }
        if (needInitialization)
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
        if (setToNullAfterDestroy) instance = null;
    }
    public static ItemBombPool Instance
    {
        get
        {
            if (instance == null || destroyed || needInitialization)
            {
                if (instance == null || destroyed)
                {
                    ItemBombPool tmp = (ItemBombPool)FindObjectOfType(typeof(ItemBombPool));
                    if (tmp != null)
                    {
                        instance = tmp;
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
                    // Logs only if no instance was ever initialized; after a teardown a missing
                    // pool returns null silently.
                    if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton ItemBombPool");
                }
            }
            return instance;
        }
    }
    public static void Dispose()
    {
        if (instance != null && !destroyed)
        {
            // Destroy here resolves to UnityEngine.Object.Destroy, not the parameterless instance
            // method; the static flags are updated when OnDestroy later runs.
            Destroy(instance.gameObject);
            instance = null;
        }
    }
    public static bool IsInitialized()
    {
        return ((instance != null) && !destroyed);
    }
    public static bool IsAvailable()
    {
        // Counts a scene object as available even before its Awake has registered it.
        return IsInitialized() || (FindObjectOfType(typeof(ItemBombPool)) != null);
    }
    #endregion

    public GameObject prefabObj;
    List<GameObject> bombBackupList = new List<GameObject>();
    List<NpcItemBomb> bombActiveList = new List<NpcItemBomb>();

    public NpcItemBomb CreatBomb(Transform tr)
    {
        NpcItemBomb npcBomb = CreatBomb();
        npcBomb.transform.parent = tr;
        npcBomb.transform.localPosition = Vector3.zero;
        npcBomb.transform.localRotation = Quaternion.identity;
        npcBomb.transform.localScale = Vector3.one;
        return npcBomb;
    }
    public NpcItemBomb CreatBomb()
    {
        GameObject tmpGo = null;
        if (bombBackupList.Count> 0)
        {
            // Takes from the end of the list so removal does not shift the other elements.
            tmpGo = bombBackupList[bombBackupList.Count - 1];
            bombBackupList.RemoveAt(bombBackupList.Count - 1);
            tmpGo.SetActive(true);
        }
        else
        {
            tmpGo = (GameObject)GameObject.Instantiate(prefabObj);
        }
        NpcItemBomb npcItemBomb = tmpGo.GetComponent<NpcItemBomb>();
        // isOpen starts false on every handout, so Update ignores the bomb until something opens
        // it.
        npcItemBomb.isOpen = false;
        bombActiveList.Add(npcItemBomb);
        return npcItemBomb;
    }

    public void ReturnBomb(NpcItemBomb item)
    {
        // The caller must also remove the bomb from bombActiveList, as Reset and Update do;
        // otherwise it stays tracked while parked.
        item.transform.parent = transform;
        bombBackupList.Add(item.gameObject);
        item.gameObject.SetActive(false);
    }

    public void Reset()
    {
        while (bombActiveList.Count >0)
        {
            NpcItemBomb tmpItem = bombActiveList[bombActiveList.Count - 1];
            ReturnBomb(tmpItem);
            bombActiveList.RemoveAt(bombActiveList.Count - 1);
        }
    }

    private void Update()
    {
        if (PauseManager.Pause)
        {
            return;
        }
        PlayerAvatar player = CharHelper.GetAvatar();
        if (player && player.Alive)
        {
            UpdateBomb();
            // UpdateBomb still runs during the Start state; only the player checks are skipped.
            if (player.avatarStateMachine.GetCurrentState()== ActionCode.Start)
            {
                return;
            }
            float pathDistance = player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute;
            // Iterates backwards so RemoveAt(i) does not skip the next element.
            for (int i = bombActiveList.Count - 1; i >= 0; i--)
            {
                NpcItemBomb item = bombActiveList[i];
                if (item.isOpen && item.CheckPlayer(player, pathDistance))
                {
                    bombActiveList.RemoveAt(i);
                    ReturnBomb(item);
                    continue;
                }
            }
        }
    }
    private void UpdateBomb()
    {

    }

    public bool AllowCreatBomb()
    {
        return true;
    }
}

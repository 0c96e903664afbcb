/*
 * Preallocates NPC avatars and lends them out by type. On first initialization each NPCPrefabsVO
 * entry is instantiated count times under this object, given a random icon material, deactivated
 * and added to one shared list. GetNpcAvatar takes the first idle avatar of a type and activates
 * it, and ReturnNpc resets, hides and re-adds one. The singleton code works like NpcManager's, so
 * Initialize runs once per lifetime from Awake or Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class NpcPool : MonoBehaviour
{
    #region PoolList

    /// <summary>
    /// Holds only idle, inactive avatars; a lent avatar is absent from it until ReturnNpc adds it
    /// back.
    /// </summary>
    private List<NpcAvatar> pool = new List<NpcAvatar>();

    #endregion

    #region Singleton pattern

    protected static bool setToNullAfterDestroy = true;

    private static bool destroyed = true;
    private static bool initializedAtLeastOnce = false;
    private static bool needInitialization = true;
    protected bool Destroyed
    {
        get{ return destroyed; }
    }


    // Setup default instance
    private static NpcPool instance;

    /** Setup instance */
    public void Awake()
    {
        if (instance == null || destroyed)
        {
            instance = this;
            destroyed = false;
        }
        else if (instance != this)
            if (instance != this) Debug.LogError("Two instances of the same singleton '" + this + "'");

        // Prefabs are instantiated here when the pool wakes, unless an earlier Instance access
        // already did it.
        if (needInitialization)
        {
            needInitialization = false;
            initializedAtLeastOnce = true;
            Initialize();
        }
    }


    /** Tear things down when destroyed */
    protected void Destroy() { }

    /** Make sure singleton gets destroyed */
    public void OnDestroy()
    {
        Destroy();
        destroyed = true;
        needInitialization = true;
        if (setToNullAfterDestroy) instance = null;
    }

    /** Return instance handle for this singleton */
    public static NpcPool Instance
    {
        get
        {
            if (instance == null || destroyed || needInitialization)
            {
                if (instance == null || destroyed)
                {
                    NpcPool instanceHandle = FindObjectOfType(typeof(NpcPool)) as NpcPool;
                    if (instanceHandle != null)
                    {
                        instance = instanceHandle;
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
                    if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton NpcPool");
                }
            }

            return instance;
        }
    }

    /** Dispose of singleton */
    public static void Dispose()
    {
        if (instance != null && !destroyed)
        {
            GameObject.Destroy(instance.gameObject);
            instance = null;
        }
    }

    /** Test if singleton is created and ready for use */
    public static bool IsInitialized()
    {
        return instance != null && !destroyed;
    }

    public static bool IsAvailable()
    {
        return IsInitialized() || FindObjectOfType(typeof(NpcPool)) != null;
    }

    #endregion

    public NPCPrefabsVO[] npcPrefabs;
    public Material[] iconArr;

    /// <summary>
    /// Creates as many avatars as the counts sum to; counts 3 and 2 give five, and the second
    /// entry's copies get _1_0 and _1_1 appended to Unity's clone name.
    /// </summary>
    protected void Initialize()
    {
        #region AddNew

        for (int i = 0; i < npcPrefabs.Length; i++)
        {

            NPCPrefabsVO vo = npcPrefabs[i];

            for (int j = 0; j < vo.count; j++)
            {

                // The prefab root must carry an NpcAvatar component, since the result is used
                // without a null check.
                NpcAvatar npc = ((GameObject)GameObject.Instantiate(vo.npcAvatar, Vector3.zero, Quaternion.identity)).GetComponent<NpcAvatar>();
                npc.gameObject.transform.parent = this.transform;

                npc.name = npc.name + "_" + i + "_" + j;
                npc.Initialize();
                SetIconTexture(npc);

                npc.gameObject.SetActive(false);
                pool.Add(npc);
            }
        }

        #endregion

    }

    #region SetTexture

    private List<Material> iconList = new List<Material>();
    private void SetIconTexture(NpcAvatar npcAvatar)
    {
        if (npcAvatar.iconRenderer != null)
        {

            // The list fills from iconArr on first use and is reused afterwards.
            if (iconList.Count == 0)
            {
                for (int i = 0; i < iconArr.Length; i++)
                {
                    iconList.Add(iconArr[i]);
                }
            }

            // sharedMaterial assigns the asset itself, so avatars given the same entry share one
            // material.
            npcAvatar.iconRenderer.sharedMaterial = iconList[UnityEngine.Random.Range(0, iconList.Count)];
        }
    }

    #endregion

    public void ReturnNpc(NpcAvatar npcAvatar)
    {
        // Appending to the end means the front-first search in GetNpcAvatar hands out longer-idle
        // avatars of a type before this one.
        npcAvatar.Reset(true, true);
        npcAvatar.gameObject.SetActive(false);
        pool.Add(npcAvatar);
    }

    /// <summary>
    /// Scans from the front for the first idle avatar of the type, with NPCNone meaning NPC0; a
    /// pool of NPC1, NPC0, NPC0 asked for NPCNone lends the one at index 1 and keeps NPC1, NPC0. An
    /// empty pool or no match gives null.
    /// </summary>
    public NpcAvatar GetNpcAvatar(NpcType type)
    {
        if (pool.Count == 0)
            return null;

        NpcAvatar npc = null;
        if (type == NpcType.NPCNone)
        {

            type = NpcType.NPC0;
        }

        for (int i = 0; i < pool.Count; i++)
        {

            if (pool[i].npcType == type)
            {
                npc = pool[i];
                break;
            }
        }

        if (npc != null)
        {

            pool.Remove(npc);
            npc.gameObject.SetActive(true);

            return npc;
        }

        return null;
    }
    private bool ShowNpcType(NpcType npcType)
    {

        return true;
    }

}

/// <summary>
/// One inspector row: the prefab to copy and how many copies Initialize creates; zero or less makes
/// none.
/// </summary>
[System.Serializable]
public class NPCPrefabsVO
{

    public GameObject npcAvatar;
    public int count;

}

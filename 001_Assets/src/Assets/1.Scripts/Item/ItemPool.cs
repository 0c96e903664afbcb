/*
 * Recycles BaseItem instances in one queue per item id, falling back to ItemFactory prefabs when a
 * queue is empty. GetInstance either dequeues and reactivates a parked instance or instantiates a
 * new one under the pool. In both cases it calls RemovedFromPool before returning the instance.
 * ReturnInstance records the return time, deactivates the object and enqueues it, creating the
 * queue on first use. The singleton code matches the other pools; its Initialize places the pool
 * at the origin with identity rotation and unit scale.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marked serializable so Unity can show and store the preInstantiationInfo entries on the pool
/// component.
/// </summary>
[System.Serializable]
public class ItemPoolPreInstantiationInfo
{
    public string itemId;
    public int amount;
}

public class ItemPool : MonoBehaviour
{
    protected static bool setToNullAfterDestroy = true;
    protected bool Destroyed
    {
        get { return destroyed; }
    }

    #region Singleton Code
    private static ItemPool instance;
    private static bool destroyed = true;
    private static bool initializedAtLeastOnce = false;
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
    public static ItemPool Instance
    {
        get
        {
            if (instance == null || destroyed || needInitialization)
            {
                if (instance == null || destroyed)
                {
                    ItemPool tmp = (ItemPool)FindObjectOfType(typeof(ItemPool));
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
                    if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton ItemPool");
                }
            }
            return instance;
        }
    }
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
        return ((instance != null) && !destroyed);
    }
    public static bool IsAvailable()
    {
        return IsInitialized() || (FindObjectOfType(typeof(ItemPool)) != null);
    }
    #endregion
    private Dictionary<string, Queue<BaseItem>> pool = new Dictionary<string, Queue<BaseItem>>();
    public ItemPoolPreInstantiationInfo[] preInstantiationInfo;
    private int totalPreinstantiatedItems;
    private bool preinstantiagingItems;

    protected void Initialize()
    {
        // Items are parented here and placed through localPosition, so keeping this transform at
        // the origin makes those local values equal world values.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
    public bool IsPreinstantiatingItems
    {
        get
        {
            return preinstantiagingItems;
        }
    }

    public void PreInstantiateUsingSegmentStats(SegmentsStats stats, int segmentsToInstantiate, int maxToPreinstantiate)
    {
        preinstantiagingItems = true;
        totalPreinstantiatedItems = 0;
        preinstantiagingItems = false;
    }

    /// <summary>
    /// 类似于Simple Factory Pattern
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="localPosition"></param>
    /// <param name="localRotation"></param>
    /// <param name="createNewIfPoolEmpty"></param>
    /// <returns></returns>
    public BaseItem GetInstance(string itemId, Vector3 localPosition, Quaternion localRotation, bool createNewIfPoolEmpty = true)
    {
        // A null or empty id yields null without touching the pool.
        if (string.IsNullOrEmpty(itemId)) return null;
        BaseItem instance = null;
        Queue<BaseItem> queue;
        // Queues remain in the dictionary once created, even when empty, so the Count check
        // decides between reuse and creation.
        if (pool.TryGetValue(itemId, out queue) && queue.Count > 0)
        {
            instance = queue.Dequeue();
            Transform transform = instance.trans;
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            instance.gameObject.SetActive(true);
        }
        else
        {
            // With createNewIfPoolEmpty false, an empty or missing queue returns null instead of
            // instantiating.
            if (!createNewIfPoolEmpty)
                return null;
            BaseItem prefab = ItemFactory.Instance.GetPrefabItem(itemId);
            if (prefab == null)
                return null;
            // A new instance is placed with world position and rotation and then parented, which
            // keeps its world pose; with the pool at the origin this matches the local values a
            // reused instance gets.
            instance = ((GameObject)Instantiate(prefab.gameObject, localPosition, localRotation)).GetComponent<BaseItem>();//会创建一个新的
            instance.transform.parent = this.transform;
        }
        // Runs for both reused and newly created instances.
        instance.RemovedFromPool();
        return instance;
    }

    public void ReturnInstance(BaseItem instance)
    {
        // The queue is first in, first out, so the instance returned earliest is the next one
        // reused.
        instance.time = Time.time;
        instance.gameObject.SetActive(false);
        Queue<BaseItem> queue;
        // The key is the instance's own itemId, so an item comes back to the queue for that id.
        if (!pool.TryGetValue(instance.itemId, out queue))
        {
            queue = new Queue<BaseItem>();
            pool.Add(instance.itemId, queue);
        }
        queue.Enqueue(instance);
    }

    public void Clear()
    {
        foreach (Queue<BaseItem> queue in pool.Values)
        {
            while (queue.Count > 0)
            {
                BaseItem instance = queue.Dequeue();
                // Skips entries whose GameObject was already destroyed elsewhere; Unity's
                // overloaded bool check treats those as false.
                if (instance.gameObject)
                    GameObject.Destroy(instance.gameObject);
            }
        }
        // Only parked instances are destroyed; items currently handed out are untouched and, once
        // returned, start a new queue.
        pool.Clear();
    }
}

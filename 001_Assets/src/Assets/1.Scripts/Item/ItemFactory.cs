/*
 * Maps item ids to prefab BaseItem components and builds configured item instances from them. The
 * id table is filled lazily on first use: in play mode from the level road's item list, in the
 * editor from the item prefab center. All the CreateItem overloads end in the full overload. It
 * takes an instance from ItemPool, then applies mirroring, editable transforms, scale, default and
 * then serialized parameters, optional random attributes, Init and the collider state, in that
 * order. The singleton code matches the other pools, with Initialize loading the table and Destroy
 * clearing it on teardown.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemFactory : MonoBehaviour
{
    protected static bool setToNullAfterDestroy = true;
    protected bool Destroyed
    {
        get { return destroyed; }
    }

    #region Singleton Code
    private static ItemFactory instance;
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
    /// <summary>
    /// Initialize only loads prefabs; the lookups also call InitPrefabs, so they work even if
    /// Initialize never ran.
    /// </summary>
    protected void Initialize()
    {
        InitPrefabs();
    }

    public void OnDestroy()
    {
        // Calls the instance Destroy below, which drops the prefab table so a new factory rebuilds
        // it.
        Destroy();
        destroyed = true;
        needInitialization = true;
        if (setToNullAfterDestroy) instance = null;
    }
    public static ItemFactory Instance
    {
        get
        {
            if (instance == null || destroyed || needInitialization)
            {
                if (instance == null || destroyed)
                {
                    ItemFactory tmp = (ItemFactory)FindObjectOfType(typeof(ItemFactory));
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
                    if (!initializedAtLeastOnce) Debug.LogError("Missing Singleton ItemFactory");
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
        return IsInitialized() || (FindObjectOfType(typeof(ItemFactory)) != null);
    }
    #endregion

    /// <summary>
    /// 来自ItemPrefabCenter中配置项
    /// </summary>
    private Dictionary<string, BaseItem> prefabsItem;

    #region ItemPrefabs
    private void InitPrefabs()
    {
        // Builds only once; reloading needs prefabsItem set back to null, which Destroy does.
        if (prefabsItem == null)
        {
            prefabsItem = new Dictionary<string, BaseItem>();
            if (Application.isPlaying)
            {
                AddPrefabItemFromLevlRoad();
            }
            else
            {
                AddPrefabItemFromCenter();
            }
        }
    }
    /// <summary>
    /// 从配置的Center中获取Item信息
    /// </summary>
    private void AddPrefabItemFromCenter()
    {
        ItemPrefabCenter itemCenter = ItemPrefabCenterEditor.GetItemCenter().GetComponent<ItemPrefabCenter>();
        AddPrefaItem(itemCenter.prefabList);
    }
    /// <summary>
    /// 从LevelRoad中获取BaseItem
    /// </summary>
    private void AddPrefabItemFromLevlRoad()
    {
        AddPrefaItem(LevelRoad.instance.GetItemData());
    }
    /// <summary>
    /// 把配置的prefab的Item添加到prefabsItem里
    /// </summary>
    private void AddPrefaItem(GameObject[] prefabList)
    {
        for (int i = 0; i < prefabList.Length; i++)
        {
            BaseItem baseItem = prefabList[i].GetComponent<BaseItem>();
            // Dictionary.Add throws on a repeated itemId, and a prefab without a BaseItem fails
            // with a null reference here, so every entry needs a BaseItem with a unique id.
            prefabsItem.Add(baseItem.itemId, baseItem);
        }
    }
    /// <summary>
    /// 获取某个itemId的物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public BaseItem GetPrefabItem(string itemId)
    {
        // Builds the table on demand; a null, empty or unknown id returns null rather than
        // throwing.
        InitPrefabs();
        BaseItem prefabItem;
        if (prefabsItem != null && !string.IsNullOrEmpty(itemId) && prefabsItem.TryGetValue(itemId, out prefabItem))
        {
            return prefabItem;
        }
        return null;
    }
 
    protected void Destroy()
    {
        if (prefabsItem != null)
        {
            prefabsItem.Clear();
            prefabsItem = null;
        }
    }
    #endregion
    #region Create Item
    public BaseItem CreateItem(ItemReference itemReference, TrackChunk parentChunk, TrackChunkBehavior parentChunkBehavior)
    {
        Vector3 localPosition;
        Quaternion localRotation;
        // The chunk-relative pose is converted to global values; the pool then writes them as
        // local position, which matches because ItemPool keeps its own transform at the origin.
        parentChunk.GetPositionAndRotationFromItemReference(itemReference, out localPosition, out localRotation);
        localPosition = parentChunk.TransformLocalPositionToGlobal(localPosition);
        localRotation = parentChunk.TransformLocalRotationToGlobal(localRotation);

        BaseItem item = CreateItem(itemReference.itemId, localPosition, localRotation, itemReference.scale,
        itemReference.disableColliders, itemReference.parameters, itemReference.editableTransforms, true);
        if (item != null)
        {
            // Rail items get extra setup only when the reference is the rail-specific subclass;
            // other pairings are returned as they are.
            if (item is RailBase && itemReference is SegmentItemReferenceRail)
                (item as RailBase).InitRail((SegmentItemReferenceRail)itemReference);
        }
        return item;
    }
    /// <param name="itemId"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <param name="disableColliders"></param>
    /// <returns></returns>
    public BaseItem CreateItem(string itemId, Vector3 position, Quaternion rotation, Vector3 scale, bool disableColliders)
    {
        // Passes null parameters and editable transforms, so only prefab defaults apply, and
        // allows a new instance when the pool is empty.
        return CreateItem(itemId, position, rotation, scale, disableColliders, null, null, true, null);
    }
    /// <summary>
    /// 创建一个碰撞体打开的Item (生成器、NPC携带的物品)
    /// </summary>
    public BaseItem CreateItem(string itemId, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        return CreateItem(itemId, position, rotation, scale, false);
    }
    /// <summary>
    /// 真实地创建一个Item
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    /// <param name="scale"></param>
    /// <param name="disableColliders"></param>
    /// <param name="parameters"></param>
    /// <param name="editableTransforms"></param>
    /// <param name="createNewIfPoolEmpty"></param>
    /// <param name="rndAttributes"></param>
    /// <returns></returns>
    public BaseItem CreateItem(string itemId, Vector3 position, Quaternion rotation, Vector3 scale,
        bool disableColliders, string parameters, ItemReferenceEditableTransform[] editableTransforms, bool createNewIfPoolEmpty = true,
        DortanorRandom rndAttributes = null)
    {
        //在ItemPool中获取
        BaseItem instance = ItemPool.Instance.GetInstance(itemId, position, rotation, createNewIfPoolEmpty);
        if (instance != null)
        {
            // For symmetric items, a scale whose x sign is the opposite of both y and z gets x
            // negated: (-1, 1, 1) becomes (1, 1, 1) and (1, -1, -1) becomes (-1, -1, -1).
            if (instance.symmetric && ((scale.x < 0 && scale.y > 0 && scale.z > 0) || (scale.x > 0 && scale.y < 0 && scale.z < 0)))
            {
                scale.x = -scale.x;
            }
            instance.LoadEditableTransforms(editableTransforms);

            // A perfectly uniform scale gets y nudged by 0.0001, e.g. (2, 2, 2) becomes (2,
            // 2.0001, 2), so the applied scale is never exactly uniform.
            if (scale.x == scale.y &&
                      scale.x == scale.z)
            {
                scale.y = scale.y + 0.0001f;
            }
            instance.trans.localScale = scale;//配置缩放比
            // Defaults are loaded before the decoded parameter string is applied, so the string's
            // values win wherever both set a field.
            instance.LoadDefaultParameters();
            if (!string.IsNullOrEmpty(parameters))
                DataSerializer.Deserialize(instance, StringUtil.DecodeFrom64ToByteArray(parameters));//配置部分参数
            if (rndAttributes != null)
                instance.RandomizeAttributes(rndAttributes);
            // Init is called only after scale, parameters and attributes are in place, so it works
            // on the configured values.
            instance.Init();
            if (disableColliders)
                instance.DisableColliders();
            else
                instance.EnableColliders();
        }

        return instance;
    }
    public ItemType GetItemType(string itemId)
    {
        InitPrefabs();
        BaseItem prefabItem;
        if (prefabsItem != null && !string.IsNullOrEmpty(itemId) && prefabsItem.TryGetValue(itemId, out prefabItem))
            return prefabItem.itemType;
        return ItemType.Undefined;
    }
    public bool GetItemIsBigObject(string itemId)
    {
        InitPrefabs();
        BaseItem prefabItem;
        // Reads the table through Instance rather than this object; both name the same dictionary
        // while this component is the registered singleton.
        if (prefabsItem != null && !string.IsNullOrEmpty(itemId) && Instance.prefabsItem.TryGetValue(itemId, out prefabItem))
            return prefabItem.bigObject;

        return false;
    }
    #endregion
    // 为了编辑器获取默认值
    public string GetItemDefaultParameters(string itemId)
    {
        // Stays empty for unknown ids and for prefabs whose copy has no BaseItem.
        string parameters = "";
        BaseItem prefabItem = GetPrefabItem(itemId);
        if (prefabItem != null)
        {
            // A temporary copy takes the LoadDefaultParameters call, so the prefab itself is left
            // as it is; finally destroys the copy even if serialization throws.
            GameObject go = ((GameObject)GameObject.Instantiate(prefabItem.gameObject));
            try
            {
                BaseItem tmp = go.GetComponent<BaseItem>();
                if (tmp)
                {
                    tmp.LoadDefaultParameters();
                    parameters = StringUtil.EncodeTo64(DataSerializer.Serialize(tmp));
                }
            }
            finally
            {
                DestroyImmediate(go);
            }
        }
        return parameters;
    }
}

/*
 * Edit-mode component that shows an array of serializable items as child GameObjects, one proxy
 * per element, named by index. CreateProxyGameObjects builds the children from an array, and
 * SaveProxyGameObjects reads them back in index order. Update watches for proxies added or removed
 * by hand. When that happens it renumbers them and saves them into the nearest
 * DataSerializableBehavior ancestor. Each public entry point first rebuilds the factory from its
 * stored type name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class DataSerializableArrayBehavior : MonoBehaviour
{
    /// <summary>
    /// The proxies seen on the last edit-mode Update; comparing this list with the current children
    /// detects additions and removals.
    /// </summary>
    public List<DataSerializableBehavior> knownChilds = new List<DataSerializableBehavior>();
    public IDataSerializableFactory factory;
    /// <summary>
    /// Full type name of the factory, from which UpdateFactory rebuilds the factory when the
    /// factory field is null.
    /// </summary>
    public string factoryReflectionType = "";

    /// <summary>
    /// Scratch list shared by all instances, cleared at the start of each Update and only valid
    /// within that call.
    /// </summary>
    static List<DataSerializableBehavior> existingChilds = new List<DataSerializableBehavior>();

    public void UpdateData()
    {
        UpdateFactory();
    }

    void UpdateFactory()
    {
        if (factory == null && !string.IsNullOrEmpty(factoryReflectionType))
        {
            // Type.GetType with a name that is not assembly-qualified finds only types in the
            // calling assembly or the core library. The type needs a public parameterless
            // constructor.
            Type t = Type.GetType(factoryReflectionType);
            if (t != null) factory = (IDataSerializableFactory)t.GetConstructor(Type.EmptyTypes).Invoke(null);
        }
    }

    public static DataSerializableArrayBehavior CreateDataSerializableArray(Transform parentTransform, IDataSerializableFactory factory, string name)
    {
        // The new child gets an identity local transform, which Update then keeps in edit mode.
        GameObject nobj = new GameObject(name);
        nobj.transform.parent = parentTransform;
        nobj.transform.localPosition = Vector3.zero;
        nobj.transform.localScale = Vector3.one;
        nobj.transform.localRotation = Quaternion.identity;

        DataSerializableArrayBehavior b = nobj.AddComponent<DataSerializableArrayBehavior>();

        b.factory = factory;
        b.factoryReflectionType = factory.GetType().FullName;

        return b;
    }

    public DataSerializableProxyBehavior AddEmptyProxy()
    {
        UpdateData();

        // Renumbering first makes existing names contiguous. The new proxy's index is childCount,
        // so three children 0, 1 and 2 give index 3.
        RenameProxyGameObjects();

        if (factory != null)
        {
            IDataSerializable item = null;

            Dictionary<int, string> types = factory.GetTypes();
            
            // Only a factory with exactly one type gets an instance here; otherwise the proxy is
            // created with a null item.
            if (types.Count == 1)
            {
                item =factory.GetInstance(new List<int>(types.Keys)[0]);
            }
            return DataSerializableProxyBehavior.CreateDataSerializableProxy(this.transform, item, factory, transform.childCount);
        }
        return null;
    }

    public void RenameProxyGameObjects()
    {
        DataSerializableProxyBehavior[] existing_childs = GetSortedProxies();

        for (int i = 0; i < existing_childs.Length; i++)
        {
            // Names become 0, 1, 2 and so on in sorted order, before UpdateName runs on each
            // proxy.
            existing_childs[i].name = i.ToString();
            existing_childs[i].UpdateName();
        }
    }

    public DataSerializableProxyBehavior[] GetSortedProxies()
    {
        List<DataSerializableProxyBehavior> proxyList =
            new List<DataSerializableProxyBehavior>();

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            DataSerializableProxyBehavior dataSerializableProxyBehavior = go.GetComponent<DataSerializableProxyBehavior>();
            if (dataSerializableProxyBehavior != null) proxyList.Add(dataSerializableProxyBehavior);

        }

        // List.Sort is not stable, so proxies with equal indexes can come out in any order.
        proxyList.Sort(ProxyObjectNameSorter);

        return proxyList.ToArray();
    }

    static int ProxyObjectNameSorter(DataSerializableProxyBehavior d1, DataSerializableProxyBehavior d2)
    {
        int index1, index2;

        // The index is the text before the first '-': "12-x" gives 12, and a name that does not
        // parse gives 0.
        if (!int.TryParse(d1.name.Split('-')[0], out index1)) index1 = 0;
        if (!int.TryParse(d2.name.Split('-')[0], out index2)) index2 = 0;

        if (index1 > index2) return 1;
        else if (index1 < index2) return -1;

        return 0;
    }

    public void CreateProxyGameObjects(Array array)
    {
        UpdateData();
        if (array != null && factory != null)
        {
            // All existing children are destroyed before rebuilding, so any manual edits are lost.
            RemoveProxyGameObjects();

            //create items from array
            for (int i = 0; i < array.Length; i++)
            {
                IDataSerializable item = (IDataSerializable)array.GetValue(i);
                // Null elements are skipped, but later proxies keep their array index, so the
                // numbering has gaps until the next rename.
                if (item == null) continue;

                DataSerializableProxyBehavior dataSerializableProxyBehavior = DataSerializableProxyBehavior.CreateDataSerializableProxy(this.transform, item, factory, i);
                DataSerializableBehavior.CreateProxyGameObjects(dataSerializableProxyBehavior.transform, item);
            }
        }
    }

    public void RemoveProxyGameObjects()
    {
        // Runs backwards because DestroyImmediate shrinks childCount at once.
        for (int i = transform.childCount - 1; i >= 0; i--) DestroyImmediate(transform.GetChild(i).gameObject);
    }

    public IDataSerializable[] SaveProxyGameObjects()
    {
        DataSerializableProxyBehavior[] existing_childs = GetSortedProxies();
        List<IDataSerializable> itemsList = new List<IDataSerializable>();

        for (int i = 0; i < existing_childs.Length; i++)
        {
            DataSerializableProxyBehavior dataSerializableProxyBehavior = existing_childs[i];
            // Init runs before the check, so dataSerializable is set up before it is read. Proxies
            // without data are left out of the result.
            dataSerializableProxyBehavior.Init();

            if (dataSerializableProxyBehavior.dataSerializable != null)
            {
                // Nested fields of each item are saved from that proxy's own children before the
                // item is collected.
                DataSerializableBehavior.SaveProxyGameObjects(dataSerializableProxyBehavior.transform, dataSerializableProxyBehavior.dataSerializable);
                itemsList.Add(dataSerializableProxyBehavior.dataSerializable);
            }
        }

        return itemsList.ToArray();
    }

    public DataSerializableBehavior GetParentDataSerializableBehavior() {
        for (Transform parent = this.transform.parent; parent != null; parent = parent.parent)
        {
            DataSerializableBehavior dsb = parent.GetComponent<DataSerializableBehavior>();
            // Returns the nearest ancestor DataSerializableBehavior, passing over proxy behaviors,
            // or null if there is none.
            if (dsb != null && !(dsb is DataSerializableProxyBehavior)) return dsb;
        }
        return null;
    }

    public void Update()
    {
        // Edit mode only: during play mode nothing is tracked or saved.
        if (Application.isPlaying) return;
        Transform t = this.transform;

        if (t.localPosition != Vector3.zero) t.localPosition = Vector3.zero;
        if (t.localScale != Vector3.one) t.localScale = Vector3.one;
        if (t.localRotation != Quaternion.identity) t.localRotation = Quaternion.identity;

        existingChilds.Clear();


        bool childAdded = false;
        bool childMissing = false;

        // Identify the children which exist
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject go = this.transform.GetChild(i).gameObject;
            DataSerializableProxyBehavior child = go.GetComponent<DataSerializableProxyBehavior>();

            if (child != null)
            {
                existingChilds.Add(child);

                if (knownChilds.IndexOf(child) < 0)
                {
                    knownChilds.Add(child);
                    childAdded = true;
                }
            }
        }

        // Identify the children which are missing
        for (int i = knownChilds.Count - 1; i >= 0; i--)
        {
            if (existingChilds.IndexOf(knownChilds[i]) < 0)
            {
                knownChilds.RemoveAt(i);
                childMissing = true;
            }
        }

        // The renaming and saving run only when the set of proxies changes, not on every editor
        // frame. Without a parent, neither renaming nor saving happens.
        if (childAdded || childMissing)
        {
            DataSerializableBehavior dataSerializableBehavior = GetParentDataSerializableBehavior();

            if (dataSerializableBehavior != null)
            {
                RenameProxyGameObjects();
                //update parent in serialize field
                dataSerializableBehavior.SaveProxyGameObjects();
                dataSerializableBehavior.UpdateEncodedDataThroughSerializedObject();
            }

            // Every known proxy then gets its own Update call, after any renaming.
            for (int i = 0; i < knownChilds.Count; i++) knownChilds[i].Update();

        }
    }
}

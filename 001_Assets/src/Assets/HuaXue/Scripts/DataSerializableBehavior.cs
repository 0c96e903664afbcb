/*
 * Keeps an IDataSerializable object on a GameObject and persists it as the string encodedData,
 * using the factory a subclass supplies. The object is decoded lazily by Init, which most
 * accessors call first, so it is available before Awake. In edit mode only, Update copies the
 * transform into same-named data fields and lets a custom behavior, chosen by the data's runtime
 * type, adjust the data. When either reports a change, Update re-encodes this behavior and its
 * nearest non-proxy ancestor. Array and non-inline fields can be mirrored as child GameObjects,
 * and SaveProxyGameObjects reads those children back into the data before each encoding.
 */
using System.Text;
using System.Reflection;
using UnityEngine;
using HuaXue;

public class DataSerializableBehavior : MonoBehaviour
{
    /// <summary>
    /// Persisted form of the data object. An empty string stands for no data, and LoadEncodedData
    /// then sets the object to null.
    /// </summary>
    [HideInInspector]
    public string encodedData = "";

    /// <summary>
    /// The data instance that the cached custom behavior was chosen for. Only its null-ness and
    /// runtime type are compared when deciding whether to choose again.
    /// </summary>
    private IDataSerializable lastCustomDataSerializableBehaviorData;
    /// <summary>
    /// Per-type helper from CustomDataSerializableBehaviorFactory. It can be null, and every caller
    /// checks for that before use.
    /// </summary>
    protected CustomDataSerializableBehavior lastCustomDataSerializableBehavior;

    /// <summary>
    /// Created lazily on the first re-encode and reused after that.
    /// </summary>
    private DataSerializableBehaviorEditor gameEditor;

    public virtual void Awake()
    {
        Init();
    }

    /// <summary>
    /// Unlike Init, this reloads unconditionally and replaces any object already held.
    /// SaveProxyGameObjects relies on this to pull each proxy's latest saved state.
    /// </summary>
    public void UpdateData()
    {
        LoadEncodedData(encodedData);
    }

    /// <summary>
    /// The base versions return null and ignore the setter, so a plain instance of this class never
    /// holds data. Subclasses override all three together.
    /// </summary>
    public virtual IDataSerializableFactory GetFactory()
    {
        return null;
    }

    public virtual IDataSerializable GetDataSerializable()
    {
        return null;
    }

    public virtual void SetDataSerializable(IDataSerializable dataSerializable)
    {
    }

    /// <summary>
    /// Decodes only while no object is held. If decoding yields null, every later call tries again.
    /// </summary>
    public void Init()
    {
        if (GetDataSerializable() == null)
            LoadEncodedData(encodedData);
    }

    /// <summary>
    /// With empty data or no factory, the object is cleared to null rather than left as it was.
    /// </summary>
    public void LoadEncodedData(string data)
    {
        IDataSerializableFactory factory = GetFactory();
        if (!string.IsNullOrEmpty(data) && factory != null)
            SetDataSerializable(DataSerializer.Deserialize(StringUtil.DecodeFrom64ToByteArray(data), factory));
        else
            SetDataSerializable(null);
    }

    /// <summary>
    /// Returns an empty string when there is nothing to encode, so a later LoadEncodedData
    /// round-trips it to null.
    /// </summary>
    public string SaveEncodedData()
    {
        IDataSerializableFactory factory = GetFactory();
        IDataSerializable gameData = GetDataSerializable();

        if (gameData != null && factory != null)
        {
            // Child proxies are written back first so that edits made on them are part of the
            // encoding.
            SaveProxyGameObjects(); // in case gameData is obtained through proxy
            return StringUtil.EncodeTo64(DataSerializer.Serialize(gameData, factory));
        }
        return "";
    }

    /// <summary>
    /// Goes through the editor helper with a freshly saved string instead of assigning encodedData
    /// directly.
    /// </summary>
    public void UpdateEncodedDataThroughSerializedObject()
    {
        if (gameEditor == null)
        {
            gameEditor = new DataSerializableBehaviorEditor();
        }
        gameEditor.UpdateEncodedDataThroughSerializedObject(this, SaveEncodedData());
    }

    public void CreateProxyGameObjects()
    {
        // Every child is destroyed first, including children that were not created as proxies, and
        // then the hierarchy is rebuilt.
        RemoveProxyGameObjects();
        if (GetDataSerializable() != null)
            CreateProxyGameObjects(transform, GetDataSerializable());
    }

    /// <summary>
    /// Recursive. Each array field and each non-inline field maps to a child named by its nice
    /// field name. An existing child with that name is reused; otherwise a new one is created.
    /// Non-inline children recurse into their own value, so nested data produces nested children.
    /// </summary>
    public static void CreateProxyGameObjects(Transform parentTransform, IDataSerializable dataSerizalible)
    {
        DataSerializableArrayInfo[] arrays = ReflectionUtils.GetArrayFields(dataSerizalible);
        for (int i = 0; i < arrays.Length; i++)
        {
            DataSerializableArrayInfo arrayInfo = arrays[i];
            System.Array array = (System.Array)arrayInfo.field.GetValue(arrayInfo.data);
            // A null or empty array still gets a child when the field is editable, and the array
            // behavior then receives that null or empty array.
            if ((array == null || array.Length == 0) && !arrayInfo.editable) // empty fields wouldn't be displayed when editable is off
                continue;
            Transform childTransform = parentTransform.FindChild(arrayInfo.niceFieldName);
            DataSerializableArrayBehavior arrayBehavior = null;
            if (childTransform == null)
            {
                arrayBehavior = DataSerializableArrayBehavior.CreateDataSerializableArray(parentTransform, arrayInfo.factory, arrayInfo.niceFieldName);
                childTransform = arrayBehavior.transform;
            }
            else
            {
                arrayBehavior = childTransform.GetComponent<DataSerializableArrayBehavior>();
            }
            arrayBehavior.CreateProxyGameObjects(array);
        }

        DataSerializableNonInlineInfo[] nonInlines = ReflectionUtils.GetNonInlineFields(dataSerizalible);
        for (int i = 0; i < nonInlines.Length; i++)
        {
            DataSerializableNonInlineInfo nonInlineInfo = nonInlines[i];
            IDataSerializable nonInline = (IDataSerializable)nonInlineInfo.field.GetValue(nonInlineInfo.data);
            Transform childTransform = parentTransform.FindChild(nonInlineInfo.niceFieldName);
            DataSerializableProxyBehavior proxyBehavior = null;
            if (childTransform == null)
            {
                proxyBehavior = DataSerializableProxyBehavior.CreateDataSerializableProxy(parentTransform, nonInline, nonInlineInfo.factory, nonInlineInfo.niceFieldName);
                childTransform = proxyBehavior.transform;
            }
            else
            {
                proxyBehavior = childTransform.GetComponent<DataSerializableProxyBehavior>();
                // A reused proxy is given the current field value, so it does not keep showing an
                // older object.
                proxyBehavior.SetDataSerializable(nonInline);
            }
            CreateProxyGameObjects(proxyBehavior.transform, nonInline);
        }
    }

    public void RemoveProxyGameObjects()
    {
        // Iterates backwards because DestroyImmediate removes a child at once, which shifts the
        // indices of the children after it.
        for (int i = transform.childCount - 1; i >= 0; i--)
            DestroyImmediate(transform.GetChild(i).gameObject);
    }

    public void SaveProxyGameObjects()
    {
        if (GetDataSerializable() != null)
            SaveProxyGameObjects(transform, GetDataSerializable());
    }

    /// <summary>
    /// The inverse of CreateProxyGameObjects. Array fields are rebuilt from their array child's
    /// elements. Non-inline fields are replaced by the proxy's freshly decoded object after its own
    /// children are saved into it. A field without a matching child or component is left unchanged.
    /// </summary>
    public static void SaveProxyGameObjects(Transform parentTransform, IDataSerializable dataSerizalible)
    {
        DataSerializableArrayInfo[] arrays = ReflectionUtils.GetArrayFields(dataSerizalible);
        for (int i = 0; i < arrays.Length; i++)
        {
            DataSerializableArrayInfo arrayInfo = arrays[i];
            Transform childTransform = parentTransform.FindChild(arrayInfo.niceFieldName);
            DataSerializableArrayBehavior arrayBehavior = null;
            if (childTransform != null)
                arrayBehavior = childTransform.GetComponent<DataSerializableArrayBehavior>();
            if (arrayBehavior != null)
            {
                IDataSerializable[] elements = arrayBehavior.SaveProxyGameObjects();
                // A new array of the field's element type is built because FieldInfo.SetValue
                // rejects an IDataSerializable[] for a field declared with a more specific array
                // type.
                System.Array newArray = System.Array.CreateInstance(arrayInfo.elementType, elements.Length);
                for (int j = 0; j < elements.Length; j++)
                {
                    newArray.SetValue(elements[j], j);
                }
                arrayInfo.field.SetValue(arrayInfo.data, newArray);
            }
        }

        DataSerializableNonInlineInfo[] nonInlines = ReflectionUtils.GetNonInlineFields(dataSerizalible);
        for (int i = 0; i < nonInlines.Length; i++)
        {
            DataSerializableNonInlineInfo nonInlineInfo = nonInlines[i];
            Transform childTransform = parentTransform.FindChild(nonInlineInfo.niceFieldName);
            DataSerializableProxyBehavior proxyBehavior = null;
            if (childTransform != null)
                proxyBehavior = childTransform.GetComponent<DataSerializableProxyBehavior>();
            if (proxyBehavior != null)
            {
                // Replaces the proxy's object with one decoded from its own encodedData. If that
                // decodes to null, the parent field keeps its old value.
                proxyBehavior.UpdateData();
                if (proxyBehavior.dataSerializable != null)
                {
                    SaveProxyGameObjects(proxyBehavior.transform, proxyBehavior.dataSerializable);
                    nonInlineInfo.field.SetValue(nonInlineInfo.data, proxyBehavior.dataSerializable);
                }
            }
        }
    }

    public FieldInfo GetField(string name, System.Type type)
    {
        // Init runs first so the lookup works before Awake. The result is whatever ReflectionUtils
        // gives for the current data.
        Init();
        return ReflectionUtils.GetField(GetDataSerializable(), name, type);
    }

    public T GetFieldValue<T>(string name, T defaultValue)
    {
        Init();
        return ReflectionUtils.GetFieldValue<T>(GetDataSerializable(), name, defaultValue);
    }

    private static StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Upper-cases the first character and puts a space before each later upper-case letter. For
    /// example, "universalItemSet" becomes "Universal Item Set", and "" gives "". A single static
    /// builder is reused, and setting Length to 0 clears it for each call.
    /// </summary>
    public static string NiceFieldName(string name)
    {
        sb.Length = 0;
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];
            if (i == 0)
                sb.Append(char.ToUpper(c));
            else
            {
                if (char.IsUpper(c))
                {
                    sb.Append(' ');
                    sb.Append(char.ToUpper(c));
                }
                else
                    sb.Append(c);
            }
        }
        return sb.ToString();
    }

    public CustomDataSerializableBehavior GetCustomDataSerializableBehavior()
    {
        UpdateCustomDataSerializableBehavior();
        return lastCustomDataSerializableBehavior;
    }

    private void UpdateCustomDataSerializableBehavior()
    {
        Init();
        IDataSerializable data = GetDataSerializable();
        // A new helper is chosen only when the data switches between null and non-null, or when
        // its runtime type changes. A new instance of the same type keeps the helper that was
        // initialized with the earlier instance.
        bool needCustomDataSerializableBehaviorUpdate = lastCustomDataSerializableBehaviorData == null && data != null ||
            lastCustomDataSerializableBehaviorData != null && data == null ||
            lastCustomDataSerializableBehaviorData != null && data != null && lastCustomDataSerializableBehaviorData.GetType() != data.GetType();
        if (needCustomDataSerializableBehaviorUpdate)
        {
            lastCustomDataSerializableBehaviorData = data;
            lastCustomDataSerializableBehavior = CustomDataSerializableBehaviorFactory.GetCustomBehavior(lastCustomDataSerializableBehaviorData);
            if (lastCustomDataSerializableBehavior != null && data != null)
                lastCustomDataSerializableBehavior.Init(this, data);
        }
    }

    public virtual void Update()
    {
        // Runs only outside play mode. The transform sync and the custom helper may each set dirty
        // and return a replacement data object, which is then stored.
        if (Application.isPlaying)
            return;

        Init();
        UpdateCustomDataSerializableBehavior();
        IDataSerializable data = GetDataSerializable();
        bool dirty = false;
        if (data != null)
        {
            data = UpdateDataFromTransform(data, ref dirty);

            if (lastCustomDataSerializableBehavior != null && data != null)
                data = lastCustomDataSerializableBehavior.Update(this, data, ref dirty);
        }

        // The parent is re-encoded as well, because its SaveEncodedData pulls this proxy's updated
        // encodedData into the parent's own encoding.
        if (dirty)
        {
            SetDataSerializable(data);
            UpdateEncodedDataThroughSerializedObject();
            DataSerializableBehavior parentBehavior = GetParentDataSerializableBehavior();
            if (parentBehavior != null)
                parentBehavior.UpdateEncodedDataThroughSerializedObject();

        }
    }

    public virtual void OnGUI()
    {
        // The OnGUI and gizmo callbacks only forward to the custom helper, and only in edit mode
        // when data exists.
        if (Application.isPlaying)
            return;
        UpdateCustomDataSerializableBehavior();
        if (lastCustomDataSerializableBehavior != null && GetDataSerializable() != null)
            lastCustomDataSerializableBehavior.OnGUI(this, GetDataSerializable());
    }

    public virtual void OnDrawGizmos()
    {
        if (Application.isPlaying)
            return;
        UpdateCustomDataSerializableBehavior();
        if (lastCustomDataSerializableBehavior != null && GetDataSerializable() != null)
            lastCustomDataSerializableBehavior.OnDrawGizmos(this, GetDataSerializable());
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (Application.isPlaying)
            return;
        UpdateCustomDataSerializableBehavior();
        if (lastCustomDataSerializableBehavior != null && GetDataSerializable() != null)
            lastCustomDataSerializableBehavior.OnDrawGizmosSelected(this, GetDataSerializable());
    }

    /// <summary>
    /// Each field is touched only if it exists with the exact name and type. Unity's Vector3 and
    /// Quaternion comparisons are approximate, so very small transform differences do not mark the
    /// data dirty.
    /// </summary>
    private IDataSerializable UpdateDataFromTransform(IDataSerializable data, ref bool dirty)
    {
        if (data != null)
        {
            FieldInfo positionField = GetField("position", typeof(Vector3));
            FieldInfo scaleField = GetField("scale", typeof(Vector3));
            FieldInfo rotationField = GetField("rotation", typeof(Quaternion));

            if (positionField != null && (Vector3)positionField.GetValue(data) != transform.localPosition)
            {
                positionField.SetValue(data, transform.localPosition);
                dirty = true;
            }
            if (scaleField != null && (Vector3)scaleField.GetValue(data) != transform.localScale)
            {
                scaleField.SetValue(data, transform.localScale);
                dirty = true;
            }
            if (rotationField != null && (Quaternion)rotationField.GetValue(data) != transform.localRotation)
            {
                rotationField.SetValue(data, transform.localRotation);
                dirty = true;
            }
        }
        return data;
    }

    public DataSerializableBehavior GetParentDataSerializableBehavior()
    {
        // Any non-proxy behavior returns null. A proxy skips ancestor proxies and returns the
        // first ancestor behavior that is not a proxy.
        if (!(this is DataSerializableProxyBehavior))
            return null; // only proxies are linked to parent behaviors through datas

        for (Transform tr = transform.parent; tr != null; tr = tr.parent)
        {
            DataSerializableBehavior behavior = tr.GetComponent<DataSerializableBehavior>();
            if (behavior != null && !(behavior is DataSerializableProxyBehavior))
                return behavior;
        }
        return null;
    }

    public DataSerializableBehavior FindParentWithDataOfType(System.Type parentDataType)
    {
        return FindParentWithDataOfType(parentDataType, transform);
    }

    public static DataSerializableBehavior FindParentWithDataOfType(System.Type parentDataType, Transform fromT)
    {
        // The search starts at the parent, never at this object. Any ancestor whose data type is
        // the requested type or derives from it matches.
        for (Transform tr = fromT.parent; tr != null; tr = tr.parent)
        {
            DataSerializableBehavior behavior = tr.GetComponent<DataSerializableBehavior>();
            if (behavior != null)
            {
                IDataSerializable parentData = behavior.GetDataSerializable();
                if (parentData != null && parentDataType.IsAssignableFrom(parentData.GetType()))
                    return behavior;
            }
        }
        return null;
    }

    public T FindParentDataWithDataOfType<T>() where T : IDataSerializable
    {
        return FindParentDataWithDataOfType<T>(transform);
    }

    /// <summary>
    /// Returns the matching ancestor's data itself, or default(T) when no ancestor matches.
    /// </summary>
    public static T FindParentDataWithDataOfType<T>(Transform fromT) where T : IDataSerializable
    {
        for (Transform tr = fromT.parent; tr != null; tr = tr.parent)
        {
            DataSerializableBehavior behavior = tr.GetComponent<DataSerializableBehavior>();
            if (behavior != null)
            {
                IDataSerializable parentData = behavior.GetDataSerializable();
                if (parentData != null && typeof(T).IsAssignableFrom(parentData.GetType()))
                    return (T)parentData;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Matches on the raw field name but finds the child by the field's nice name. Returns null
    /// when there is no data, no such array field, or no child or component.
    /// </summary>
    public DataSerializableArrayBehavior GetArrayBehavior(string fieldName)
    {
        IDataSerializable data = GetDataSerializable();
        if (data != null)
        {
            DataSerializableArrayInfo[] arrays = ReflectionUtils.GetArrayFields(data);
            for (int i = 0; i < arrays.Length; i++)
            {
                DataSerializableArrayInfo arrayInfo = arrays[i];
                if (arrayInfo.field.Name != fieldName)
                    continue;
                Transform childTransform = transform.FindChild(arrayInfo.niceFieldName);
                DataSerializableArrayBehavior arrayBehavior = null;
                if (childTransform != null)
                    arrayBehavior = childTransform.GetComponent<DataSerializableArrayBehavior>();
                return arrayBehavior;
            }
        }
        return null;
    }
}

/*
 * MonoBehaviour that stands in the scene for one IDataSerializable value, on a new child
 * GameObject whose transform starts from the value's position, rotation and scale fields. The
 * factory is kept both as a reference and as a type name, so GetFactory can rebuild it by
 * reflection when the reference is gone. Children of a DataSerializableArrayBehavior are named
 * index-text, and Update sets local transform parts back to identity values when the data does not
 * drive them.
 */
#pragma warning disable
using UnityEngine;

using System;
using System.Reflection;

[ExecuteInEditMode]
public class DataSerializableProxyBehavior : DataSerializableBehavior
{
    [HideInInspector]
    public IDataSerializableFactory factory;
    [HideInInspector]
    public string factoryReflectionType = "";
    [HideInInspector]
    public IDataSerializable dataSerializable;

    /// <summary>
    /// Creates the factory lazily from its type name, through a public parameterless constructor;
    /// when the name is empty or does not resolve, factory stays null and null is returned.
    /// </summary>
    public override IDataSerializableFactory GetFactory()
    {
        if (factory == null && !string.IsNullOrEmpty(factoryReflectionType))
        {
            System.Type type = Type.GetType(factoryReflectionType);
            if (type != null)
            {
                factory = (IDataSerializableFactory)type.GetConstructor(Type.EmptyTypes).Invoke(null);
            }
        }

        return factory;
    }

    public override IDataSerializable GetDataSerializable()
    {
        return dataSerializable;
    }

    public override void SetDataSerializable(IDataSerializable dataSerializable)
    {
        this.dataSerializable = dataSerializable;
    }

    public bool IsInsideArray()
    {
        return transform.parent != null && transform.parent.GetComponent<DataSerializableArrayBehavior>() != null;
    }

    /// <summary>
    /// Array elements are named by their position, which UpdateName later keeps as the leading
    /// number.
    /// </summary>
    public static DataSerializableProxyBehavior CreateDataSerializableProxy(Transform parentTransform, IDataSerializable data, IDataSerializableFactory factory, int arrayPosition)
    {
        return CreateDataSerializableProxy(parentTransform, data, factory, arrayPosition.ToString());
    }

    public static DataSerializableProxyBehavior CreateDataSerializableProxy(Transform parentTransform, IDataSerializable data, IDataSerializableFactory factory, string name)
    {
        GameObject gameObject = new GameObject(name);

        // Transform values are read from fields named rotation, position and scale on data, with
        // identity, zero and one passed as defaults.
        Quaternion rotation = ReflectionUtils.GetFieldValue<Quaternion>(data, "rotation", Quaternion.identity);
        Vector3 position = ReflectionUtils.GetFieldValue<Vector3>(data, "position", Vector3.zero);
        Vector3 scale = ReflectionUtils.GetFieldValue<Vector3>(data, "scale", Vector3.one);

        // The parent is set before the local values, so they are taken relative to
        // parentTransform.
        gameObject.transform.parent = parentTransform;
        gameObject.transform.localPosition = position;
        gameObject.transform.localScale = scale;
        gameObject.transform.localRotation = rotation;

        DataSerializableProxyBehavior behavior = gameObject.AddComponent<DataSerializableProxyBehavior>();
        behavior.dataSerializable = data;
        behavior.factory = factory;
        // Stores the full type name that GetFactory resolves again.
        behavior.factoryReflectionType = factory.GetType().FullName;

        behavior.encodedData = behavior.SaveEncodedData();

        behavior.UpdateName();

        if (data != null)
            behavior.CreateProxyGameObjects();

        return behavior;
    }

    /// <summary>
    /// Runs only for children of an array. It keeps the number before the first dash and replaces
    /// the rest: 3-Old becomes 3- plus the data's ToString, a name without a leading number becomes
    /// 0-, and null data gives the text null.
    /// </summary>
    public void UpdateName()
    {
        if (IsInsideArray())
        {
            Init();

            string[] tokens = gameObject.name.Split(new char[] { '-' }, 2);

            int index;
            if (!int.TryParse(tokens[0], out index))
                index = 0;

            string dataString;
            if (dataSerializable != null)
                dataString = dataSerializable.ToString();
            else
                dataString = "null";

            gameObject.name = index + "-" + dataString;
        }
    }

    public override void Update()
    {
        base.Update();

        if (GetDataSerializable() != null)
        {
            FieldInfo positionField = GetField("position", typeof(Vector3));
            FieldInfo scaleField = GetField("scale", typeof(Vector3));
            FieldInfo rotationField = GetField("rotation", typeof(Quaternion));

            // Each transform part is reset in two cases: its field is missing and no custom
            // behavior asks to use that part, or the field exists and a custom behavior is present
            // but does not use that part.
            Transform transform = this.transform;

            // reset transform mangled by prefab
            if ((positionField == null && (lastCustomDataSerializableBehavior == null || !lastCustomDataSerializableBehavior.UseTransformPosition()) && transform.localPosition != Vector3.zero) || (positionField != null && lastCustomDataSerializableBehavior != null && !lastCustomDataSerializableBehavior.UseTransformPosition() && transform.localPosition != Vector3.zero))
            {
                transform.localPosition = Vector3.zero;
            }

            if ((scaleField == null && (lastCustomDataSerializableBehavior == null || !lastCustomDataSerializableBehavior.UseTransformScale()) && transform.localScale != Vector3.one) || (scaleField != null && lastCustomDataSerializableBehavior != null && !lastCustomDataSerializableBehavior.UseTransformScale() && transform.localScale != Vector3.one))
            {
                transform.localScale = Vector3.one;
            }

            if ((rotationField == null && (lastCustomDataSerializableBehavior == null || !lastCustomDataSerializableBehavior.UseTransformRotation()) && transform.localRotation != Quaternion.identity) || (rotationField != null && lastCustomDataSerializableBehavior != null && !lastCustomDataSerializableBehavior.UseTransformRotation() && transform.localRotation != Quaternion.identity))
            {
                transform.localRotation = Quaternion.identity;
            }
        }
    }
}

/*
 * Bridges IDataSerializable objects and the DataObject tree. Each object's Serialize method calls
 * the overloads here, and writeMode decides whether they copy fields into the current dataObject
 * or fill fields from it, so one method covers both directions. For child objects and arrays,
 * dataObject is swapped to a pooled child, the child serializes itself, and the parent is
 * restored. The static entry points reuse one shared instance, convert the tree to or from bytes,
 * and return pooled objects when done, which is why nested calls are flagged.
 */
using System;
using System.Text;
using UnityEngine;

public class DataSerializer
{
	private bool writeMode;
    public bool WriteMode
    {
        get { return writeMode; }
    }
    public bool ReadMode
    {
        get { return !writeMode; }
    }
    
	private DataObject dataObject;

	private static DataSerializer dataSerializer;
	/// <summary>
	/// Guards against re-entry; a nested call only logs an error and then carries on with the
	/// shared instance.
	/// </summary>
	private static bool insideSerialize;
	private static bool insideDeserialize;
	
	public static byte[] Serialize(IDataSerializable data)
	{
		return Serialize(data, null);
	}
	
	public static byte[] Serialize(IDataSerializable data, IDataSerializableFactory factory)
	{
		if(insideSerialize)
			Debug.LogError("Nested Serialize() not supported");
		insideSerialize = true;

		if(dataSerializer == null)
			dataSerializer = new DataSerializer();

        dataSerializer.writeMode = true;
		dataSerializer.dataObject = DataSerializerPool.GetDataObject();
		if(factory != null)
			dataSerializer.dataObject.type = factory.GetSerializableType(data);
		
		data.Serialize(dataSerializer);
		
		// Bytes are produced before the pool is reset, and dataObject is then set to null so no
		// pooled node is held between calls.
		byte[] bytes = DataObject.ToBytes(dataSerializer.dataObject);
		
		DataSerializerPool.ReturnAllAllocatedObjects();
		dataSerializer.dataObject = null;

		insideSerialize = false;
		return bytes;
	}
	
	public static IDataSerializable Deserialize(byte[] bytes, IDataSerializableFactory factory)
	{
		if(insideDeserialize)
			Debug.LogError("Nested Deserialize() not supported");
		insideDeserialize = true;
		
		if(dataSerializer == null)
			dataSerializer = new DataSerializer();

        dataSerializer.writeMode = false;
		dataSerializer.dataObject = DataSerializerPool.GetDataObject();
        // The decoded root is wrapped under the key temp, so the generic child path below can
        // build the right instance from the root's type through the factory.
        dataSerializer.dataObject.SetDataObject("temp", DataObject.FromBytes(bytes));
		
		IDataSerializable retValue = null;
		dataSerializer.Serialize<IDataSerializable>("temp", ref retValue, factory);
		
		DataSerializerPool.ReturnAllAllocatedObjects();
		dataSerializer.dataObject = null;
		
		insideDeserialize = false;
		return retValue;
	}
	
	public static void Deserialize(IDataSerializable data, byte[] bytes)
	{
		if(insideDeserialize)
			Debug.LogError("Nested Deserialize() not supported");
		insideDeserialize = true;
		
		if(dataSerializer == null)
			dataSerializer = new DataSerializer();
		
		dataSerializer.writeMode = false;
		// This overload fills an existing instance, so the decoded root becomes the current object
		// directly, with no factory lookup.
		dataSerializer.dataObject = DataObject.FromBytes(bytes);
		
        data.Serialize(dataSerializer);
		
		DataSerializerPool.ReturnAllAllocatedObjects();
		dataSerializer.dataObject = null;
		
		insideDeserialize = false;
	}

	/// <summary>
	/// Reading passes the current value as the default, so a missing key leaves the field
	/// unchanged; the other overloads follow the same pattern.
	/// </summary>
	public void Serialize(string id, ref Int32 value)
	{
		if(writeMode)
			dataObject.SetInt(id, value);
		else
			value = dataObject.GetInt(id, value);
	}

	/// <summary>
	/// Enums are stored by member name. On read, the current member's name is the default, and
	/// Enum.Parse turns the stored name back, throwing if it is no longer a member.
	/// </summary>
	public void Serialize<T>(string id, ref T value) where T: struct, IComparable, IFormattable, IConvertible
	{
		if(writeMode)
		{
			dataObject.SetString(id, Enum.GetName(typeof(T), value));
		}
		else
		{
			value = (T) Enum.Parse(typeof(T), dataObject.GetString(id, Enum.GetName(typeof(T), value)));
		}
	}
	
	/// <summary>
	/// Stored as int 1 or 0; any nonzero int reads back as true.
	/// </summary>
	public void Serialize(string id, ref bool value)
	{
		if(writeMode)
			dataObject.SetInt(id, value ? 1 : 0);
		else
			value = dataObject.GetInt(id, value ? 1 : 0) != 0 ? true : false;
	}
	
	public void Serialize(string id, ref Single value)
	{
		if(writeMode)
			dataObject.SetFloat(id, value);
		else
			value = dataObject.GetFloat(id, value);
	}

	public void Serialize(string id, ref String value)
	{
		if(writeMode)
			dataObject.SetString(id, value);
		else
			value = dataObject.GetString(id, value);
	}

	/// <summary>
	/// Vectors, quaternions and colors go through DataSerializerHelpers as float or int arrays; on
	/// read, a missing key passes null to the helper along with the current value.
	/// </summary>
	public void Serialize(string id, ref Vector2 value)
	{
		if(writeMode)
			dataObject.SetFloatArray(id, DataSerializerHelpers.Serialize(value));
		else
			value = DataSerializerHelpers.DeserializeVector2(dataObject.GetFloatArray(id, null), value);
	}

    public void Serialize(string id, ref Vector3 value)
    {
        if (writeMode)
            dataObject.SetFloatArray(id, DataSerializerHelpers.Serialize(value));
        else
            value = DataSerializerHelpers.DeserializeVector3(dataObject.GetFloatArray(id, null), value);
    }

    public void Serialize(string id, ref Vector3[] value)
    {
        if (writeMode)
        {
            dataObject.SetFloatArray(id, DataSerializerHelpers.Serialize(value));
        }
        else
        {
            value = DataSerializerHelpers.DeserializeVector3Array(dataObject.GetFloatArray(id, null), value);
        }
    }

    public void Serialize(string id, ref Quaternion value)
    {
        if (writeMode)
            dataObject.SetFloatArray(id, DataSerializerHelpers.Serialize(value));
        else
            value = DataSerializerHelpers.DeserializeQuaternion(dataObject.GetFloatArray(id, null), value);
    }

    public void Serialize(string id, ref Color value)
    {
        if (writeMode)
            dataObject.SetFloatArray(id, DataSerializerHelpers.Serialize(value));
        else
            value = DataSerializerHelpers.DeserializeColor(dataObject.GetFloatArray(id, null), value);
    }

	public void Serialize(string id, ref Color32 value)
	{
		if(writeMode)
			dataObject.SetIntArray(id, DataSerializerHelpers.Serialize(value));
		else
			value = DataSerializerHelpers.DeserializeColor32(dataObject.GetIntArray(id, null), value);
	}

    public void Serialize(string id, Transform value)
    {
        if (writeMode)
            dataObject.SetFloatArray(id, DataSerializerHelpers.Serialize(value));
        else
            value = DataSerializerHelpers.DeserializeTransform(dataObject.GetFloatArray(id, null), value);
    }

    /// <summary>
    /// Each element gets its own pooled DataObject tagged with factory.GetSerializableType. That
    /// object becomes the current one while the element serializes, and the array of them is then
    /// stored on the parent.
    /// </summary>
    public void Serialize<T>(string id, ref T[] data, IDataSerializableFactory factory) where T: IDataSerializable
    {
        if (writeMode)
        {
            if (data != null)
            {
                DataObject parentObject = dataObject;
                DataObject[] dataObjectArray = new DataObject[data.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    dataObjectArray[i] = DataSerializerPool.GetDataObject();
                    dataObjectArray[i].type = factory.GetSerializableType(data[i]);
                    dataObject = dataObjectArray[i];
                    data[i].Serialize(this);
                }
                parentObject.SetDataObjectArray(id, dataObjectArray);
                dataObject = parentObject;
            }
        }
        else
        {
            // On read, a new T array is sized from the stored objects. An element whose type the
            // factory cannot build is logged and left at its default, and the remaining elements
            // continue.
            DataObject[] dataObjectArray = dataObject.GetDataObjectArray(id, null);
            if (dataObjectArray != null)
            {
                DataObject parentObject = dataObject;
                data = new T[dataObjectArray.Length];
                for (int i = 0; i < dataObjectArray.Length; i++)
                {
                    DataObject childDataObject = dataObjectArray[i];
                    data[i] = (T)factory.GetInstance(childDataObject.type);
                    if (data[i] == null)
                    {
                        Debug.LogError("Unable to build IDataSerializableObject of type " + childDataObject.type);
                        continue;
                    }
                    dataObject = childDataObject;
                    data[i].Serialize(this);
                }
                dataObject = parentObject;
            }
        }
    }

	/// <summary>
	/// Single-child version of the array overload; a null value writes nothing, so on read the key
	/// is missing and data keeps its current value.
	/// </summary>
	public void Serialize<T>(string id, ref T data, IDataSerializableFactory factory) where T: IDataSerializable
	{	
		if(writeMode)
		{
			if(data != null)
			{
				DataObject parentObject = dataObject;
				DataObject childDataObject = DataSerializerPool.GetDataObject();
                childDataObject.type = factory.GetSerializableType(data);
				dataObject = childDataObject;
				data.Serialize(this);
				parentObject.SetDataObject(id, childDataObject);
				dataObject = parentObject;
			}
		}
		else
		{
			DataObject childDataObject = dataObject.GetDataObject(id, null);
			if(childDataObject != null)
			{
                DataObject parentObject = dataObject;
                // The instance comes from the factory using the type stored with the child, and
                // then reads its own fields from that child.
                data = (T)factory.GetInstance(childDataObject.type);
                if (data == null)
                {
                    Debug.LogError("Unable to build IDataSerializableObject of type " + childDataObject.type);
                    return;
                }
                dataObject = childDataObject;
                data.Serialize(this);
				dataObject = parentObject;
			}
		}
	}
}

/*
 * Stores typed key/value entries in a list and converts a tree of them to and from a compact
 * binary form. Writing runs in two passes. First, UpdateKeys walks the whole tree and collects
 * every key and string value into a shared string table. Then the instance ToBytes writes each
 * entry as a short type tag, a short table index for its key and its payload, and ends each object
 * with an EndOfObject tag. Reading reverses this: it loads the table first and lets FromBytes
 * recurse into child objects. The string tables and currentVersion are static, so one conversion
 * must finish before another starts.
 */
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataObject
{
	/// <summary>
	/// Wire tags, written as shorts. Tags 100 to 102 carry no payload because the value is implied
	/// by the tag, and EndOfObject closes an object's entry list.
	/// </summary>
	enum DataType : int
	{
		Int = 0,
		Float = 1,
		String = 2,
		Object = 3,
		IntArray = 4,
		FloatArray = 5,
		StringArray = 6,
		ObjectArray = 7,

		Int_Zero = 100,
		Int_One = 101,
		Int_MinusOne = 102,

		Null = 998,
		EndOfObject = 999,
	}

	/// <summary>
	/// Only one payload field matters per entry: iValue for Int, fValue for Float, and oValue for
	/// strings, child objects and all arrays.
	/// </summary>
	struct DataValue
	{
		public string key;
		public DataType type;
		public float fValue;
		public int iValue;
		public object oValue;

		public DataValue(string key, float value)
		{
			this.key = key;
			this.type = DataType.Float;
			iValue = 0;
			fValue = value;
			oValue = null;
		}
		
		public DataValue(string key, int value)
		{
			this.key = key;
			this.type = DataType.Int;
			iValue = value;
			fValue = 0;
			oValue = null;
		}

		public DataValue(string key, DataType type, object value)
		{
			this.key = key;
			this.type = type;
			iValue = 0;
			fValue = 0;
			oValue = value;
		}
	}

	/// <summary>
	/// Kept in insertion order; setters append without checking, so a key can appear more than
	/// once.
	/// </summary>
	List<DataValue> data = new List<DataValue>(8);
    /// <summary>
    /// Type id of the serialized object, written as a short and read back into this field.
    /// </summary>
    public int type;

    /// <summary>
    /// All three version values are equal, so a stream at the current version both uses short tags
    /// and carries a string table; FromBytes refuses a stream with a higher number.
    /// </summary>
    static int VERSION = 0x1001;
    static int VERSION_USE_SHORT_DATA_TYPE = 0x1001;
    static int VERSION_USE_STRING_TABLE = 0x1001;
    /// <summary>
    /// Version of the stream being read, consulted by every helper during one FromBytes call.
    /// </summary>
    static int currentVersion;

    /// <summary>
    /// Maps each string to its index in readStringTable. During ToBytes, readStringTable holds the
    /// same strings in index order; during FromBytes, it holds the table read from the stream.
    /// </summary>
    static Dictionary<string, int> writeStringTrable = new Dictionary<string, int>(512);
    static List<string> readStringTable = new List<string>(512);

    /// <summary>
    /// Default entry that Clear writes over each slot.
    /// </summary>
    static DataValue emptyDataValue = new DataValue();

	/// <summary>
	/// Linear search that returns the first entry with the key. Because setters append, a repeated
	/// key keeps its first value for the getters, while ToBytes still writes every copy.
	/// </summary>
	bool FindValue(string key, out DataValue value)
	{
		for(int i = 0; i < data.Count; i++) {
			if(data[i].key == key) {
				value = data[i];
				return true;
			}
		}
		
		value = new DataValue();
		return false;
	}
	
	void AddValue(DataValue value)
	{
		data.Add(value);
	}
	
	/// <summary>
	/// Returns defaultValue when the key is missing or stored under another type; for example, a
	/// key set with SetFloat gives the default here.
	/// </summary>
	public int GetInt(string key, int defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.Int)
				return value.iValue;

		return defaultValue;
	}
	
	public void SetInt(string key, int value)
	{
		AddValue(new DataValue(key, value));
	}

	public float GetFloat(string key, float defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.Float)
				return value.fValue;
		
		return defaultValue;
	}
	
	public void SetFloat(string key, float value)
	{
		AddValue(new DataValue(key, value));
	}

	public string GetString(string key, string defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.String)
				return (string) value.oValue;
		
		return defaultValue;
	}
	
	public void SetString(string key, string value)
	{
		AddValue(new DataValue(key, DataType.String, value));
	}

	public DataObject GetDataObject(string key, DataObject defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.Object)
				return (DataObject) value.oValue;
		
		return defaultValue;
	}
	
	public void SetDataObject(string key, DataObject value)
	{
		AddValue(new DataValue(key, DataType.Object, value));
	}

	public int[] GetIntArray(string key, int[] defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.IntArray)
				return (int[]) value.oValue;
		
		return defaultValue;
	}
	
	public void SetIntArray(string key, int[] value)
	{
		AddValue(new DataValue(key, DataType.IntArray, value));
	}

	public float[] GetFloatArray(string key, float[] defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.FloatArray)
				return (float[]) value.oValue;
		
		return defaultValue;
	}
	
	public void SetFloatArray(string key, float[] value)
	{
		AddValue(new DataValue(key, DataType.FloatArray, value));
	}

	public string[] GetStringArray(string key, string[] defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.StringArray)
				return (string[]) value.oValue;
		
		return defaultValue;
	}
	
	public void SetStringArray(string key, string[] value)
	{
		AddValue(new DataValue(key, DataType.StringArray, value));
	}

	public DataObject[] GetDataObjectArray(string key, DataObject[] defaultValue)
	{
		DataValue value;
		if(FindValue(key, out value))
			if(value.type == DataType.ObjectArray)
				return (DataObject[]) value.oValue;
		
		return defaultValue;
	}
	
	public void SetDataObjectArray(string key, DataObject[] value)
	{
		AddValue(new DataValue(key, DataType.ObjectArray, value));
	}

	/// <summary>
	/// Resets the object for reuse: type goes to 0, each slot is overwritten with an empty entry,
	/// and the list is emptied while keeping its capacity.
	/// </summary>
	public void Clear()
	{
		type = 0;
		for(int i = data.Count-1; i >= 0; i--)
			data[i] = emptyDataValue;
		data.Clear();
	}
	
	/// <summary>
	/// Reads the header (int version, int string count, then the strings) and decodes the root
	/// object; returns null without reading further when the version is newer than VERSION.
	/// </summary>
	public static DataObject FromBytes(byte[] bytes)
	{
		MemoryStream memStream = new MemoryStream(bytes);
		BinaryReader br = new BinaryReader(memStream);
		currentVersion = br.ReadInt32();
		
		if(currentVersion > VERSION)
        {
            return null;
        }
		
		if(currentVersion >= VERSION_USE_STRING_TABLE)
		{
			// Replaces any table left from an earlier read before indices into it are resolved.
			readStringTable.Clear();
			// Each string needs at least its one-byte length prefix, so the remaining bytes cap
			// the count.
			int count = ReadCount(br, 1);
			for(int i = 0; i < count; i++)
			{
				readStringTable.Add(br.ReadString());
			}
		}
		
		return FromBytes(br);
	}

    /// <summary>
    /// With a string table, every key or string is a short index into it; an index outside the
    /// table throws rather than returning a wrong string.
    /// </summary>
    static string ReadStringFromBR(BinaryReader br)
    {
        if (currentVersion >= VERSION_USE_STRING_TABLE)
        {
            int index = br.ReadInt16();
            if (index < 0 || index >= readStringTable.Count)
                throw new InvalidDataException("String table index out of range: " + index);
            return readStringTable[index];
        }
        else
            return br.ReadString();
    }

    /// <summary>
    /// Rejects a negative count, or one the remaining bytes could not hold at minBytesPerItem each;
    /// for example, with 20 bytes left and 4 bytes per item, any count above 5 throws.
    /// </summary>
    static int ReadCount(BinaryReader br, int minBytesPerItem)
    {
        int count = br.ReadInt32();
        Stream stream = br.BaseStream;
        if (count < 0 || count > (stream.Length - stream.Position) / minBytesPerItem)
            throw new EndOfStreamException("Invalid element count: " + count);
        return count;
    }

	/// <summary>
	/// Decodes one object: its type, then tagged entries until EndOfObject. Each entry goes through
	/// the public setters, so values land in the same list callers fill, and objects and arrays
	/// come from DataSerializerPool.
	/// </summary>
	static DataObject FromBytes(BinaryReader br)
	{
		DataObject o = DataSerializerPool.GetDataObject();
		
		if(currentVersion >= DataObject.VERSION_USE_SHORT_DATA_TYPE)
			o.type = br.ReadInt16();
		else
			o.type = br.ReadInt32();

		DataType dataType;
		// The tag is read before the switch, so a tag the switch does not list consumes nothing
		// more, and the loop moves on to the next tag.
		do {
			if(currentVersion >= DataObject.VERSION_USE_SHORT_DATA_TYPE)
				dataType = (DataType)br.ReadInt16();
			else
				dataType = (DataType)br.ReadInt32();

            string key;
			
			switch(dataType) {
			case DataType.Int:
                key = ReadStringFromBR(br);
                o.SetInt(key, br.ReadInt32());
				break;
			case DataType.Float:
                key = ReadStringFromBR(br);
                o.SetFloat(key, br.ReadSingle());
				break;
			case DataType.String:
                key = ReadStringFromBR(br);
                o.SetString(key, ReadStringFromBR(br));
				break;
			case DataType.Object:
                key = ReadStringFromBR(br);
                // Child objects recurse with the same reader, which continues right after the
                // child's EndOfObject.
                o.SetDataObject(key, FromBytes(br));
				break;
			case DataType.IntArray:
                {
                    key = ReadStringFromBR(br);
                    int intArraySize = ReadCount(br, 4);
                    int[] intArray = DataSerializerPool.GetIntArray(intArraySize);
                    for (int j = 0; j < intArraySize; j++)
                        intArray[j] = br.ReadInt32();
                    o.SetIntArray(key, intArray);
                }
				break;
            case DataType.FloatArray:
                {
                    key = ReadStringFromBR(br);
                    int floatArraySize = ReadCount(br, 4);
                    float[] floatArray = DataSerializerPool.GetFloatArray(floatArraySize);
                    for (int j = 0; j < floatArraySize; j++)
                        floatArray[j] = br.ReadSingle();
                    o.SetFloatArray(key, floatArray);
                }
				break;
            case DataType.StringArray:
                {
                    key = ReadStringFromBR(br);
                    int stringArraySize = ReadCount(br, 1);
                    string[] stringArray = DataSerializerPool.GetStringArray(stringArraySize);
                    for (int j = 0; j < stringArraySize; j++)
                    {
                        stringArray[j] = ReadStringFromBR(br);
                    }
                    o.SetStringArray(key, stringArray);
                }
				break;
			case DataType.Int_Zero:
                key = ReadStringFromBR(br);
                o.SetInt(key, 0);
				break;
			case DataType.Int_One:
                key = ReadStringFromBR(br);
                o.SetInt(key, 1);
				break;
			case DataType.Int_MinusOne:
                key = ReadStringFromBR(br);
                o.SetInt(key, -1);
				break;
            case DataType.ObjectArray:
                {
                    key = ReadStringFromBR(br);
                    // Four bytes per element is the smallest possible object: a short type plus a
                    // short EndOfObject tag.
                    int objectArraySize = ReadCount(br, 4);
                    DataObject[] objectArray = DataSerializerPool.GetDataObjectArray(objectArraySize);
                    for (int j = 0; j < objectArraySize; j++)
                        objectArray[j] = FromBytes(br);
                    o.SetDataObjectArray(key, objectArray);
                }
                break;
			}
		} while(dataType != DataType.EndOfObject);

		return o;
	}
	
	/// <summary>
	/// Builds the string table, writes the header and the tree, then clears both tables again so no
	/// strings stay referenced between calls.
	/// </summary>
	public static byte[] ToBytes(DataObject dataObject)
	{
		MemoryStream memStream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(memStream);
		writeStringTrable.Clear();
		readStringTable.Clear();
		UpdateKeys(dataObject);
		
		// Above 10000 strings, an error is logged and an empty array returned; the cap keeps every
		// index inside the short each index is written as.
		if(readStringTable.Count > 10000)
		{
            UnityEngine.Debug.LogError("TOO MANY KEYS!!!! " + readStringTable.Count);
            return new byte[0];
		}
		
		// Header layout matches what FromBytes reads: int version, int string count, then each
		// string with BinaryWriter's length prefix.
		bw.Write(VERSION);
		bw.Write(readStringTable.Count);
		for(int i = 0; i < readStringTable.Count; i++) {
			bw.Write(readStringTable[i]);
		}
		
		dataObject.ToBytes(bw);
		
		writeStringTrable.Clear();
		readStringTable.Clear();

		bw.Flush();
		memStream.Flush();
		
		return memStream.ToArray();
	}
	
	/// <summary>
	/// Depth-first walk that adds every key, string value and string array element to the table;
	/// null children and null strings are skipped.
	/// </summary>
	static void UpdateKeys(DataObject dataObject)
	{
		if(dataObject == null)
			return;
		
		for(int i = 0; i < dataObject.data.Count; i++) {
			AddKey(dataObject.data[i].key);
			
			if(dataObject.data[i].type == DataType.String) {
				AddKey((String) dataObject.data[i].oValue);
			} else if(dataObject.data[i].type == DataType.StringArray) {
				var stringValue = (string[])dataObject.data[i].oValue;
				for(int j = 0; j < stringValue.Length; j++)
					AddKey(stringValue[j]);
			} else if(dataObject.data[i].type == DataType.Object) {
				UpdateKeys((DataObject) dataObject.data[i].oValue);
			} else if(dataObject.data[i].type == DataType.ObjectArray) {
				DataObject[] whatever = (DataObject[]) dataObject.data[i].oValue;
				for(int j = 0; j < whatever.Length; j++)
					UpdateKeys(whatever[j]);
			}
		}
	}
	
	/// <summary>
	/// Assigns the next index to a string seen for the first time; for example, keys a, b, a get
	/// indices 0 and 1, and the second a reuses 0.
	/// </summary>
	static void AddKey(string key)
	{
		if(key == null)
			return;
		
		if(!writeStringTrable.ContainsKey(key)) {
			writeStringTrable.Add(key, readStringTable.Count);
			readStringTable.Add(key);
		}
	}

	/// <summary>
	/// Writes this object's type and each entry. Every key and string must already be in
	/// writeStringTrable, which UpdateKeys ensures for the public ToBytes.
	/// </summary>
	void ToBytes(BinaryWriter bw)
	{
        bw.Write((short)type);
		for(int i = 0; i < data.Count; i++) {
			DataValue dataValue = data[i];
			
			switch(dataValue.type) {
			case DataType.Int:
				// The values -1, 0 and 1 are written as their own tag plus key index, four bytes
				// in all, while any other int adds a four-byte payload; for example, 5 becomes tag
				// 0, the key index, then 5.
				if(dataValue.iValue == -1) {
					bw.Write((short) DataType.Int_MinusOne);
					bw.Write((short) writeStringTrable[dataValue.key]);
				} else if(dataValue.iValue == 0) {
					bw.Write((short) DataType.Int_Zero);
					bw.Write((short) writeStringTrable[dataValue.key]);
				} else if(dataValue.iValue == 1) {
					bw.Write((short) DataType.Int_One);
					bw.Write((short) writeStringTrable[dataValue.key]);
				} else {
					bw.Write((short) dataValue.type);
					bw.Write((short) writeStringTrable[dataValue.key]);
					bw.Write(dataValue.iValue);
				}
				break;
			case DataType.Float:
				bw.Write((short) dataValue.type);
				bw.Write((short) writeStringTrable[dataValue.key]);
				bw.Write((float) dataValue.fValue);
				break;
            case DataType.String:
                // Entries whose reference is null are left out entirely, so reading later gives
                // the getter's default for that key.
                if (dataValue.oValue != null)
                {
                    bw.Write((short)dataValue.type);
                    bw.Write((short)writeStringTrable[dataValue.key]);
                    bw.Write((short)writeStringTrable[(String)dataValue.oValue]);
                }
                break;
			case DataType.Object:
                if (dataValue.oValue != null)
                {
                    bw.Write((short)dataValue.type);
                    bw.Write((short)writeStringTrable[dataValue.key]);
                    DataObject childObject = (DataObject)dataValue.oValue;
                    childObject.ToBytes(bw);
                }
				break;
			case DataType.IntArray:
                if (dataValue.oValue != null)
                {
                    bw.Write((short)dataValue.type);
                    bw.Write((short)writeStringTrable[dataValue.key]);
                    int[] intArray = (int[])dataValue.oValue;
                    bw.Write(intArray.Length);
                    for (int j = 0; j < intArray.Length; j++)
                        bw.Write(intArray[j]);
                }
				break;
			case DataType.FloatArray:
                if (dataValue.oValue != null)
                {
                    bw.Write((short)dataValue.type);
                    bw.Write((short)writeStringTrable[dataValue.key]);
                    float[] floatArray = (float[])dataValue.oValue;
                    bw.Write(floatArray.Length);
                    for (int j = 0; j < floatArray.Length; j++)
                        bw.Write(floatArray[j]);
                }
				break;
			case DataType.StringArray:
                if (dataValue.oValue != null)
                {
                    bw.Write((short)dataValue.type);
                    bw.Write((short)writeStringTrable[dataValue.key]);
                    string[] stringArray = (string[])dataValue.oValue;
                    bw.Write(stringArray.Length);
                    for (int j = 0; j < stringArray.Length; j++)
                    {
                        bw.Write((short)writeStringTrable[stringArray[j]]);
                    }
                }
				break;
			case DataType.ObjectArray:
                if (dataValue.oValue != null)
                {
                    bw.Write((short)dataValue.type);
                    bw.Write((short)writeStringTrable[dataValue.key]);
                    DataObject[] objectArray = (DataObject[])dataValue.oValue;
                    bw.Write(objectArray.Length);
                    for (int j = 0; j < objectArray.Length; j++)
                        objectArray[j].ToBytes(bw);
                }
				break;
			}
		}
		
		// Closes this object so the reader's loop for it stops here.
		bw.Write((short) DataType.EndOfObject);
	}
}

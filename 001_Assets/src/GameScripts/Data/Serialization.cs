/*
 * Generic factory that creates any IDataSerializable type with a parameterless constructor, keeps
 * one shared instance per T, and reports a single Default type with id 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DefaultDataSerializableFactory<T> : IDataSerializableFactory where T : IDataSerializable, new()
{
	private static DefaultDataSerializableFactory<T> factory = new DefaultDataSerializableFactory<T>();

	public static DefaultDataSerializableFactory<T > Instance
	{
		get
		{
			return factory;
		}
	}

	public int GetSerializableType(IDataSerializable data)
	{
		return 0;
	}

	public IDataSerializable GetInstance(int type)
	{
		T newObj = new T();
		// For a struct T the value is boxed when passed, the box is changed, and the cast unboxes
		// the changed copy, so the result must be reassigned.
		newObj = (T) SetDefaultValues(newObj);
		return newObj;
	}

	public static IDataSerializable SetDefaultValues(IDataSerializable data)
	{
		if (data == null)
			return null;

		Type type = data.GetType();
		// Only value types get attribute defaults; class instances come back unchanged, keeping
		// their field initializers.
		if (type.IsValueType)
		{
			System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			for (int i = 0; i < fields.Length; i++)
			{
				System.Reflection.FieldInfo field = fields[i];

				// Only public instance fields are checked and only the first DataSerializable
				// attribute is read; Color32 fields always become white, ignoring the attribute.
				DataSerializable[] attributes = (DataSerializable[])field.GetCustomAttributes(typeof(DataSerializable), true);
				if (attributes.Length > 0)
				{
					if(field.FieldType == typeof(int))
						field.SetValue(data, attributes[0].defaultValueInt);
					if(field.FieldType == typeof(float))
						field.SetValue(data, attributes[0].defaultValueFloat);
					if(field.FieldType == typeof(string))
						field.SetValue(data, attributes[0].defaultValueString);
					if(field.FieldType == typeof(Vector2))
						field.SetValue(data, new Vector2(attributes[0].defaultValueV1, attributes[0].defaultValueV2));
					if(field.FieldType == typeof(Vector3))
						field.SetValue(data, new Vector3(attributes[0].defaultValueV1, attributes[0].defaultValueV2, attributes[0].defaultValueV3));
					if(field.FieldType == typeof(Color32))
						field.SetValue(data, (Color32)Color.white);
				}
			}
		}

		return data;
	}

	public Dictionary<int, string> GetTypes()
	{
		Dictionary<int, string> d = new Dictionary<int, string>();
		d[0] = "Default";
		return d;
	}
}

/*
 * Finds fields marked with the DataSerializable attribute through reflection and describes them
 * for editing. The scan is cached per runtime type in static dictionaries, so each type is scanned
 * once. GetArrayFields and GetNonInlineFields build per-object lists from the type caches and bind
 * each entry to an object; GetArrayFields also reaches one level into nested IDataSerializable
 * fields. GetField and GetFieldValue look up a single marked field by name and exact type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ReflectionUtils
{
	static Dictionary<Type, DataSerializableArrayInfo[]> cachedArrayFields = new Dictionary<Type, DataSerializableArrayInfo[]>();
	static Dictionary<Type, DataSerializableNonInlineInfo[]> cachedNonInlineFields = new Dictionary<Type, DataSerializableNonInlineInfo[]>();
	/// <summary>
	/// Stores null for names that were looked up but are missing or unmarked, so those misses are
	/// cached as well.
	/// </summary>
	static Dictionary<Type, Dictionary<string, FieldInfo>> cachedFieldsDataSerializable = new Dictionary<Type, Dictionary<string, FieldInfo>>();
	
	static DataSerializableArrayInfo[] GetArrayFieldsFromCache(Type type)
	{
		if (!ReflectionUtils.cachedArrayFields.ContainsKey(type)) {
			List<DataSerializableArrayInfo> result = new List<DataSerializableArrayInfo>();
			
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				DataSerializable[] a = (DataSerializable[]) field.GetCustomAttributes(typeof(DataSerializable), true);
				if (a.Length > 0)
				{
					Type t = field.FieldType;

					// Arrays of IDataSerializable elements are kept only when the attribute names
					// a factory type. That factory is instantiated once here through its public
					// parameterless constructor and reused by later lookups of this type.
					if (t.IsArray && t.GetElementType().GetInterface(typeof(IDataSerializable).FullName) != null)
					{
						IDataSerializableFactory factory = null;
						if (a[0].factory != null)
						{
							factory = (IDataSerializableFactory) a[0].factory.GetConstructor(System.Type.EmptyTypes).Invoke(null);
							DataSerializableArrayInfo info = new DataSerializableArrayInfo {
								isIDataSerializable = false,
								data = null,
								field = field,
								factory = factory,
								elementType = t.GetElementType(),
								niceFieldName = DataSerializableBehavior.NiceFieldName(field.Name),
								editable = a[0].editable
							};
							result.Add(info);
						}
					}
					else if (t.GetInterface(typeof(IDataSerializable).FullName) != null)
					{
						// A single nested IDataSerializable is recorded as a marker to expand
						// later. GetElementType returns null for a non-array type, so elementType
						// is null here.
						DataSerializableArrayInfo info = new DataSerializableArrayInfo {
								isIDataSerializable = true,
								data = null,
								field = field,
								elementType = t.GetElementType(),
								niceFieldName = DataSerializableBehavior.NiceFieldName(field.Name),
								editable = a[0].editable
							};
							result.Add(info);
					}
				}
			}
			
			ReflectionUtils.cachedArrayFields[type] = result.ToArray();			
		}
		
		return ReflectionUtils.cachedArrayFields[type];
	}
	
	// Goes one level deep
	public static DataSerializableArrayInfo[] GetArrayFields(IDataSerializable dataSerizalible) 
	{
		List<DataSerializableArrayInfo> result = new List<DataSerializableArrayInfo>();
		
		DataSerializableArrayInfo[] fields = GetArrayFieldsFromCache(dataSerizalible.GetType());
		for (int i = 0 ; i < fields.Length ; i ++) {
			DataSerializableArrayInfo info = fields[i];
			if (!info.isIDataSerializable) {
				info.data = dataSerizalible;
				result.Add(info);
			}
			else {
				// The nested object is read from the live field, so a null value contributes none
				// of its array fields.
				IDataSerializable innerDataSerializable = (IDataSerializable) info.field.GetValue(dataSerizalible);
				if (innerDataSerializable != null) {
					// Only one level is followed: arrays inside the nested object are added, but
					// its own nested IDataSerializable fields are not expanded.
					DataSerializableArrayInfo[] innerFields = GetArrayFieldsFromCache(innerDataSerializable.GetType()) ;
					for (int j = 0 ; j < innerFields.Length ; j ++) {
						DataSerializableArrayInfo innerInfo = innerFields[j];
						if (!innerInfo.isIDataSerializable) {
							innerInfo.data = innerDataSerializable;
							// For example, an outer name "Foo" and an inner name "Bar" give
							// "Foo.Bar".
							innerInfo.niceFieldName = info.niceFieldName + "." + innerInfo.niceFieldName;
							result.Add(innerInfo);
						}
					}
				}
			}
		}
		
		return result.ToArray();
	}	
	
	static DataSerializableNonInlineInfo[] GetNonInlineFieldsFromCache(Type type)
	{
		if (!ReflectionUtils.cachedNonInlineFields.ContainsKey(type)) {
			List<DataSerializableNonInlineInfo> result = new List<DataSerializableNonInlineInfo>();
			
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				DataSerializable[] a = (DataSerializable[]) field.GetCustomAttributes(typeof(DataSerializable), true);
				if (a.Length > 0)
				{
					Type t = field.FieldType;

					// Picks IDataSerializable fields whose attribute has inlineEditing false. The
					// factory is constructed with no null check, so these attributes need a
					// factory type that has a public parameterless constructor.
					if (t.GetInterface(typeof(IDataSerializable).FullName) != null && !a[0].inlineEditing)
					{
						IDataSerializableFactory factory = (IDataSerializableFactory) a[0].factory.GetConstructor(System.Type.EmptyTypes).Invoke(null);
						DataSerializableNonInlineInfo info = new DataSerializableNonInlineInfo {
							data = null,
							field = field,
							factory = factory,
							elementType = t.GetElementType(),
							niceFieldName = DataSerializableBehavior.NiceFieldName(field.Name)
						};
						result.Add(info);
					}
					
				}
			}
			
			ReflectionUtils.cachedNonInlineFields[type] = result.ToArray();			
		}
		
		return ReflectionUtils.cachedNonInlineFields[type];
	}
	
	// Goes one level deep
	public static DataSerializableNonInlineInfo[] GetNonInlineFields(IDataSerializable dataSerizalible) 
	{
		List<DataSerializableNonInlineInfo> result = new List<DataSerializableNonInlineInfo>();
		
		DataSerializableNonInlineInfo[] fields = GetNonInlineFieldsFromCache(dataSerizalible.GetType());
		for (int i = 0 ; i < fields.Length ; i ++) {
			DataSerializableNonInlineInfo info = fields[i];
			IDataSerializable innerDataSerializable = (IDataSerializable) info.field.GetValue(dataSerizalible);
			// A field is listed only while it holds a value. Unlike GetArrayFields, data here is
			// the owning object, not the nested one.
			if (innerDataSerializable != null) {
				info.data = dataSerizalible;
				result.Add(info);
			}
		}

		return result.ToArray();
	}		
	
	public static FieldInfo GetField(IDataSerializable dataSerializable, string name, Type type)
	{
		if (dataSerializable != null) {
			
			Type t = dataSerializable.GetType();
			
			FieldInfo info;

			// The cached FieldInfo is reused, but the type comparison below runs on every call, so
			// asking for the same name with another type returns null.
			if (cachedFieldsDataSerializable.ContainsKey(t) && cachedFieldsDataSerializable[t].ContainsKey(name))
			{
				info = cachedFieldsDataSerializable[t][name];
			}
			else {

				info = dataSerializable.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				
				if (info != null && info.GetCustomAttributes(typeof(DataSerializable), true).Length == 0)
					info = null;
				
				if (!cachedFieldsDataSerializable.ContainsKey(t))
					cachedFieldsDataSerializable.Add(t, new Dictionary<string, FieldInfo>());
				
				cachedFieldsDataSerializable[t].Add(name, info);
			}
			
			// Only an exact match counts; asking for a base type of the field's type returns null.
			if (info != null && info.FieldType == type) 
				return info;
		}
		
		return null;
	}
	
	public static T GetFieldValue<T>(IDataSerializable dataSerializable, string name, T defaultValue) 
	{
		if (dataSerializable != null) {
			// Unlike GetField, this uses no cache and does a reflection lookup on each call. A
			// mismatched type, a missing attribute or a null object all give defaultValue.
			FieldInfo info = dataSerializable.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) as FieldInfo;
			if (info != null && info.FieldType == typeof(T) && info.GetCustomAttributes(typeof(DataSerializable), true).Length > 0)
				return (T) info.GetValue(dataSerializable);
		} 
		
		return defaultValue;
	}
}

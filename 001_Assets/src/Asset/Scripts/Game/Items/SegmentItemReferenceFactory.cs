/*
 * Maps SegmentItemReferenceType values to SegmentItemReference subclasses in both directions for
 * the serializer, and lists the type names for display.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentItemReferenceFactory : IDataSerializableFactory
{
	private static SegmentItemReferenceFactory factory = new SegmentItemReferenceFactory();
	
	public static SegmentItemReferenceFactory Instance
	{
		get
		{
			return factory;
		}
	}

	public SegmentItemReference GetGenerator(SegmentItemReferenceType type)
	{
		switch(type)
		{
		case SegmentItemReferenceType.Rail:
			return new SegmentItemReferenceRail();
		case SegmentItemReferenceType.Selector:
			return new SegmentItemReferenceSelector();
		}
		// Any type other than Rail or Selector, including unknown integers cast in GetInstance,
		// yields a base SegmentItemReference.
		return new SegmentItemReference();
	}
	
	public int GetSerializableType(IDataSerializable data)
	{
		if(data is SegmentItemReferenceRail) return (int)SegmentItemReferenceType.Rail;
		if(data is SegmentItemReferenceSelector) return (int)SegmentItemReferenceType.Selector;
		
		// Instances that are neither Rail nor Selector report 0.
		return 0;
	}
	
	public IDataSerializable GetInstance(int type)
	{
		return GetGenerator((SegmentItemReferenceType)type);
	}
	
	public Dictionary<int, string> GetTypes()
	{
		// Default, Rail and Selector each appear with their enum value as key.
		Dictionary<int, string> d = new Dictionary<int, string>();
		d[(int)SegmentItemReferenceType.Default ] = "Default";
		d[(int)SegmentItemReferenceType.Rail] = "Rail";
		d[(int)SegmentItemReferenceType.Selector] = "Selector";
		return d;
	}
}

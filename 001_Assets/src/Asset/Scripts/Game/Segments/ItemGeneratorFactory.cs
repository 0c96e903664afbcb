/*
 * Creates ItemGenerator subclasses from their ItemGeneratorType for the serializer, and reports
 * each generator's type back from its type field.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemGeneratorFactory : IDataSerializableFactory
{
	private static ItemGeneratorFactory factory = new ItemGeneratorFactory();
	
	public static ItemGeneratorFactory Instance
	{
		get
		{
			return factory;
		}
	}

	public static ItemGenerator GetGenerator(ItemGeneratorType type)
	{
		switch(type)
		{
		case ItemGeneratorType.Simple:
			return new ItemGeneratorSimple();
		case ItemGeneratorType.Random:
			return new ItemGeneratorRandom();
		case ItemGeneratorType.Coins:
			return new ItemGeneratorCoins();
		case ItemGeneratorType.CaveDecoration:
			return new ItemGeneratorCaveDecoration();
		}
		// Unlisted values, including None and unknown integers from GetInstance, yield a base
		// generator whose GenerateItems returns null.
		return new ItemGenerator(ItemGeneratorType.None);
	}
	
	public int GetSerializableType(IDataSerializable data)
	{
		// Expects an ItemGenerator; any other object makes the as-cast yield null and the field
		// access throw.
		return (int)(data as ItemGenerator).type;
	}
	
	public IDataSerializable GetInstance(int type)
	{
		return GetGenerator((ItemGeneratorType)type);
	}
	
	public Dictionary<int, string> GetTypes()
	{
		// None is not offered.
		Dictionary<int, string> d = new Dictionary<int, string>();
		d[(int)ItemGeneratorType.Simple] = "Simple";
		d[(int)ItemGeneratorType.Random] = "Random";
		d[(int)ItemGeneratorType.Coins] = "Coins";
		d[(int)ItemGeneratorType.CaveDecoration] = "CaveDecoration";
		return d;
	}
}

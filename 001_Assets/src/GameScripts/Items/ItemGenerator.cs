/*
 * Base for item generators: the public GenerateItems seeds the generator's random source and then
 * calls the protected override, which returns null here.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemGenerator : IDataSerializable
{
	public ItemGeneratorType type;
	
	[DataSerializable]
	public float probability = 1.0f;

	
	/// <summary>
	/// Static, so every generator shares one buffer; each override clears it first and returns a
	/// copy.
	/// </summary>
	protected static List<ItemReference> items = new List<ItemReference>();
	
	public ItemGenerator(ItemGeneratorType type)
	{
		this.type = type;
	}
	
	protected DortanorRandom rnd = new DortanorRandom();
	
	public ItemReference[] GenerateItems(TrackChunk trackChunk, int randomSeed)
	{
		rnd.Init(randomSeed);
		return GenerateItems(trackChunk);
	}
	
	protected virtual ItemReference[] GenerateItems(TrackChunk trackChunk)
	{
		return null;
	}
	
	public virtual void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("probability", ref probability);
	}
}

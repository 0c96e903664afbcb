/*
 * Picks one child generator at random, weighted by each child's probability, and returns that
 * child's items generated with a seed from this generator's random source.
 */
using UnityEngine;
public class ItemGeneratorRandom : ItemGenerator
{	
	[DataSerializable(factory = typeof(ItemGeneratorFactory))]
	public ItemGenerator[] generators = new ItemGenerator[0];
	
	private bool randomGeneratorInitialized;
	private float sumProbability;
	
	public ItemGeneratorRandom() : base(ItemGeneratorType.Random) {}
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);

		dataSerializer.Serialize<ItemGenerator>("generators", ref generators, ItemGeneratorFactory.Instance);
	}
	
	private void InitRandomGenerators()
	{
		if(!randomGeneratorInitialized)
		{
			randomGeneratorInitialized = true;
			
			sumProbability = 0;	
			// The sum is taken once, so later changes to generators or their weights are not
			// reflected.
			foreach(ItemGenerator generator in generators) sumProbability += generator.probability;
		}
	}
	
	protected override ItemReference[] GenerateItems(TrackChunk trackChunk)
	{
		InitRandomGenerators();
		
		ItemGenerator randomGenerator = null;
		float rndPos = rnd.value * sumProbability;
		for(int i=0; i<generators.Length; i++)
		{
			rndPos -= generators[i].probability;
			// E.g. weights 1 and 3 with a draw of 2.5: 2.5 - 1 = 1.5, then 1.5 - 3 = -1.5 selects
			// the second; the last child is taken if rounding leaves a remainder.
			if(rndPos <= 0 || i == generators.Length - 1)
			{
				randomGenerator = generators[i];
				break;
			}
		}
		
		if(randomGenerator != null)
			return randomGenerator.GenerateItems(trackChunk, rnd.randomSeed);
		else
			return new ItemReference[0];
	}
}

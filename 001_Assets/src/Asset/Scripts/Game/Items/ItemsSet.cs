/*
 * Groups item references with a selection weight; both are serialized, and items are built through
 * the default ItemReference factory.
 */
using UnityEngine;

public class ItemsSet : IDataSerializable
{
	[DataSerializable]
	public float probability = 1;

	[DataSerializable(factory = typeof(ItemReferenceFactory))]
	public ItemReference[] items;
	
	public virtual void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("probability", ref probability);
		dataSerializer.Serialize<ItemReference>("items", ref items, DefaultDataSerializableFactory<ItemReference>.Instance);
	}
}

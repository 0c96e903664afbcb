/*
 * Describes one item placed on a track: which item, where along the track, its offset, rotation
 * and scale, spawn probabilities and per-child transforms. Serialize passes every field to the
 * serializer under a fixed key, and Clone builds a new instance and fills it through CopyTo.
 */
using UnityEngine;

public class ItemReference : IDataSerializable
{
	[DataSerializable]
	public string itemId;
	
	[DataSerializable]
	public float trackDistance;
	
	[DataSerializable]
	public Vector3 positionOffset = Vector3.zero;
	[DataSerializable]
	public Quaternion trackRotation = Quaternion.identity;
	[DataSerializable]
	public Vector3 scale = Vector3.one;
	
	[DataSerializable]
	public bool disableColliders = false;

	[DataSerializable]
	public bool lowHide = false;
	
	[DataSerializable]
	public float probability = 1;
	
	[DataSerializable]
	public string levelProb;
	[DataSerializable]
	public string roundProb;
	
	[DataSerializable(editable = false)]
	public string parameters;
	
	[DataSerializable(factory = typeof(ItemReferenceEditableTransformFactory), editable = false)]
	public ItemReferenceEditableTransform[] editableTransforms;
	
	public virtual void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("itemId", ref itemId);
		dataSerializer.Serialize("trackDistance", ref trackDistance);
		dataSerializer.Serialize("positionOffset", ref positionOffset);
		dataSerializer.Serialize("trackRotation", ref trackRotation);
		dataSerializer.Serialize("scale", ref scale);
		dataSerializer.Serialize("disableColliders", ref disableColliders);
		dataSerializer.Serialize("lowHide", ref lowHide);
		dataSerializer.Serialize("probability", ref probability);
		dataSerializer.Serialize("levelProb", ref levelProb);
		dataSerializer.Serialize("roundProb", ref roundProb);
		dataSerializer.Serialize("parameters", ref parameters);
		// Elements come from the default factory, which builds each one with its parameterless
		// constructor.
		dataSerializer.Serialize<ItemReferenceEditableTransform>("editableTransforms", ref editableTransforms, DefaultDataSerializableFactory<ItemReferenceEditableTransform>.Instance);
	}
	
	/// <summary>
	/// Always returns a base ItemReference, even when called on a subclass that does not override
	/// it.
	/// </summary>
	public virtual ItemReference Clone()
	{
		ItemReference nItem = new ItemReference();
		CopyTo(nItem);
		return nItem;
	}
	
	public virtual void CopyTo(ItemReference newItem)
	{
		newItem.itemId = itemId;
		newItem.trackDistance = trackDistance;
		newItem.positionOffset = positionOffset;
		newItem.trackRotation = trackRotation;
		newItem.scale = scale;
		newItem.disableColliders = disableColliders;
		newItem.lowHide = lowHide;
		newItem.probability = probability;
		newItem.levelProb = levelProb;
		newItem.roundProb = roundProb;
		newItem.parameters = parameters;
		// Array.Clone gives a new array holding the same element objects, so a change to one
		// element shows in both copies; a null array stays null.
		if(editableTransforms != null)
			newItem.editableTransforms = (ItemReferenceEditableTransform[])editableTransforms.Clone();
		else
			newItem.editableTransforms = null;
	}
	
	/// <summary>
	/// Returns itemId, which stays null until set or loaded.
	/// </summary>
	public override string ToString()
	{
		return itemId;
	}
}

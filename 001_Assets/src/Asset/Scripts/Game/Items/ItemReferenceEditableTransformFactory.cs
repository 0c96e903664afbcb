/*
 * Default serializable factory for ItemReferenceEditableTransform, adding no behavior of its own.
 */
using UnityEngine;

public class ItemReferenceEditableTransformFactory : DefaultDataSerializableFactory<ItemReferenceEditableTransform>
{
	
}

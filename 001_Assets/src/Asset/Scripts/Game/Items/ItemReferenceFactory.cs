/*
 * Default serializable factory for ItemReference, adding no behavior of its own.
 */
using UnityEngine;

public class ItemReferenceFactory : DefaultDataSerializableFactory<ItemReference>
{
	
}

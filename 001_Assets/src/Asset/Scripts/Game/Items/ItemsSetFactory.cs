/*
 * Default serializable factory for ItemsSet, adding no behavior of its own.
 */
using UnityEngine;

public class ItemsSetFactory : DefaultDataSerializableFactory<ItemsSet>
{
	
}

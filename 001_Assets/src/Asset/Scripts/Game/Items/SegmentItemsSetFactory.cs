/*
 * Default serializable factory for SegmentItemsSet, adding no behavior of its own.
 */
using UnityEngine;

public class SegmentItemsSetFactory : DefaultDataSerializableFactory<SegmentItemsSet>
{
	
}

/*
 * Default serializable factory for SegmentItemReferenceRailPoint, adding no behavior of its own.
 */
using UnityEngine;

public class SegmentItemReferenceRailPointFactory : DefaultDataSerializableFactory<SegmentItemReferenceRailPoint>
{
	
}

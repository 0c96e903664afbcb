/*
 * Describes a rail item as a path of position and rotation points plus a spline step count, both
 * serialized after the base chunk data. A copy gets its own path array.
 */
using System;
using System.Collections.Generic;
using HuaXue_Data;
using UnityEngine;

public class SegmentItemReferenceRail : SegmentItemReference
{
	[DataSerializable( factory = typeof( SegmentItemReferenceRailPointFactory ) )]
	public SegmentItemReferenceRailPoint[] path;

	[DataSerializable]
	public int splineStepCount = 20;

	public override void Serialize( DataSerializer dataSerializer )
	{
		base.Serialize( dataSerializer );
		dataSerializer.Serialize<SegmentItemReferenceRailPoint>( "path", ref this.path, DefaultDataSerializableFactory<SegmentItemReferenceRailPoint>.Instance );
		dataSerializer.Serialize( "splineStepCount", ref this.splineStepCount );
	}

	public override ItemReference Clone()
	{
		SegmentItemReferenceRail newItem = new SegmentItemReferenceRail();
		this.CopyTo( newItem );
		return newItem;
	}

	public override void CopyTo( ItemReference newItem )
	{
		base.CopyTo( newItem );

		SegmentItemReferenceRail newSegmentItem = (SegmentItemReferenceRail)newItem;
		// Array.Clone makes a new array, but the point objects in it stay shared with the source,
		// so editing a point through one copy changes the other.
		newSegmentItem.path = this.path != null ? (SegmentItemReferenceRailPoint[])this.path.Clone() : null;
		newSegmentItem.splineStepCount = this.splineStepCount;
	}
}

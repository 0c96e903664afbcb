/*
 * Extends ItemReference with a serialized chunk number that ties an item to one chunk of a
 * segment. Serialization, cloning and copying each run the base version first and then handle
 * chunkNumber.
 */
using System;
using CnControls;
using HuaXue_Data;
using HuaXue_GameEditor;
using HuaXue_GameEditor.Editors.MaterialEditor;
using UnityEngine;

public class SegmentItemReference : ItemReference
{
	[DataSerializable]
	public int chunkNumber;

	public override void Serialize( DataSerializer dataSerializer )
	{
		base.Serialize( dataSerializer );
		dataSerializer.Serialize( "chunkNumber", ref this.chunkNumber );
	}

	public override ItemReference Clone()
	{
		SegmentItemReference newItem = new SegmentItemReference();
		this.CopyTo( newItem );
		return newItem;
	}

	public override void CopyTo( ItemReference newItem )
	{
		base.CopyTo( newItem );

		SegmentItemReference newSegmentItem = (SegmentItemReference)newItem;
		newSegmentItem.chunkNumber = this.chunkNumber;
	}
}

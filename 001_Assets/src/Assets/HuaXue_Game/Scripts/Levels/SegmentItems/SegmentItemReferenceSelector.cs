/*
 * Groups several segment item references, serialized through SegmentItemReferenceFactory, so that
 * one of them can be picked at random. Copying deep-clones every child.
 */
using System;
using System.Collections.Generic;
using HuaXue_Data;
using UnityEngine;

public class SegmentItemReferenceSelector : SegmentItemReference
{
	[DataSerializable( factory = typeof( SegmentItemReferenceFactory ) )]
	public SegmentItemReference[] items;

	public override void Serialize( DataSerializer dataSerializer )
	{
		base.Serialize( dataSerializer );
		dataSerializer.Serialize<SegmentItemReference>( "items", ref this.items, SegmentItemReferenceFactory.Instance );
	}

	public override ItemReference Clone()
	{
		SegmentItemReferenceSelector newItem = new SegmentItemReferenceSelector();
		this.CopyTo( newItem );
		return newItem;
	}

	public override void CopyTo( ItemReference newItem )
	{
		base.CopyTo( newItem );

		SegmentItemReferenceSelector newSegmentItem = (SegmentItemReferenceSelector)newItem;
		if ( this.items != null )
		{
			newSegmentItem.items = new SegmentItemReference[ this.items.Length ];
			// Each child is cloned through its virtual Clone, so nested selectors and rails keep
			// their concrete type in the copy.
			for ( int i = 0; i < this.items.Length; i++ )
				newSegmentItem.items[ i ] = (SegmentItemReference)this.items[ i ].Clone();
		}
		else
		{
			newSegmentItem.items = null;
		}
	}

	/// <summary>
	/// Returns one child chosen by rnd.Range over the item count, or null when items is null or
	/// empty; the stored child itself is returned, not a copy.
	/// </summary>
	public ItemReference SelectItem( DortanorRandom rnd )
	{
		if ( this.items != null && this.items.Length > 0 )
			return this.items[ rnd.Range( 0, this.items.Length ) ];

		return null;
	}

	public override string ToString()
	{
		return "Selector";
	}
}
